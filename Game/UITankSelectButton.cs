/*
 * Drives one tank slot on the selection screen. It reads the tank's level from
 * CustomSaveData.save_field.unlockStatus, keyed by m_Index, and turns it into the lock state, the
 * buttons and the stats. A missing entry means locked, except tank 0, which is written as level 0
 * so it always starts unlocked. Stats come from the App.UI.Characters.Param rows for this tank,
 * chosen by level.
 */
#region using
using System.Linq;
using UnityEngine;
#endregion using

/**
 *  車選択ボタンクラス
 */
public class UITankSelectButton : MonoBehaviour 
{
    [SerializeField] private int          m_Index;                      // 車のタイプ.
    [SerializeField] private UISprite     m_ImageTank;                  // 車の画像
    [SerializeField] private UISprite     m_ImageLock;                  // ロックの画像
    [SerializeField] private UILabel      m_TextTankName;               // ボタンの名前
    [SerializeField] private UILabel      m_TextTankArmor;              // 車の装甲
    [SerializeField] private UILabel      m_TextTankSpeedVaue;          // 車の速さの名前
    [SerializeField] private UILabel      m_TextUpgrade;                // アップグレードの値段
    [SerializeField] private GameObject   m_ButtonStart;                // ゲームスタートボタン
    [SerializeField] private GameObject   m_ButtonUpgrade;              // アップグレードボタン
    [SerializeField] private GameObject   m_ButtonUnlock;               // アンロックボタン
    [SerializeField] private Color        DisabledColor;                // ロックされている際の色

    void Start()
	{
        this.Reset();
    }

    /**
	 *	車のステータス
	 */
	public void Reset()
    {
		// 車をアンロック状態にする処理
        int tankLevel = -1;
        // A failed TryGetValue sets the out value to 0, so without this reset a missing tank would
        // read as level 0 and appear unlocked.
        if(CustomSaveData.save_field.unlockStatus.TryGetValue(m_Index, out tankLevel) == false)
        {
            tankLevel = -1;
        }
        if(tankLevel == -1 && m_Index == 0)
        {
            tankLevel = 0;
            // This only changes the in-memory save field; it is not persisted here.
            CustomSaveData.save_field.unlockStatus[0] = 0;
        }
		// Stored levels -1 to 9 become levelIndex 0 to 10. For example, a stored 2 shows row 3,
		// and a locked tank shows row 0.
		this.SetStatus(tankLevel == -1, tankLevel+1);
	}

	/**
	 * 	UIの見た目を変える
	 */
    public void SetStatus(bool isLocked, int levelIndex)
    {
        m_ButtonStart.SetActive(!isLocked);
        m_ButtonUnlock.SetActive(isLocked);
        m_ButtonUpgrade.SetActive(!isLocked);
        // levelIndex 10 is clamped to row 9, the last row, shows "MAX" and hides the upgrade
        // button.
        bool isMax = levelIndex == 10;
        if(isMax)
        {
            levelIndex = 9;
            m_ButtonUpgrade.SetActive(false);
        }
        m_ImageLock.enabled = isLocked;
        m_ImageTank.color   = isLocked ? DisabledColor : Color.white;
        m_ImageTank.spriteName = "tank" + (m_Index + 1);
		// Rows are taken in Param order among those with this TankIndex, so each tank needs at
		// least ten rows for index 9.
		var character = App.UI.Characters.Param.Where(c => c.TankIndex == m_Index).ToArray()[levelIndex];
        // Upgrade is clickable only when total points cover the cost of the shown row. With 500
        // points and a cost of 600 it stays disabled. When locked, the button is hidden, but the
        // flag is still set.
        if(CustomSaveData.save_field.totalPoint >= character.UpgradeCost)
        {
            m_ButtonUpgrade.GetComponent<UIButton>().isEnabled = true;
        }
        else
        {
            m_ButtonUpgrade.GetComponent<UIButton>().isEnabled = false;
        }
		m_TextTankArmor.text = character.Armor.ToString();
		// Shows Speed scaled by 4, so a Speed of 15 reads "60 km/h".
		m_TextTankSpeedVaue.text = (character.Speed * 4.0f) + " km/h";
		if(isMax)
		{
			m_TextUpgrade.text = "MAX";
		}
		else
		{
			m_TextUpgrade.text = character.UpgradeCost.ToString();
		}
    }
}

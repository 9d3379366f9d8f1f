/**
 *  UI_設定画面.
 */
#region using 
using System;
using UnityEngine;
#endregion using

/// <summary>
/// Settings panel with two sliding switches, BGM and SE. Each push flips a flag in
/// SaveData.SystemSaveData, moves the switch to match, and saves at once.
/// </summary>
public class UISound : UIController
{
    [SerializeField] private GameObject m_SwitchBGM;        // 音楽スイッチ
    [SerializeField] private UISprite   m_SwitchBGM_On;     // 音楽スイッチONの画像
    [SerializeField] private UISprite   m_SwitchBGM_Off;    // 音楽スイッチOFFの画像
    [SerializeField] private UILabel    m_LabelBGM;         // 音楽スイッチのラベル
    [SerializeField] private GameObject m_SwitchSE;         // SEスイッチ
    [SerializeField] private UISprite   m_SwitchSE_On;      // SEスイッチONの画像
    [SerializeField] private UISprite   m_SwitchSE_Off;     // SEスイッチOFFの画像
    [SerializeField] private UILabel    m_LabelSE;          // SEスイッチのラベル
    /// <summary>
    /// The switch travels between -moveWidth and +moveWidth in local X, so the full stroke is 180
    /// with the default 90.
    /// </summary>
    [SerializeField] private float      moveWidth = 90f;    // スイッチの移動幅
    [SerializeField] private float      moveDuration = 0.2f; // スイッチの移動時間

    /**
     * @return	void
     */
    override public void Open()
    {
        // Runs the base open first, then reloads the save data so the switches reflect the stored
        // flags rather than earlier in-memory edits.
        base.Open();

        // セーブデータの読込.
        SaveData.Load();
       
        // Both switches animate from wherever they sit to the stored state, so opening plays a
        // short slide instead of snapping.
        this.AdjustForBGMUI();
        this.AdjustForSEUI();

        return;
    }

    /**
     * @return	void
     */
    override public void Close()
    {
        base.Close();

        this.ButtonLock = false;
    }

    private void OnClose()
    {
        this.Close();
    }

    /**
     *  音楽スイッチを押した時のイベント.
     * @return  void
     */
    private void OnPushBGM()
    {
        // 音楽設定.
        SaveData.SystemSaveData.BGEnabled = !SaveData.SystemSaveData.BGEnabled;

        // ONの場合.
        if (SaveData.SystemSaveData.BGEnabled)
        {
            // Turning BGM on restarts the menu music only when GameControl supplies a key; with an
            // empty key the flag is on but nothing plays.
            var key = App.GameControl.MenuBGM_Key;
            if (!String.IsNullOrEmpty(key))
            {
                App.Sound.PlayBGM(key, 1.0f, SoundManager.SOUND_KIND.BGM_00);
            }
        }
        else
        {
            // Turning BGM off calls StopAll, which stops every sound, not just the BGM channel.
            App.Sound.StopAll();
        }

        // スイッチの見た目を変える
        this.AdjustForBGMUI();

        // 音楽設定を保存.
        SaveData.Save();
    }

    /**
     *  SEスイッチを押した時のイベント.
     * @return  void
     */
    private void OnPushSE()
    {
        // SE設定.
        SaveData.SystemSaveData.SEEnabled = !SaveData.SystemSaveData.SEEnabled;

        // スイッチの見た目を変える
        this.AdjustForSEUI();

        // SE設定を保存.
        SaveData.Save();
    }

    /**
     *  スイッチの見た目のUIを変える.
     * @return  void
     */
    private void AdjustForBGMUI()
    {
        // ON slides the knob to local (+moveWidth, 0, -1) and OFF to (-moveWidth, 0, -1). With the
        // defaults, ON ends at X 90 after 0.2 seconds.
        if (SaveData.SystemSaveData.BGEnabled)
        {
            iTween.MoveTo(m_SwitchBGM, iTween.Hash("position", new Vector3(this.moveWidth, 0, -1),
                                                          "time", this.moveDuration,
                                                          "islocal", true,
                                                          "oncomplete", new Action(() =>
                                                          {
                                                              // The ON and OFF sprites swap colors only in
                                                              // oncomplete. During the slide the old sprite stays
                                                              // visible, while the label below changes at once.
                                                              this.m_SwitchBGM_On.color = Color.white;
                                                              this.m_SwitchBGM_Off.color = Color.clear;
                                                          })));
		}
		else
		{
            iTween.MoveTo(m_SwitchBGM, iTween.Hash("position", new Vector3(-this.moveWidth, 0, -1),
                                                          "time", this.moveDuration,
                                                          "islocal", true,
                                                          "oncomplete", new Action(() =>
                                                          {
                                                              this.m_SwitchBGM_On.color = Color.clear;
                                                              this.m_SwitchBGM_Off.color = Color.white;
                                                          })));
		}
        // The label is set straight away and does not wait for the tween.
        m_LabelBGM.text = SaveData.SystemSaveData.BGEnabled ? "ON" : "OFF";
    }

    
    /**
     *  SEスイッチの見た目のUIを変える.
     * @return  void
     */
    private void AdjustForSEUI()
    {
        // Mirrors the BGM switch layout and timing so both switches look alike.
        if (SaveData.SystemSaveData.SEEnabled)
        {
            iTween.MoveTo(m_SwitchSE, iTween.Hash("position", new Vector3(this.moveWidth, 0, -1),
                                                          "time", this.moveDuration,
                                                          "islocal", true,
                                                          "oncomplete", new Action(() =>
                                                          {
                                                              this.m_SwitchSE_On.color = Color.white;
                                                              this.m_SwitchSE_Off.color = Color.clear;
                                                          })));
        }
        else
        {
            iTween.MoveTo(m_SwitchSE, iTween.Hash("position", new Vector3(-this.moveWidth, 0, -1),
                                                          "time", this.moveDuration,
                                                          "islocal", true,
                                                          "oncomplete", new Action(() =>
                                                          {
                                                              this.m_SwitchSE_On.color = Color.clear;
                                                              this.m_SwitchSE_Off.color = Color.white;
                                                          })));
        }
        // As with BGM, the text updates at once and the sprites update when the tween ends.
        m_LabelSE.text = SaveData.SystemSaveData.SEEnabled ? "ON" : "OFF";
    }
}

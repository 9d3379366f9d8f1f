/*
 * Runs the lobby screen, where the player picks, unlocks or upgrades a tank with saved points.
 * Awake loads the custom save so that Open can show the point total and reset each tank button
 * from it. Tank buttons are named in the form "TankSelect_N", and the number indexes both
 * unlockStatus and the character parameter table.
 */
using UnityEngine;
using System.Linq;

public class UIRobby : UIController
{
    [SerializeField]
    private GameObject m_ButtonLocator;
	[SerializeField]
    private UILabel m_LabelPoint;
    [SerializeField]
    private UITankSelectButton[] m_Buttons;

    [SerializeField]
    private GameObject EffectPrefab;

    public void Awake()
    {
		CustomSaveData.Load();
	}

    public override void Open()
    {
		base.Open();

        UIGrid uiGrid = m_ButtonLocator.GetComponent<UIGrid>();
        // Forces the grid to lay out its buttons each time the lobby opens.
        uiGrid.repositionNow = true;
        
		m_LabelPoint.text = CustomSaveData.save_field.totalPoint.ToString();

		Native.enableAds(true);

		foreach( UITankSelectButton button in m_Buttons ){
			button.Reset();
		}

		//レビュー依頼
		Singleton<RewardManager>.I.CheckInstalledPackage();
		
		// The review dialog is offered only after at least one play, and its callback releases
		// ButtonLock.
		if(0 < SaveData.SystemSaveData.PlayCount)
		{
			Singleton<RewardManager>.I.ShowReviewRewardDialog(0.0f, App.UI.GetGameMessage(Message.Game_msg.HINT_REVIEW), (buttonType) =>
			{
				ButtonLock = false;
			});				
		}
	}

    public void OnPushGameStart()
    {
        OnButtonPush(() =>
        {
			string bgm = App.GameControl.MenuBGM_Key;
			// Stops the menu BGM over 1 s when a key is set, then switches to the GAME state once
			// the 1 s fade-out ends.
			if (!string.IsNullOrEmpty(bgm))
			{
				App.Sound.StopBGM(bgm, 1.0f, SoundManager.SOUND_KIND.BGM_00);
			}
            
			App.UI.FadeOut(() =>
            {
                App.State.Change(ApplicationManager.STATE.GAME);
            }, 1f);
        });
    }

	public void OnTankSelected(GameObject button){
		var index = int.Parse(button.name.Replace("TankSelect_",string.Empty));
		CustomSaveData.save_field.selectedIndex = index;
		OnPushGameStart();
	}

	public void OnTankUpgrade(GameObject button){

		var index = int.Parse(button.name.Replace("TankSelect_",string.Empty));
		// The next level is the current status plus one. It indexes this tank's parameter entries
		// in table order: a locked tank (-1) buys entry 0, and status 0 buys entry 1.
		var level = CustomSaveData.save_field.unlockStatus[index] + 1;
		var character = App.UI.Characters.Param.Where(c=>c.TankIndex==index).ToArray()[level];

		Native.TrackPageView("/upgrade/" + Singleton<MissionController>.I.CurrentLevel);
		// The purchase goes through only if the point pool covers the cost; otherwise only the
		// buttons are refreshed.
		if(CustomSaveData.save_field.totalPoint >= character.UpgradeCost){

			if( CustomSaveData.save_field.unlockStatus[index] == -1 )
			{
				App.Sound.PlaySE("UNLOCK");
			}
			else
			{
				App.Sound.PlaySE("UPGRADE");
			}

			CustomSaveData.save_field.totalPoint -= character.UpgradeCost;
        	CustomSaveData.save_field.selectedIndex = index;
        	// Buying also selects the tank, and the change is saved at once.
        	CustomSaveData.save_field.unlockStatus[index]++;
			CustomSaveData.Save();

			var effect = Instantiate(EffectPrefab) as GameObject;
			effect.transform.parent = button.transform;
			effect.SetLayer(LayerMaskDef.UI);
			// Places the effect in front of the button, in the button's local space.
			effect.transform.localPosition = Vector3.forward * 10;
        	m_LabelPoint.text = CustomSaveData.save_field.totalPoint.ToString();
		}

		// Runs whether or not a purchase happened, so every button reflects the current points and
		// unlock status.
		foreach(UITankSelectButton tankButton in m_Buttons){
			tankButton.Reset();
		}
	}

    //ボタンコールバック群
    private void OnPushBack()
    {
        OnButtonPush(() =>
        {
            ButtonLock = true;

            App.UI.FadeOut(() =>
            {
                App.UI.FadeIn(null, 1f);
                Native.enableAds(false);
                App.State.Change(ApplicationManager.STATE.MENU);

                ButtonLock = false;
            }, 1f);
        });
    }
}

using UnityEngine;

public class AppStateMenu : State<ApplicationManager>
{
	/// <summary>
	/// Menu music is restarted only when the controller supplies a key; other sounds are stopped
	/// first.
	/// </summary>
	public override void OnEnter()
	{
		string bgm = App.GameControl.MenuBGM_Key;
		if(!string.IsNullOrEmpty(bgm))
		{
			App.Sound.StopAll();
			App.Sound.PlayBGM(bgm, 1.0f, SoundManager.SOUND_KIND.BGM_00);
		}
		
		// Each panel is optional, so only panels that exist are opened here and closed again in
		// OnExit.
		if(App.UI.Menu != null)
		{
			App.UI.Menu.Open();
		}
		
		if(App.UI.Ranking != null)
		{
			App.UI.Ranking.Open();
		}
		
		if(App.UI.SNSMenu != null)
		{
			App.UI.SNSMenu.Open();
		}
		
		if(App.UI.SoundController != null)
		{
			App.UI.SoundController.Open();
		}
		
		if(App.UI.HowTo != null)
		{
			App.UI.HowTo.Open();
		}

		// Camera mode is switched on here but is not switched off on exit; the game state disables
		// it.
		Singleton<CameraMode>.I.enabled = true;
	}
	
	public override void OnExit()
	{
		if(App.UI.Menu != null)
		{
			App.UI.Menu.Close();
		}
		
		if(App.UI.Ranking != null)
		{
			App.UI.Ranking.Close();
		}
		
		if(App.UI.SNSMenu != null)
		{
			App.UI.SNSMenu.Close();
		}
		
		if(App.UI.SoundController != null)
		{
			App.UI.SoundController.Close();
		}
		if(App.UI.HowTo != null)
		{
			App.UI.HowTo.Close();
		}
	}
}

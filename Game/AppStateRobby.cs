/*
 * Shows the lobby panel if one exists, fades in and enables CameraMode.
 */
using UnityEngine;

public class AppStateRobby : State<ApplicationManager>
{
	public override void OnEnter()
	{
		if(App.UI.Robby != null)
		{
			App.UI.Robby.Open();
		}

		App.UI.FadeIn(OnCompleteRobbyFadeIn, 1f);

		Singleton<CameraMode>.I.enabled = true;
	}
	
	private void OnCompleteRobbyFadeIn()
	{
	}
	
	public override void OnExit()
	{
		if(App.UI.Robby != null)
		{
			// Sound is stopped only when a lobby panel exists.
			App.Sound.StopAll();
			App.UI.Robby.Close();
		}
	}
}

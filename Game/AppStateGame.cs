/*
 * Starts play: it notifies the game controller by message, fades the screen in, turns CameraMode
 * off and disables ads; leaving sends the controller to WAIT.
 */
using UnityEngine;

public class AppStateGame : State<ApplicationManager>
{
	public override void OnEnter()
	{
		App.GameControl.SendMessage("OnCompleteGameStartFadeOut");
		App.UI.FadeIn(OnCompleteGameStartFadeIn, 1f);
		Singleton<CameraMode>.I.enabled = false;

		Native.enableAds(false);
	}

	private void OnCompleteGameStartFadeIn()
	{
		App.GameControl.SendMessage("OnCompleteGameStartFadeIn");
	}

	public override void OnExit()
	{
		App.GameControl.ChangeState(GameController.STATE.WAIT);
	}
}

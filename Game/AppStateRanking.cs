/*
 * Shows rankings, asks the game controller to build the player's high score, and fades in.
 */
using UnityEngine;

public class AppStateRanking : State<ApplicationManager>
{
	public override void OnEnter()
	{
		App.UI.Ranking.Open();
		App.GameControl.SendMessage("OnRequestCreateMyHighScore");
		App.UI.FadeIn(null, 1f);
	}
	
	public override void OnExit()
	{
		App.UI.Ranking.Close();
	}
}

/*
 * Waits two seconds before the result screen appears; the delay runs as a coroutine so OnEnter
 * returns at once.
 */
using UnityEngine;
using System.Collections;

public class AppStateResult : State<ApplicationManager> {

	public override void OnEnter()
	{
		StartCoroutine(_OnEnter());
	}

	private IEnumerator _OnEnter()
	{
		yield return new WaitForSeconds(2.0f);
		App.GameControl.ChangeState(GameController.STATE.RESULT);

		if(Singleton<PlayerController>.I.CurrentTank != null)
		{
			// Hides the current tank's object so it no longer shows behind the result screen.
			Singleton<PlayerController>.I.CurrentTank.gameObject.SetActive(false);
		}

		App.UI.CreateResult("22:30", "1", false);

		Native.enableAds(false);
	}

	public override void OnExit()
	{
		// Ads are turned back on when leaving the result state.
		Native.enableAds(true);
	}
}

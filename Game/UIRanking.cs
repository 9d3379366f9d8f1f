/*
 * Shows the player's high score, copied from the game controller every frame, and opens the
 * registration panel with its OK button wired to OnRegisterUserName, which submits the ranking.
 * Back fades out, switches to the menu state, then fades in.
 */
using UnityEngine;

/// <summary>
/// ランキング画面. 自分のハイスコアを出し、ユーザー名の登録(登録したら送信)とタイトルへ戻るボタンを持つ.
/// </summary>
public class UIRanking : UIController
{
	[SerializeField] private UILabel			m_HighScoreLabel = null;	// 自分のハイスコア
	[SerializeField] private UIRegisterRanking	m_RegisterRanking = null;	// ユーザー名の登録

	public override void Open()
	{
		base.Open();

		m_RegisterRanking.SetMode(true);
		m_RegisterRanking.SetActionPushOKButton(OnRegisterUserName);
		m_RegisterRanking.Open();
	}

	void Update()
	{
		// AppStateRankingが開いた後にGameControlが作る
		m_HighScoreLabel.text = App.GameControl.RankingHighScore;
	}

	private void OnRegisterUserName()
	{
		// SendMessage runs the handler before returning, so the check below sees the ranking point
		// as it stands after the send data is built.
		App.GameControl.SendMessage("OnRequestCreateRankingSendData");

		if(SaveData.SystemSaveData.CurrentRankingPoint != RankingController.ERROR_SCORE)
		{
			App.Ranking.sendData();
		}
	}

	private void OnPushBack()
	{
		OnButtonPush(() =>
		{
			App.UI.FadeOut(() =>
			{
				App.State.Change(ApplicationManager.STATE.MENU);
				App.UI.FadeIn(null, 1f);
			}, 1f);
		});
	}
}

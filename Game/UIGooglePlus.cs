/*
 * Builds the Google+ share text through a GameControl hook chosen by ResultMode, records the post
 * time, opens the share URL and closes the panel.
 */
using System;
using UnityEngine;

/// <summary>
/// Google+の共有パネル. ResultModeでリザルト用か通常の文面かを選び、GameControlに作らせて投稿する.
/// </summary>
public class UIGooglePlus : UIController
{
	private bool m_ResultMode = false;

	public bool ResultMode
	{
		get { return m_ResultMode; }
		set { m_ResultMode = value; }
	}

	public void OnPushShare()
	{
		if(m_ResultMode)
			App.GameControl.SendMessage("OnRequestCreateResultGooglePlusMessage");
		else
			App.GameControl.SendMessage("OnRequestCreateGooglePlusMessage");

		Singleton<RewardManager>.I.UpdateSNSPostDate();

		Application.OpenURL("https://plus.google.com/share?text=" + Uri.EscapeDataString(App.GameControl.GooglePlusMessage));
		Close();
	}
}

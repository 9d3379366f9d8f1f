/*
 * Provides the share menu, with one button per social service. Each handler sends the game
 * controller a message asking it to build the content to post, records the post date with the
 * reward manager, then calls the native or UI post method. ResultMode, set before Open, selects
 * the result-screen variant of each build message. Open shows the LINE and WhatsApp buttons only
 * when their packages are installed, then repositions the grid.
 */
using System;

using UnityEngine;

public class UISNS : UIController
{
    [SerializeField]
    private _MyStatus m_MyStatus;

    [SerializeField]
    private GameObject m_LineButton;

	[SerializeField]
	private GameObject m_WhatsAppButton;

	private bool m_ResultMode = false;
	[SerializeField]
	private UIGrid m_UIGrid;

	void Start()
	{
		// The link name and URL of the shared Facebook info are filled from game messages.
		var facebookInfo = App.GameControl.Facebook;

		facebookInfo.LinkName = App.UI.GetGameMessage(Message.Game_msg.GAME_TITLE);
		facebookInfo.LinkURL = App.UI.GetGameMessage(Message.Game_msg.ANDROID_URL);
	}
	
	void Update()
	{
	}
	
	public override void Open()
    {		
		base.Open();
		CheckSNSButton();
		
		//位置が反映されていない為リポジション呼ぶ
		m_UIGrid.Reposition();
    }
	
	public override void Close()
	{
		// Closing always releases ButtonLock before the base close.
		ButtonLock = false;
		base.Close();
	}

	private void CheckSNSButton()
	{
		NGUITools.SetActive(m_LineButton, Native.checkInstallPackage("jp.naver.line.android"));
		NGUITools.SetActive(m_WhatsAppButton, Native.checkInstallPackage("com.whatsapp"));
	}

	#region コールバック群
	private void OnPushFacebook()
	{
		Native.SNSTrackPageView("/facebook");

		// In result mode the game controller builds the result-screen variant of the share
		// content.
		if (m_ResultMode)
			App.GameControl.SendMessage("OnRequestCreateResultFacebookInfo");
		else
			App.GameControl.SendMessage("OnRequestCreateFacebookInfo");

		Singleton<RewardManager>.I.UpdateSNSPostDate();
		
		var info = App.GameControl.Facebook;
		// Posts whatever the game controller's Facebook info holds after the build message.
		Native.postFacebook(info.LinkURL, info.LinkName, info.Description, info.PictureURL);
	}
	
	private void OnPushTwitter()
	{
		Native.SNSTrackPageView("/twitter");

		if (m_ResultMode)
			App.GameControl.SendMessage("OnRequestCreateResultTwitterMessage");
		else
			App.GameControl.SendMessage("OnRequestCreateTwitterMessage");

		// The post-date update and the post go through OnButtonPush, and the lock is released
		// straight after that call.
		OnButtonPush( ()=>{
			Singleton<RewardManager>.I.UpdateSNSPostDate();
			
			App.UI.PostTwitter(App.GameControl.TwitterMessage, null);
		});
		ButtonLock = false;
	}
	
	private void OnPushLine()
	{
		Native.SNSTrackPageView("/line");

		if (m_ResultMode)
			App.GameControl.SendMessage("OnRequestCreateResultLineMessage");
		else
			App.GameControl.SendMessage("OnRequestCreateLineMessage");

		OnButtonPush( ()=>{
			Singleton<RewardManager>.I.UpdateSNSPostDate();
			
			App.UI.PostLine(App.GameControl.LineMessage, null);
		});
		ButtonLock = false;
	}

	private void OnPushWhatsApp()
	{
		Native.SNSTrackPageView("/whatsapp");

		if (m_ResultMode)
			App.GameControl.SendMessage("OnRequestCreateResultWhatsAppMessage");
		else
			App.GameControl.SendMessage("OnRequestCreateWhatsAppMessage");

		OnButtonPush( ()=>{
			Singleton<RewardManager>.I.UpdateSNSPostDate();
			
			App.UI.PostWhatsApp(App.GameControl.WhatsAppMessage, null);
		});
		ButtonLock = false;
	}
	
	private void OnPushGooglePlus()
	{
		// The flag is passed on so the Google+ menu shares the matching content.
		App.UI.GooglePlus.ResultMode = m_ResultMode;
		
		//サインインしていない場合はサインインする
		if (!Native.isConnectedGooglePlus())
		{
			// Without a connection, only sign-in starts. On success, OnSuccessSigninGooglePlus
			// opens the menu or shares; on failure, OnFailedSigninGooglePlus just releases the
			// lock.
			Native.signInGooglePlus();
		} else if (!m_ResultMode)
		{
			App.UI.GooglePlus.Open();
		} else
		{
			App.UI.GooglePlus.OnPushShare();
		}
	}
	
	private void OnFailedSigninGooglePlus()
	{
		ButtonLock = false;
	}

	private void OnSuccessSigninGooglePlus()
	{
		ButtonLock = false;

		if (!m_ResultMode)
		{
			App.UI.GooglePlus.Open();
		} else
		{
			App.UI.GooglePlus.OnPushShare();
		}
	}
	#endregion
	
	/// <summary>
	/// UIResultClear's SNS button sets this to true before opening the menu.
	/// </summary>
	public bool ResultMode
	{
		get { return m_ResultMode; }
		set { m_ResultMode = value; }
	}

    #region 内部クラス
    [Serializable]
    private class _MyStatus
    {
        public UISprite characterSprite;
        public UILabel nameLabe;
        public UILabel totalDistanceLabel;
    }
    #endregion
}

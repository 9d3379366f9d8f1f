/*
 * Pause screen with two alternative button sets, one for games that use stage select and one for
 * those that don't. Awake binds each button listed in m_ButtonInfo to its handler by child path
 * and caches both button panels; Open hides the set not in use. Handlers open the how-to,
 * recommendation and privacy policy views over the menu, and closing tells the game controller by
 * message.
 */
using UnityEngine;

public class UIPauseMenu : UIRetryMenuBase
{
	[SerializeField] private GameObject	m_PanelButton;
	[SerializeField] private GameObject	m_PanelButtonStageSelect;
	
	/// <summary>
	/// Each entry pairs a child path with the name of a method on this object; one handler can
	/// serve both sets, as retry and how-to do.
	/// </summary>
	ButtonCallbackInfo[]	m_ButtonInfo = new ButtonCallbackInfo[]
	{
		new ButtonCallbackInfo( "Panel Button/Button Robby",			"OnPushReturnRobby"				),
		new ButtonCallbackInfo( "Panel Button/Button Retry",			"OnPushRetry"					),
		new ButtonCallbackInfo( "Panel Button/HowTo",					"OnPushHowTo"					),
		new ButtonCallbackInfo( "Panel Button/RecommendApplication",	"OnPushRecommendApplication"	),
		new ButtonCallbackInfo( "Panel Button/Pricy",					"OnPushPrivacyPlicy"	),
		new ButtonCallbackInfo( "Panel Button StageSelect/Button Title",		"OnPushReturnTitle"				),
		new ButtonCallbackInfo( "Panel Button StageSelect/Button Retry",		"OnPushRetry"					),
		new ButtonCallbackInfo( "Panel Button StageSelect/Button StageSelect",	"OnPushStageSelect"				),
		new ButtonCallbackInfo( "Panel Button StageSelect/HowTo",		"OnPushHowTo"					),
		new ButtonCallbackInfo( "Panel Button StageSelect/RecommendApplication",		"OnPushRecommendApplication"	),
		new ButtonCallbackInfo( "Panel Front/Button Close",				"OnPushClose" 					),
	};
	
	// Use this for initialization
	void Awake ()
	{
		//ボタンの配置場所を変更し忘れていてもすぐにわかるエラー表示を出すように
		for( int i = 0 ; i < m_ButtonInfo.GetLength(0); ++i )
		{
			// Passed by ref so the call works on the array element itself rather than a copy.
			AttachEventToButtonMessage( ref m_ButtonInfo[ i ] );
		}
		
		//パネルボタンゲームオブジェクト
		m_PanelButton = transform.FindChild( "Panel Button" ).gameObject;
		m_PanelButtonStageSelect = transform.FindChild( "Panel Button StageSelect" ).gameObject;
	}

	public override void Open()
	{
		base.Open();

		// Hides the button set that belongs to the other mode.
		if( App.GameControl.UseStageSelect )
		{
			NGUITools.SetActive( m_PanelButton, false );
		}
		else
		{
			NGUITools.SetActive( m_PanelButtonStageSelect, false );
		}
	}
	
	/// <summary>
	/// When offline, only a message is shown. For two markets an external page opens directly,
	/// without OnButtonPush; otherwise the recommendation panel opens and its close button calls
	/// OnCloseWevbiew.
	/// </summary>
	void	OnPushRecommendApplication()
	{
		if (!Native.IsConnectedNetwork())
		{
			Native.ShowMessage(
				App.UI.GetCommonMessage(Message.Common_msg.RANKING_NETWORK_ERROR_TITLE),
				App.UI.GetCommonMessage(Message.Common_msg.RANKING_NETWORK_ERROR_MESSAGE),
				App.UI.GetCommonMessage(Message.Common_msg.RANKING_USER_NAME_ERROR_BUTTONCAPTION)
			);
			return;
		}

		if (GameControllerBase.GetMarketKind () == GameControllerBase.MARKET.AU_ONE) {
			Application.OpenURL("http://ac.ebis.ne.jp/tr_set.php?argument=EBIS_ARGUMENT&ai=EBIS_AD_ID");
		} else if (GameControllerBase.GetMarketKind () == GameControllerBase.MARKET.T_STORE) {
			Application.OpenURL("http://m.lorledex.com/");
		}
		else {
			OnButtonPush( delegate()
			              {
				App.UI.RecommendApp.Open();
				App.UI.RecommendApp.SetCloseButtonEvent(gameObject, "OnCloseWevbiew");
			});
		}
	}
	
	
	void OnEvent( string message )
	{
		// httpを含む文字列のみURLとして開く
		if (message.Contains("http"))
		{
			Application.OpenURL(message);
		}
	}
	
	
	/// <summary>
	/// ButtonLock is cleared when the panel closes, not when it opens.
	/// </summary>
	void OnCloseWevbiew()
	{
		App.UI.RecommendApp.Close();
		ButtonLock = false;
	}
	
	/// <summary>
	/// Same flow for the privacy policy view, whose close button is routed to
	/// OnCloseWevbiewPrivacyPlicy.
	/// </summary>
	void	OnPushPrivacyPlicy()
	{
		if (!Native.IsConnectedNetwork())
		{
			Native.ShowMessage(
				App.UI.GetCommonMessage(Message.Common_msg.RANKING_NETWORK_ERROR_TITLE),
				App.UI.GetCommonMessage(Message.Common_msg.RANKING_NETWORK_ERROR_MESSAGE),
				App.UI.GetCommonMessage(Message.Common_msg.RANKING_USER_NAME_ERROR_BUTTONCAPTION)
				);
			return;
		}
		
		OnButtonPush( delegate()
		             {
			App.UI.PrivacyPolicy.Open();
			App.UI.PrivacyPolicy.SetCloseButtonEvent(gameObject, "OnCloseWevbiewPrivacyPlicy");
		});

	}

	void OnCloseWevbiewPrivacyPlicy()
	{
		App.UI.PrivacyPolicy.Close();
		ButtonLock = false;
	}

	void	OnPushHowTo()
	{
		OnButtonPush( delegate()
		{
			App.UI.DispFade(0.7f);
			App.UI.HowTo.Open();
			App.UI.HowTo.SetCloseButtonCallbackTarget(gameObject);
		});
	}
	/// <summary>
	/// Unlike the title menu's handler, this one sets no one-frame skip.
	/// </summary>
	void	OnPushCloseHowTo()
	{
		App.UI.DispFade(0f);
		App.UI.HowTo.Close();
    	ButtonLock = false;
	}
	
	/// <summary>
	/// Closes the menu first, then sends OnRequestClosePauseMenu to the game controller, and clears
	/// ButtonLock last.
	/// </summary>
	public void	OnPushClose()
	{
		OnButtonPush( delegate()
		{
			Close();
			App.GameControl.SendMessage( "OnRequestClosePauseMenu" );
			ButtonLock = false;
		} );
	}
}

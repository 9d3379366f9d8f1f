/*
 * Base for the per-game controller. It keeps inspector settings (orientation, title BGM key, ad
 * placement, stage select, market) and the share and ranking texts that UI panels read. Panels
 * call the protected OnRequest… and OnComplete… hooks by name with SendMessage on App.GameControl,
 * as UIGooglePlus does, and read the message fields straight afterwards. So a subclass fills those
 * fields inside the hooks it overrides. Most hooks are empty here, so a game overrides only the
 * flows it uses.
 */
using System;
using UnityEngine;

/// <summary>
/// GameControllerの基底クラス. アプリの設定とSNS/ランキング用のデータを持ち、
/// App.GameControlへ送られるメッセージを受ける(ゲームごとの内容はGameControllerがoverrideする).
/// </summary>
public class GameControllerBase : MonoBehaviour
{
	// 配信マーケット
	public enum MARKET
	{
		GOOGLE_PLAY,
		AU_ONE,
		T_STORE,
	}

	[Serializable]
	public class FacebookInfo
	{
		public string LinkName = string.Empty;
		public string LinkURL = string.Empty;
		public string Description = string.Empty;
		public string PictureURL = string.Empty;
	}

	/// <summary>
	/// GetMarketKind reads the market through this static reference. Nothing here assigns it, so it
	/// must be set before GetMarketKind or MarketName is called, or they throw.
	/// </summary>
	public static GameControllerBase BaseInstance = null;

	// ------------------------------ 設定
	[SerializeField] private bool m_LandscapeMode = false;		// 横画面
	[SerializeField] private string m_MenuBGM_Key = string.Empty;	// タイトルのBGM
	[SerializeField] private bool m_AddisUp = false;			// 広告を画面上に出す
	[SerializeField] private bool m_UseStageSelect = false;		// ステージ選択を使う
	[SerializeField] private MARKET m_Market = MARKET.GOOGLE_PLAY;

	// ------------------------------ SNS
	[SerializeField] private FacebookInfo m_Facebook = new FacebookInfo();
	protected string m_TwitterMessage = string.Empty;
	protected string m_LineMessage = string.Empty;
	protected string m_WhatsAppMessage = string.Empty;
	protected string m_GooglePlusMessage = string.Empty;

	private string m_RankingHighScore = string.Empty;

	public bool LandscapeMode { get { return m_LandscapeMode; } }
	public string MenuBGM_Key { get { return m_MenuBGM_Key; } }
	public bool AddisUp { get { return m_AddisUp; } }
	public bool UseStageSelect { get { return m_UseStageSelect; } }

	public FacebookInfo Facebook { get { return m_Facebook; } }
	public string TwitterMessage { get { return m_TwitterMessage; } }
	public string LineMessage { get { return m_LineMessage; } }
	public string WhatsAppMessage { get { return m_WhatsAppMessage; } }
	public string GooglePlusMessage { get { return m_GooglePlusMessage; } }

	// 自分のハイスコア表示(OnRequestCreateMyHighScoreで作る)
	public string RankingHighScore
	{
		get { return m_RankingHighScore; }
		set { m_RankingHighScore = value; }
	}

	public static MARKET GetMarketKind()
	{
		return BaseInstance.m_Market;
	}

	// URLに付けるマーケット名
	public static string MarketName()
	{
		// Lowercases the enum name, so GOOGLE_PLAY gives "google_play" and T_STORE gives
		// "t_store".
		return GetMarketKind().ToString().ToLower();
	}

	#region SNSメッセージ作成
	/// <summary>
	/// The base versions do nothing, so each matching message field keeps its empty-string default
	/// unless a subclass writes it in its hook.
	/// </summary>
	protected virtual void OnRequestCreateTwitterMessage() {}
	protected virtual void OnRequestCreateResultTwitterMessage() {}
	protected virtual void OnRequestCreateLineMessage() {}
	protected virtual void OnRequestCreateResultLineMessage() {}
	protected virtual void OnRequestCreateWhatsAppMessage() {}
	protected virtual void OnRequestCreateGooglePlusMessage() {}
	protected virtual void OnRequestCreateResultGooglePlusMessage() {}
	protected virtual void OnRequestCreateFacebookInfo() {}
	protected virtual void OnRequestCreateResultFacebookInfo() {}

	// リザルトのWhatsAppはLINEと同じ文面
	protected virtual void OnRequestCreateResultWhatsAppMessage()
	{
		// The result LINE text is built through its virtual hook first, so an override of that
		// hook also decides the WhatsApp text. The copy must come after the call, since
		// m_LineMessage is only filled there.
		OnRequestCreateResultLineMessage();
		m_WhatsAppMessage = m_LineMessage;
	}
	#endregion

	#region ランキング
	/// <summary>
	/// The base has no score to send and returns ERROR_SCORE (-1).
	/// </summary>
	protected virtual int OnRequestEncordRankingSendData()
	{
		return RankingController.ERROR_SCORE;
	}

	/// <summary>
	/// Turns a received ranking value into display text. The base shows the integer as is, so 7
	/// becomes "7".
	/// </summary>
	protected virtual string OnRequestDecordRankingRecieveData(int data)
	{
		return data.ToString();
	}

	protected virtual void OnRequestCreateMyHighScore() {}

	// 送信する値をセーブデータに用意する
	protected virtual void OnRequestCreateRankingSendData()
	{
		// The value is kept in memory in the system save data, where RankingController puts it in
		// the point parameter. It reaches PlayerPrefs only when SaveData.Save runs.
		SaveData.SystemSaveData.CurrentRankingPoint = OnRequestEncordRankingSendData();
	}

	/// <summary>
	/// The base only prepares the send value, so an override that skips
	/// base.OnRequestCreateRankingData leaves CurrentRankingPoint unchanged.
	/// </summary>
	protected virtual void OnRequestCreateRankingData()
	{
		OnRequestCreateRankingSendData();
	}
	#endregion

	#region フェード(このゲームで使わないものは空)
	/// <summary>
	/// Hooks called when a screen-change fade is requested or finishes; the base leaves every one
	/// empty.
	/// </summary>
	protected virtual void OnCompleteGameStartFadeOut() {}
	protected virtual void OnCompleteGameStartFadeIn() {}
	protected virtual void OnRequestRetryFadeStart() {}
	protected virtual void OnCompleteRetryFadeOut() {}
	protected virtual void OnCompleteRetryFadeIn() {}
	protected virtual void OnRequestTitleFadeStart() {}
	protected virtual void OnCompleteTitleFadeOut() {}
	protected virtual void OnRequestRobbyFadeStart() {}
	protected virtual void OnCompleteRobbyFadeOut() {}
	protected virtual void OnRequestStageSelectFadeStart() {}
	protected virtual void OnCompleteStageSelectFadeOut() {}
	protected virtual void OnRequestNextStageFadeStart() {}
	protected virtual void OnCompleteNextStageFadeOut() {}
	protected virtual void OnCompleteNextStageFadeIn() {}
	protected virtual void OnRequestClosePauseMenu() {}
	#endregion
}

/*
 * Shows the recommended-apps list in a web view while open, with ads off. Like the privacy policy
 * view, it reserves a bottom margin of 20% (portrait) or 10% (landscape) of the screen width, and
 * Close destroys the view and re-enables ads. SetCloseButtonEvent retargets the close button, so
 * each opener receives its own callback.
 */
using UnityEngine;

public class UIRecommendApp : UIController
{
	private  WebViewObject m_WebView = null;
	private string display_name ="portrait";
	
	[SerializeField] private UIButtonMessage	m_CloseButtonMessage = null;
	
	
	public override void Open()
	{
		
		// The query's window value follows LandscapeMode.
		string window = "portrait";
		if (!App.GameControl.LandscapeMode)
		{
			window = "portrait";
		}
		else
		{
			window = "landscape";
		}
		
		m_WebView = App.CreateWebView(Property.ApiUrl + "ads/pickuplist?lang=" + ApplicationManager.CurrentLangQuery + "&app=" + Property.BundleIdentifier + "&window=" + window + "&market=" + GameControllerBase.MarketName(), OnEvent, true);
		if (m_WebView != null)
		{
			float viewHeight = 0.2f;
			if (App.GameControl.LandscapeMode)
			{
				viewHeight = 0.1f;
			}
			
			int rectHeight = (int)(Screen.width * viewHeight);
			m_WebView.SetMargins(0, 0,  0, rectHeight);
		}
		Native.enableAds( false );
		// The web view is created even when offline; the notice is shown and the panel still
		// opens.
		if (!Native.IsConnectedNetwork())
		{
			Native.ShowMessage(
				App.UI.GetCommonMessage(Message.Common_msg.RANKING_NETWORK_ERROR_TITLE),
				App.UI.GetCommonMessage(Message.Common_msg.RANKING_NETWORK_ERROR_MESSAGE),
				App.UI.GetCommonMessage(Message.Common_msg.RANKING_USER_NAME_ERROR_BUTTONCAPTION)
			);
		}
		base.Open();
	}
	
	private void OnEvent( string message )
	{
		// httpを含む文字列のみURLとして開く
		if (message.Contains("http"))
		{
			Application.OpenURL(message);
		}
	}

	public override void Close()
	{
		if (m_WebView != null)
		{
			Destroy(m_WebView.gameObject);
		}
		Native.enableAds( true );
		
		base.Close();
	}
		
	/// <summary>
	/// Ignored when no button message component is assigned; otherwise the previous target is
	/// overwritten.
	/// </summary>
	public void SetCloseButtonEvent( GameObject target, string func_name )
	{
		if( m_CloseButtonMessage == null ) return;
		
		m_CloseButtonMessage.target = target;
		m_CloseButtonMessage.functionName = func_name;
	}
}

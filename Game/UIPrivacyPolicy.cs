/*
 * Shows the privacy policy page in a web view while open, with ads turned off. Open builds the
 * view with the app identifier as a query parameter and reserves a bottom margin; Close destroys
 * the view and turns ads back on. SetCloseButtonEvent lets the opener choose which object and
 * method the close button calls.
 */
using UnityEngine;

public class UIPrivacyPolicy : UIController
{
	public const string POLICY_URL = "http://brarovik.co.jp/app/privacypolicy/";

	private  WebViewObject m_WebView = null;

	[SerializeField] private UIButtonMessage	m_CloseButtonMessage = null;
		
	
	public override void Open()
	{
		m_WebView = App.CreateWebView(POLICY_URL + "?app=" + Property.BundleIdentifier, OnEvent, true);
		if (m_WebView != null)
		{
			float viewHeight = 0.2f;
			if (App.GameControl.LandscapeMode)
			{
				viewHeight = 0.1f;
			}
			
			// The bottom margin is a fraction of the screen width, 20% in portrait and 10% in
			// landscape; for example, 216 on a 1080-wide portrait screen.
			int rectHeight = (int)(Screen.width * viewHeight);
			m_WebView.SetMargins(0, 0,  0, rectHeight);
		}

		Native.enableAds( false );
		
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
		
	public void SetCloseButtonEvent( GameObject target, string func_name )
	{
		// Does nothing when no button message component is assigned.
		if( m_CloseButtonMessage == null ) return;
		
		m_CloseButtonMessage.target = target;
		m_CloseButtonMessage.functionName = func_name;
	}
}

/*
 * Opens the fortune page in a visible web view and opens the matching UI panel, then destroys the
 * view and closes the panel on exit. The URL carries the language query, bundle identifier,
 * orientation ("portrait" or "landscape"), and market name.
 */
using UnityEngine;

public class AppStateFortuneTelling : State<ApplicationManager>
{

	private WebViewObject m_WebView = null;
	
	public override void OnEnter()
	{
		string orientation = "portrait";
		if(App.GameControl.LandscapeMode){
			orientation = "landscape";
		}

		m_WebView = App.CreateWebView(Property.ApiUrl + "ads/fortune?lang=" + ApplicationManager.CurrentLangQuery + "&app="+Property.BundleIdentifier + "&window="+orientation + "&market=" + GameControllerBase.MarketName(), OnEvent, true);
		
		if(m_WebView != null)
		{
			// The margins inset the page by 10% on each side and 15% top and bottom; on a
			// 1080x1920 screen that is 108 px left and right and 288 px top and bottom.
			int top = (int)(Screen.height * 0.15f);
			int left = (int)(Screen.width * 0.1f);
			int right = (int)(Screen.width * 0.1f);
			int bottom = (int)(Screen.height * 0.15f);
			
			m_WebView.SetMargins(left, top, right, bottom);
		}

		App.UI.FortuneTelling.Open();
	}
	
	public override void OnExit()
	{
		if(m_WebView != null)
		{
			Destroy(m_WebView.gameObject);
		}
		
		App.UI.FortuneTelling.Close();
	}

	/// <summary>
	/// Any callback message containing "http" is treated as a link and opened outside the game.
	/// </summary>
	private void OnEvent(string message)
	{
		if(message.Contains("http"))
		{
			Application.OpenURL(message);
		}
	}
	
	public WebViewObject WebView
	{
		get{return m_WebView;}
		set{m_WebView = value;}
	}
}

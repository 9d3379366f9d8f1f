using UnityEngine;

public static class App
{
	public static StateManager<ApplicationManager.STATE, ApplicationManager> State
	{
		get
		{
			ApplicationManager app = Singleton<ApplicationManager>.GetInstance();
			if(app == null) return null;
			
			return app.State;
		}
	}

	public static UIManager UI
	{
		get
		{
			ApplicationManager app = Singleton<ApplicationManager>.GetInstance();
			if(app == null) return null;
			
			return app.UI;
		}
	}

	public static GameController GameControl
	{
		get
		{
			ApplicationManager app = Singleton<ApplicationManager>.GetInstance();
			if(app == null) return null;
			
			return app.GameControl;
		}
	}

	public static SoundManager Sound
	{
		get
		{
			ApplicationManager app = Singleton<ApplicationManager>.GetInstance();
			if(app == null) return null;
			
			return app.Sound;
		}
	}

	public static RankingController Ranking
	{
		get
		{
			ApplicationManager app = Singleton<ApplicationManager>.GetInstance();
			if(app == null) return null;

			return app.Ranking;
		}
	}

	public static WebViewObject CreateWebView(string url, System.Action<string> callback, bool visible = false)
	{
		if(Property.WebviewDisable) return null;

		WebViewObject webView = new GameObject("WebView").AddComponent<WebViewObject>();	
		if(webView == null) return null;

		webView.Init(callback);
		
		webView.LoadURL(url);
		
		webView. SetVisibility(visible);
		
#if !UNITY_WEBPLAYER
		switch (Application.platform) {
			case RuntimePlatform.OSXEditor:
			case RuntimePlatform.OSXPlayer:
			case RuntimePlatform.IPhonePlayer:
				webView.EvaluateJS(
					"window.addEventListener('load', function() {" +
					"	window.Unity = {" +
					"		call:function(msg) {" +
					"			var iframe = document.createElement('IFRAME');" +
					"			iframe.setAttribute('src', 'unity:' + msg);" +
					"			document.documentElement.appendChild(iframe);" +
					"			iframe.parentNode.removeChild(iframe);" +
					"			iframe = null;" +
					"		}" +
					"	}}, false);");
					break;
		}
#endif
		
		webView.EvaluateJS(
			"window.addEventListener('load', function() {" +
			"	window.addEventListener('click', function() {" +
			"		Unity.call('clicked');" +
			"	}, false);" +
			"}, false);");

		return webView;
	}
}

// Stand-in for the web view plug-in: keeps the page's URL, margins and visibility and prints them (no browser).
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public string Url;
	public bool Visible;
	public int[] Margins = new int[4];	// left, top, right, bottom
	private Action<string> m_Callback;

	public void Init(Action<string> callback)
	{
		m_Callback = callback;
	}

	public void LoadURL(string url)
	{
		Url = url;
		EngineLoop.Print("[webview] load " + url);
	}

	public void SetVisibility(bool visible)
	{
		Visible = visible;
		EngineLoop.Print("[webview] " + (visible ? "shown " : "hidden ") + Url);
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		Margins = new int[] { left, top, right, bottom };
		EngineLoop.Print("[webview] margins " + string.Join(",", Margins));
	}

	// Scripts run in the page; with no page there is nothing to run them in.
	public void EvaluateJS(string js)
	{
	}

	// A message from the page (e.g. "clicked") reaches the callback given to Init.
	public void HostMessage(string message)
	{
		if (m_Callback != null) m_Callback(message);
	}
}

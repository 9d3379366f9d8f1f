/*
 * Shows a pageable recommended-app banner. Start hides the icon and title, disables the panel and
 * fetches an ad list as JSON. A non-empty response fills AdList, enables the panel and downloads
 * only the first icon. Paging wraps _Index and downloads that entry's icon, and pressing the
 * banner opens the current entry's URL and records a page view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;


public class UIPauseAds : MonoBehaviour
{
	/// <summary>
	/// One entry of the "ads" array, filled from the keys of the same names.
	/// </summary>
	public  class AdModel
	{
		public string title;
		public string icon;
		public string url;
	}
	
	string url = "";
	/// <summary>
	/// Set once a non-empty response arrives; Start returns early when it is already true.
	/// </summary>
	bool requested = false;
	public List<AdModel> AdList = new List<AdModel> ();
	private static readonly string ICON_PREFIX = "AdsIcon_";	
	
	/// <summary>
	/// Position in AdList of the ad on display; a finished download is shown only if it matches
	/// this.
	/// </summary>
	private int _Index = 0;
	private Transform SpriteBg= null;
	private UITexture AdTexture = null;
	private TextMesh	Text = null;
	private UIPanel		_Panel = null;

	void Start()
	{
		if (requested) {
			return;
		}

		SpriteBg = transform.FindChild ("Sprite (BackGround)");
		AdTexture = this.transform.FindChild ("AdSprite").GetComponent<UITexture> ();
		Text = this.transform.FindChild ("Text").GetComponent<TextMesh> ();
		this.AdTexture.gameObject.SetActive (false);
		this.Text.gameObject.SetActive (false);

		_Panel = this.GetComponent<UIPanel>();
		// Stays disabled until the ad list has been parsed.
		_Panel.enabled = false;

		StartCoroutine (requestJSON ());
	}

	private IEnumerator requestJSON ()
	{
		url = Property.ApiUrl + "ads/recommendations?lang=" + ApplicationManager.CurrentLangQuery + "&app=" + Property.BundleIdentifier + "&window=landscape&market=" + GameControllerBase.MarketName() + "&type=interstitial";

		WWW www = new WWW (url);
		yield return www;

		// An empty body skips parsing and leaves the panel disabled.
		if (!string.IsNullOrEmpty(www.text))
		{
			requested = true;
			IDictionary jsonData = (IDictionary)Json.Deserialize (www.text);

			if (jsonData != null && jsonData ["ads"] != null )
			{
				_Panel.enabled = true;
				var index = 0;
				IList ads = (IList)jsonData ["ads"];
				foreach (IDictionary ad in ads)
				{
					AdModel model = new AdModel ();
					model.icon = (string)ad ["icon"];
					model.url = (string)ad ["url"];
					model.title = (string)ad ["title"];
					AdList.Add (model);
					
					//最初だけ読み込む
					if( index == 0 )
					{
						StartCoroutine (requestImage (0) );
					}

					index ++;
				}
			}
		}

		// A reported error turns the panel back off, even if parsing above enabled it.
		if (!string.IsNullOrEmpty(www.error))
		{
			_Panel.enabled = false;
		}
	}
	
	private IEnumerator requestImage (int index)
	{
		WWW www = new WWW (AdList [index].icon);
		yield return www;
		
		Texture2D tex = www.texture;
		// Only the ad still selected is shown, so a slower earlier download does not replace it.
		if (tex != null && index == this._Index)
		{
			if (tex.width == 8 && tex.height == 8)
			{
				//読み込み失敗時の8x8テクスチャは表示しない
				www.Dispose();
				yield break;
			}
			
			AdTexture.gameObject.SetActive (true);
			Text.gameObject.SetActive (true);
			AdTexture.mainTexture = tex;
			// The icon is always drawn at 370 by 174, whatever size was downloaded.
			AdTexture.SetDimensions (370, 174);
			Text.text = AdList [index].title;
		}
		
		www.Dispose();
	}
	
	/// <summary>
	/// Example with three ads: from index 2 a step of 1 gives 3, which wraps to 0; from 0 a step of
	/// -1 gives -1, which wraps to 2. Every change starts a new icon download.
	/// </summary>
	public void OnAddButtonIndex(int step)
	{
		// An empty list has nothing to page to.
		if (this.AdList.Count == 0)
		{
			return;
		}
		this._Index += step;
		if (this._Index < 0)
		{
			this._Index = this.AdList.Count - 1;
		}
		else if (this._Index >= this.AdList.Count)
		{
			this._Index = 0;
		}
		StartCoroutine (requestImage (this._Index));
	}
	
	public void OnPushNext()
	{
		OnAddButtonIndex( 1 );
	}
	
	public void OnPushPrev()
	{
		OnAddButtonIndex( -1 );
	}
	
	/// <summary>
	/// Logs the page view as /pause_ad/ followed by the title; the Icon argument is not read.
	/// </summary>
	public void OnAdButtonPressed(GameObject Icon)
	{
		Application.OpenURL(this.AdList[ this._Index ].url);
		Native.TrackPageView("/pause_ad/" + this.AdList[ this._Index ].title);
	}
}

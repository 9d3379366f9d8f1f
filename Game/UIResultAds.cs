/*
 * Fetches ad recommendations as JSON when the panel starts, then downloads each ad's icon. For
 * each icon it builds one clickable, pulsing button in an evenly spaced row. The URL and title
 * lists are filled in JSON order, and each button's name carries its list index so OnButtonPressed
 * can map a click back to them. Icons load in separate coroutines, so buttons may appear in any
 * order, but each button's position depends only on its index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
public class UIResultAds : MonoBehaviour
{
    private static readonly string ICON_PREFIX = "AdsIcon_";
    private string m_url;
    private bool m_requested;
    [SerializeField]
    private GameObject m_LinkButtonPrefab;
    [SerializeField]
    private Vector2 m_IconSize;
    private Transform m_SpriteBg;
    private Shader m_IconShader;
    private List<string> m_urlList = new List<string>();
    private List<string> m_titleList = new List<string>();
    [SerializeField]
    private int m_ShowCount = 3;

    void Start()
    {
        if (m_requested == false)
        {
            m_SpriteBg = transform.FindChild("Sprite (BackGround)");
            m_IconShader = Shader.Find("Unlit/Transparent Colored");
            StartCoroutine(requestJSON());
        }
    }

    private IEnumerator requestJSON()
    {

        // The request passes this app's bundle identifier and market name as query parameters.
        m_url = Property.ApiUrl + "ads/recommendations?app=" +Property.BundleIdentifier  + "&market=" + GameControllerBase.MarketName();
        WWW www = new WWW(m_url);
        yield return www;

        

        if (string.IsNullOrEmpty(www.text) == false)
        {
            m_requested = true;
            var jsonData = (IDictionary)Json.Deserialize(www.text);
            if (jsonData != null && jsonData["ads"] != null)
            {
                int index = 0;

                // Stops after m_ShowCount ads. The index is incremented before the check, so a
                // count of 3 takes ads 0, 1 and 2.
                foreach (IDictionary ad in (IList)jsonData["ads"])
                {

                    m_urlList.Add((string)ad["url"]);
                    m_titleList.Add((string)ad["title"]);
                    StartCoroutine(requestImage((string)ad["icon"], (string)ad["title"], index, true));
                    index++;

                    if (m_ShowCount == index)
                    {
                        break;
                    }
                }
            }
        }

        // Any request error hides the whole panel, even after ads were parsed.
        if (string.IsNullOrEmpty(www.error) == false)
        {
            gameObject.SetActive(false);
        }

        www.Dispose();
	}
	
	private IEnumerator requestImage(string iconurl, string title, int index, bool isNew)
    {
        
		WWW www = new WWW(iconurl);
        yield return www;

        Texture2D tex = www.texture;
		

        if (tex != null)
        {

			// An 8×8 texture ends the coroutine without creating a button, which leaves that
			// index's slot in the row empty.
			if(tex.width == 8 && tex.height==8){
				www.Dispose();
				yield break;
			}

			var button = Instantiate(m_LinkButtonPrefab) as GameObject;
			Transform trans = button.transform;
			trans.parent = transform;
			trans.name = ICON_PREFIX + index;
			trans.localScale = m_IconSize;
			// Splits the background width into m_ShowCount + 1 equal gaps centred on zero. A width
			// of 600 with three icons places them at x = -150, 0 and 150.
			trans.localPosition = new Vector3(m_SpriteBg.localScale.x * -0.5f + (index + 1) * m_SpriteBg.localScale.x / (m_ShowCount+1), 0, -1);

            Material material = new Material(m_IconShader);
            material.mainTexture = tex;
			
			button.GetComponent<UITexture>().material = material;
            button.GetComponentInChildren<TextMesh>().text = title;

			var tweenScale = button.GetComponent<TweenScale>();
			tweenScale.duration = 1;
			tweenScale.from = m_IconSize;			
			// The icon pulses between the configured size and a size 5% larger.
			tweenScale.to = m_IconSize * 1.05f;			
            tweenScale.Play(true);

			UIButtonMessage buttonMessage = button.GetComponent<UIButtonMessage>();
			if (buttonMessage != null)
			{
				buttonMessage.target = gameObject;
                buttonMessage.trigger = UIButtonMessage.Trigger.OnClick;
			}

        }

        www.Dispose();
    }

    public void OnButtonPressed(GameObject Icon)
    {
        // Recovers the list index from the name set in requestImage; for example, "AdsIcon_2"
        // gives 2.
        int index = int.Parse(Icon.name.Replace(ICON_PREFIX, string.Empty));
        Application.OpenURL(m_urlList[index]);
        Native.TrackPageView("/result_ad/"+m_titleList[index]);
    }
}

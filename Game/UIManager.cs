/*
 * Central UI access point: it exposes the scene's panels, looks up message text, fades a
 * full-screen sprite, spawns the result screen and opens sharing URLs. Message lookups index
 * MessageData's arrays by enum value; the string overload goes through Enum.Parse first. Fades are
 * coroutines that start from the sprite's current alpha, step it each frame by real time and run a
 * callback at the end.
 */
using System;
using System.Collections;
using UnityEngine;
using Message;

/// <summary>
/// UIルート("UI Root (2D) Portrait"/"Landscape")に付くUI管理. 各パネル、メッセージ、フェード、
/// リザルト画面の生成、SNSへの投稿を受け持つ.
/// </summary>
public class UIManager : MonoBehaviour
{
	[SerializeField] private UIMenu				m_Menu = null;
	[SerializeField] private UIRobby			m_Robby = null;
	[SerializeField] private UIRanking			m_Ranking = null;
	[SerializeField] private UISNS				m_SNSMenu = null;
	[SerializeField] private UISound			m_SoundController = null;
	[SerializeField] private UITutorial			m_HowTo = null;
	[SerializeField] private UIRecommendApp		m_RecommendApp = null;
	[SerializeField] private UIPrivacyPolicy	m_PrivacyPolicy = null;
	[SerializeField] private UIPauseMenu		m_PauseMenu = null;
	[SerializeField] private UIController		m_NameAlert = null;
	[SerializeField] private UIController		m_FortuneTelling = null;
	[SerializeField] private UIGooglePlus		m_GooglePlus = null;

	[SerializeField] private CharacterList		m_Characters = null;
	[SerializeField] private MessageData		m_MessageData = null;	// 共通メッセージとゲームメッセージ

	[SerializeField] private UISprite			m_FadeSprite = null;	// 画面を覆うフェード用スプライト
	[SerializeField] private GameObject			m_ResultPrefab = null;	// リザルト画面

	public UIMenu Menu { get { return m_Menu; } }
	public UIRobby Robby { get { return m_Robby; } }
	public UIRanking Ranking { get { return m_Ranking; } }
	public UISNS SNSMenu { get { return m_SNSMenu; } }
	public UISound SoundController { get { return m_SoundController; } }
	public UITutorial HowTo { get { return m_HowTo; } }
	public UIRecommendApp RecommendApp { get { return m_RecommendApp; } }
	public UIPrivacyPolicy PrivacyPolicy { get { return m_PrivacyPolicy; } }
	public UIPauseMenu PauseMenu { get { return m_PauseMenu; } }
	public UIController NameAlert { get { return m_NameAlert; } }
	public UIController FortuneTelling { get { return m_FortuneTelling; } }
	public UIGooglePlus GooglePlus { get { return m_GooglePlus; } }
	public CharacterList Characters { get { return m_Characters; } }

	#region メッセージ
	public string GetCommonMessage(Common_msg id)
	{
		// The enum's integer value is the row index, so an array shorter than the enum throws
		// IndexOutOfRangeException.
		return m_MessageData.CommonParam[(int)id].GetMessage(ApplicationManager.CurrentLanguage);
	}

	public string GetGameMessage(Game_msg id)
	{
		return m_MessageData.GameParam[(int)id].GetMessage(ApplicationManager.CurrentLanguage);
	}

	// Game_msgの名前で引く
	public string GetGameMessage(string key)
	{
		// Enum.Parse here is case-sensitive and throws ArgumentException for a name that is not a
		// Game_msg member.
		return GetGameMessage((Game_msg)Enum.Parse(typeof(Game_msg), key));
	}
	#endregion

	#region フェード
	public void FadeOut(Action callback, float time)
	{
		// Alpha 1 covers the screen and alpha 0 clears it.
		StartCoroutine(_Fade(1f, time, callback));
	}

	public void FadeIn(Action callback, float time)
	{
		StartCoroutine(_Fade(0f, time, callback));
	}

	// フェードの濃さをすぐに変える
	public void DispFade(float alpha)
	{
		Color color = m_FadeSprite.color;
		color.a = alpha;
		m_FadeSprite.color = color;
	}

	// 今の濃さからtoまで実時間でtime秒かけて変え(timeScaleが0でも進む)、終わったらcallback. 重なったフェードもそれぞれ最後まで進む
	private IEnumerator _Fade(float to, float time, Action callback)
	{
		// Starting from the current alpha lets a fade begun part-way continue. With from 0.4, to 1
		// and time 1, the halfway point gives 0.4 + 0.6 × 0.5 = 0.7.
		float from = m_FadeSprite.color.a;
		float start = Time.realtimeSinceStartup;
		// If time is 0 or less, the loop is skipped and the alpha jumps straight to its target.
		for(float t = 0f; t < time; t = Time.realtimeSinceStartup - start)
		{
			DispFade(from + (to - from) * t / time);
			yield return null;
		}
		// The loop stops before t reaches time, so this final set makes the end value exact.
		DispFade(to);

		if(callback != null)
		{
			callback();
		}
	}
	#endregion

	// リザルト画面を作って開き、スコアと順位を表示する(結果はUIResultが計算する)
	public void CreateResult(string score, string rank, bool isHighScore)
	{
		GameObject result = Instantiate(m_ResultPrefab) as GameObject;
		// Assigning parent this way keeps the clone's world position.
		result.transform.parent = transform;
		UIResultClear clear = result.GetComponent<UIResultClear>();
		clear.Open();
		clear.SetScoreAndRank(score, rank, isHighScore);
	}

	#region SNS投稿
	public void PostTwitter(string message, Action callback)
	{
		Post("http://twitter.com/intent/tweet?text=", message, callback);
	}

	public void PostLine(string message, Action callback)
	{
		Post("line://msg/text/", message, callback);
	}

	public void PostWhatsApp(string message, Action callback)
	{
		Post("whatsapp://send?text=", message, callback);
	}

	// 各サービスの共有URLを開く
	private void Post(string url, string message, Action callback)
	{
		// Spaces become %20 in the escaped message. The callback runs right after the URL is
		// opened, not when the post is finished.
		Application.OpenURL(url + Uri.EscapeDataString(message));

		if(callback != null)
		{
			callback();
		}
	}
	#endregion
}

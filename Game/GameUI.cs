/*
 * Drives the in-round HUD: the score, timer, combo, mission and rescue labels, the timed start,
 * time-up and mission-complete banners, tutorial messages, a warning and two guide arrows. Every
 * banner runs through _Show, which shows an object, waits, hides it and then runs a callback. The
 * start and mission-complete callbacks also put MissionController's current mission text back on
 * screen. Reset hides everything except score and timer and clears the time-up latch, so it runs
 * before a round.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// ゲーム中のHUD. スコア、タイマー、コンボ、ミッション表示、開始/タイムアップ/ミッション達成の演出、
/// チュートリアルメッセージ、警告、矢印を出す.
/// </summary>
public class GameUI : Singleton<GameUI>
{
	private const float START_TIME = 1.5f;				// 開始表示の時間
	private const float TIMEUP_TIME = 1.5f;				// タイムアップ表示の時間
	private const float MISSION_COMPLETE_TIME = 2.0f;	// ミッション達成表示の時間
	private const float TUTORIAL_TIME = 3.0f;			// チュートリアルメッセージの表示時間
	private const float WARNING_TIME = 2.0f;			// ボス出現警告の表示時間

	[SerializeField] private UILabel m_ScoreText = null;
	[SerializeField] private UILabel m_TimerText = null;
	[SerializeField] private UILabel m_ComboText = null;
	[SerializeField] private UILabel m_MissionStatusText = null;
	[SerializeField] private UILabel m_RescueCountText = null;
	[SerializeField] private UILabel m_StartText = null;
	[SerializeField] private UILabel m_TimeUpText = null;
	[SerializeField] private UILabel m_MissionCompleteText = null;
	[SerializeField] private UILabel m_TutorialText = null;
	[SerializeField] private GameObject m_Warning = null;
	[SerializeField] private GameObject m_ArrowBlue = null;
	[SerializeField] private GameObject m_ArrowYellow = null;

	/// <summary>
	/// Keeps ShowTimeUp from restarting its banner and callback; only Reset clears it.
	/// </summary>
	private bool m_IsTimeUp = false;
	private int m_TutorialCount = 0;	// 後から出たメッセージを先のものが消さないように

	public bool ShowArrowBlue
	{
		// Reads activeSelf, so it reports the arrow's own flag even when a parent is inactive.
		get { return m_ArrowBlue.activeSelf; }
		set { m_ArrowBlue.SetActive(value); }
	}

	public bool ShowArrowYellow
	{
		get { return m_ArrowYellow.activeSelf; }
		set { m_ArrowYellow.SetActive(value); }
	}

	// チュートリアルを終えていなければチュートリアル中
	public bool IsTutorial()
	{
		return !CustomSaveData.save_field.HasFinishedTutorial;
	}

	public void Reset()
	{
		m_IsTimeUp = false;
		// The score and timer labels are not in this list, so they stay visible across a reset.
		foreach(UILabel label in new UILabel[]{ m_ComboText, m_MissionStatusText, m_RescueCountText, m_StartText, m_TimeUpText, m_MissionCompleteText, m_TutorialText })
		{
			label.gameObject.SetActive(false);
		}
		m_Warning.SetActive(false);
		ShowArrowBlue = false;
		ShowArrowYellow = false;
	}

	public void SetScoreText(int score)
	{
		m_ScoreText.text = score.ToString();
	}

	public void SetTimer(float time)
	{
		// Rounds down: 9.99 seconds shows "9" and 0.5 shows "0".
		m_TimerText.text = Mathf.FloorToInt(time).ToString();
	}

	public void ShowComboText(int combo)
	{
		m_ComboText.text = combo + " COMBO";
		m_ComboText.gameObject.SetActive(true);
	}

	public void HideComboText()
	{
		m_ComboText.gameObject.SetActive(false);
	}

	public void SetMissionStatusText(string text)
	{
		m_MissionStatusText.text = text;
		m_MissionStatusText.gameObject.SetActive(true);
	}

	public void HideMissionStatus()
	{
		m_MissionStatusText.gameObject.SetActive(false);
	}

	public void ShowRescueCount(int count)
	{
		m_RescueCountText.text = count + App.UI.GetGameMessage("SUCCESS_RESCUE");
		m_RescueCountText.gameObject.SetActive(true);
	}

	public void HideRescueCount()
	{
		m_RescueCountText.gameObject.SetActive(false);
	}

	// 開始表示の後にcallback、続けてミッション内容を出す
	public void ShowStart(Action callback)
	{
		m_StartText.text = App.UI.GetGameMessage("LAUNCH");
		// The caller's callback runs once the banner has hidden, and only then is the mission text
		// read, so changes the callback makes to the mission show up.
		StartCoroutine(_Show(m_StartText.gameObject, START_TIME, () => {
			callback();
			SetMissionStatusText(MissionController.I.GetMissionText());
		}));
	}

	// 時間切れの後は毎フレーム呼ばれるが、callbackは一度だけ
	public void ShowTimeUp(Action callback)
	{
		if(m_IsTimeUp)
		{
			return;
		}
		// The latch is set before the coroutine starts, so every later call returns at once until
		// Reset.
		m_IsTimeUp = true;
		m_TimeUpText.text = "TIME UP";
		StartCoroutine(_Show(m_TimeUpText.gameObject, TIMEUP_TIME, callback));
	}

	public void ShowMissionComplete(string text, int level, Action callback)
	{
		// For level 3 and text "Rescue 5", the label reads "LEVEL 3 " plus the VICTORY message on
		// the first line and "Rescue 5" on the second.
		m_MissionCompleteText.text = "LEVEL " + level + " " + App.UI.GetGameMessage("VICTORY") + "\n" + text;
		StartCoroutine(_Show(m_MissionCompleteText.gameObject, MISSION_COMPLETE_TIME, () => {
			callback();
			SetMissionStatusText(MissionController.I.GetMissionText());
		}));
	}

	// チュートリアル中だけメッセージを出し、消えたらcallback(anchorは呼び出し元がいつもnull)
	public void ShowTutorialMessage(string key, Transform anchor, Action callback)
	{
		if(!IsTutorial())
		{
			return;
		}
		m_TutorialText.text = App.UI.GetGameMessage(key);
		// The prefix increment gives this message a new number before the coroutine stores it. An
		// older coroutine finishing later then sees a mismatch and leaves the newer text on
		// screen, though its callback still runs. Outside the tutorial the method returns above
		// without calling the callback.
		StartCoroutine(_ShowTutorial(++m_TutorialCount, callback));
	}

	private IEnumerator _ShowTutorial(int count, Action callback)
	{
		m_TutorialText.gameObject.SetActive(true);
		yield return new WaitForSeconds(TUTORIAL_TIME);
		if(count == m_TutorialCount)
		{
			m_TutorialText.gameObject.SetActive(false);
		}
		if(callback != null)
		{
			callback();
		}
	}

	public void ShowWarning()
	{
		// Passes null, so nothing follows the warning; the GameObject itself is toggled rather
		// than a label.
		StartCoroutine(_Show(m_Warning, WARNING_TIME, null));
	}

	/// <summary>
	/// Calls for the same target run independently, so whichever finishes first hides the object
	/// for all of them.
	/// </summary>
	private IEnumerator _Show(GameObject target, float time, Action callback)
	{
		target.SetActive(true);
		yield return new WaitForSeconds(time);
		target.SetActive(false);
		if(callback != null)
		{
			callback();
		}
	}
}

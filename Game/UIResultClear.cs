/*
 * Drives the stage-clear or game-over result panel. Awake binds its buttons to handlers by child
 * path and caches the labels, panels and star sprites. A caller then uses one of the
 * SetScoreAndRank overloads to show either stars or a text rank, and both overloads send ranking
 * data for a named player. Navigation comes from UIRetryMenuBase; Retry here also switches the app
 * state to GAME, and Close destroys the panel.
 */
using UnityEngine;

public class UIResultClear : UIRetryMenuBase
{
    private const int MAX_STAR_NUM = 3;

    [SerializeField]
    private UISprite m_HighScoreSprite;

	private UILabel m_ScoreLabel;
	private GameObject m_PanelStar;

	private GameObject m_PanelRank;
	private UILabel m_RankLabel;

	private UILabel m_ScoreCaptionLabel;
	
	#region ボタンの情報
	/// <summary>
	/// Child paths under this object, each paired with the handler its UIButtonMessage should call;
	/// Awake skips any child that is missing.
	/// </summary>
	private ButtonCallbackInfo[] m_ButtonInfo = new ButtonCallbackInfo[]{
		new ButtonCallbackInfo("Panel Background/Button SNS",			"OnPushSNS"	),
        new ButtonCallbackInfo("Panel Star/Button StageSelect Icon",	"OnPushStageSelect"	),
        new ButtonCallbackInfo("Panel Star/Button Retry Icon",			"OnPushRetry"	),
        new ButtonCallbackInfo("Panel Star/Button Next Icon",			"OnPushNext"),

		new ButtonCallbackInfo("Panel Rank/Button Title",				"OnPushReturnTitle"),
		new ButtonCallbackInfo("Panel Rank/Button Retry",				"OnPushRetry"),
	};
	#endregion

	void Awake()
	{
		Transform parent = this.transform;

		for (int index=0; index<m_ButtonInfo.GetLength(0); index++)
		{
			AttachEventToButtonMessage(ref m_ButtonInfo[index]);
		}

		Transform target = parent.FindChild("Panel Rank");
		if (target != null)
		{
			m_PanelRank = target.gameObject;
			if (m_PanelRank != null)
			{
				Transform temp = m_PanelRank.transform.FindChild("Label Rank");
				if (temp != null)
				{
					m_RankLabel = temp.gameObject.GetComponent<UILabel>();
				}
			}
		}

		target = parent.FindChild("Panel Middle/Label Score");
		if (target != null)
		{
			m_ScoreLabel = target.gameObject.GetComponent<UILabel>();
		}

		target = parent.FindChild("Panel Middle/Label StageClear");
		if (target != null)
		{
			m_ScoreCaptionLabel = target.gameObject.GetComponent<UILabel>();

			// The caption shows the game-over text when GameController.IsGameOver is set and the
			// stage-clear text otherwise.
			if (GameController.IsGameOver == true)
			{
				m_ScoreCaptionLabel.text = App.UI.GetCommonMessage(Message.Common_msg.GAMEOVER);
			}
			else
			{
				m_ScoreCaptionLabel.text = App.UI.GetCommonMessage(Message.Common_msg.STAGECLEAR);
			}
		}

		// Returns null instead of throwing when the parent or the named child is missing. Absent
		// star sprites therefore stay null, which is why SetScoreAndRank checks each one.
		System.Func<Transform, string, UISprite> search_sprite_component = (parent_object, obj_name) =>
		{
			if (parent_object == null)
			{
				return null;
			}
			Transform temp = parent_object.FindChild(obj_name);
			if (temp == null)
			{
				return null;
			}
			return temp.gameObject.GetComponent<UISprite>();
		};
		
		target = parent.FindChild("Panel Star");
		if (target != null)
		{
			m_PanelStar = target.gameObject;
			
			// These arrays are declared below Awake, but field initializers run before Awake, so
			// they already exist here.
			m_BlankStarSprite[0] = search_sprite_component(target, "Left Sprite (icon_nostar)");
			m_BlankStarSprite[1] = search_sprite_component(target, "Center Sprite (icon_nostar)");
			m_BlankStarSprite[2] = search_sprite_component(target, "Right Sprite (icon_nostar)");
			m_StarSprite[0] = search_sprite_component(target, "Left Sprite (icon_star)");
			m_StarSprite[1] = search_sprite_component(target, "Center Sprite (icon_star)");
			m_StarSprite[2] = search_sprite_component(target, "Right Sprite (icon_star)");
		}

		//LINEが入ってないならボタンを非表示
		Transform lineButton = transform.FindChild("Panel Rank/Button Line");
		if(lineButton != null)
		{
			// The button is shown only when the package check reports that package as installed.
			var installed = Native.checkInstallPackage("jp.naver.line.android");
			NGUITools.SetActive(lineButton.gameObject, installed);
		}
	}

    private UISprite[] m_BlankStarSprite = new UISprite[MAX_STAR_NUM];
    private UISprite[] m_StarSprite = new UISprite[MAX_STAR_NUM];

	void OnPushSNS()
	{
		App.UI.SNSMenu.ResultMode = true;
		App.UI.SNSMenu.Open();
	}
	
    void OnPushNext()
    {		
		// Sends the next-stage messages in order: the start message, the fade-out message after
		// the 1 s fade-out, and the fade-in message after the 1 s fade-in. ButtonLock is released
		// as soon as the fade-in starts, not when it ends.
		OnButtonPush(() =>
        {
			App.GameControl.SendMessage("OnRequestNextStageFadeStart");
            App.UI.FadeOut(() =>
            {
				App.GameControl.SendMessage("OnCompleteNextStageFadeOut");
                App.UI.FadeIn(() =>
                {
					App.GameControl.SendMessage("OnCompleteNextStageFadeIn");
                }, 1f);
                ButtonLock = false;
            }, 1f);
        });
    }
    public override void Close()
    {
        base.Close();
        // Unlike the base menu, closing removes the panel object; Unity defers the destruction to
        // the end of the frame.
        Destroy(this.gameObject);
    }
    
    public void SetScoreAndRank(string score, int rank, bool isHighScore = false)
    {
		// Star mode hides the rank panel and shows the star panel.
		NGUITools.SetActive(this.m_PanelRank, false);
        NGUITools.SetActive(this.m_PanelStar, true);

		m_ScoreLabel.text = score;

		// 順位の数だけ星を点ける
		for (int i = 0; i < MAX_STAR_NUM; i++)
		{
			if (m_StarSprite[i] != null)
			{
				// Star i is lit when i < rank: rank 2 lights the left and centre stars, rank 0 or
				// less lights none, and rank 3 or more lights all three.
				NGUITools.SetActive(m_StarSprite[i].gameObject, i < rank);
			}
		}

		if (string.IsNullOrEmpty(SaveData.SystemSaveData.UserName) == false)
		{
			// This overload sends "OnRequestCreateRankingData", while the string overload sends
			// "OnRequestCreateRankingSendData". In both, sending is skipped when the stored point
			// equals the error value.
			App.GameControl.SendMessage("OnRequestCreateRankingData");

			if (SaveData.SystemSaveData.CurrentRankingPoint != RankingController.ERROR_SCORE)
			{
				// 送信
				App.Ranking.sendData();
			}
		}

		if (m_HighScoreSprite != null)
		{
			NGUITools.SetActive(m_HighScoreSprite.gameObject, isHighScore);
		}
    }

    /// <summary>
    /// Text-rank mode shows the rank panel with the given rank string instead of stars.
    /// </summary>
    public void SetScoreAndRank(string score, string rank, bool isHighScore = false)
    {
		NGUITools.SetActive(this.m_PanelRank, true);
		NGUITools.SetActive(this.m_PanelStar, false);
		
		m_ScoreLabel.text = score;
		m_RankLabel.text = rank;

		if (string.IsNullOrEmpty(SaveData.SystemSaveData.UserName) == false)
		{
			App.GameControl.SendMessage("OnRequestCreateRankingSendData");

			if (SaveData.SystemSaveData.CurrentRankingPoint != RankingController.ERROR_SCORE)
			{
				// 送信
				App.Ranking.sendData();
			}
		}

		if (m_HighScoreSprite != null)
		{
			NGUITools.SetActive(m_HighScoreSprite.gameObject, isHighScore);
		}
    }
	
	protected override void OnPushReturnTitle()
	{
		base.OnPushReturnTitle();
	}
	
	protected override void OnPushStageSelect()
	{
		base.OnPushStageSelect();
	}
	
	protected override void OnPushRetry()
	{
		base.OnPushRetry();

		// The state change runs right after base.OnPushRetry returns, not inside its fade
		// callbacks.
		App.State.Change(ApplicationManager.STATE.GAME);
	}
	
	private void OnPushRegisterUserNameOK(string func_name, System.Action action)
	{
		// Builds and sends ranking data the same way the score methods do, then runs action.
		App.GameControl.SendMessage("OnRequestCreateRankingSendData");

		if (SaveData.SystemSaveData.CurrentRankingPoint != RankingController.ERROR_SCORE)
		{
			//送信
			App.Ranking.sendData();
		}

		action();
	}

	/// <summary>
	/// Returns true only on the first call, and only while no user name is stored. RegisterFlag is
	/// set on that first call either way, so every later call returns false.
	/// </summary>
	private bool ShouldOpenRegisterRanking()
	{
		//初回登録時だけ
		if(SaveData.SystemSaveData.RegisterFlag == true)
		{
			return false;
		}

		SaveData.SystemSaveData.RegisterFlag = true;

		//名前が登録済みの場合
		if(string.IsNullOrEmpty(SaveData.SystemSaveData.UserName) == false)
		{
			return false;
		}

		// The lock is released only on the path that returns true.
		ButtonLock = false;

		return true;
	}
}

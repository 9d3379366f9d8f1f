/*
 * Runs the in-game flow as a singleton-style controller. Awake publishes the instance and makes
 * sure a sound manager exists. Start loads both save stores, registers one state class per STATE
 * value and enters WAIT. The base class's fade callbacks then drive the state changes: INIT after
 * the start fade, WAIT again on retry, title or lobby, and PAUSE through ApplyPause. The same
 * overrides also build the sharing texts, the ranking payload and the high-score label from the
 * localized game messages, the current Score and the rank name that GetClassList picks.
 */
using UnityEngine;
using System;
using Message;

public class GameController : GameControllerBase
{
	public static GameController instance;

	public enum STATE {
		WAIT,
		INIT,
		GAME,
		PAUSE,
		RESULT,
		NUM,
	}

	public enum RESULT {
		FAILED,
		GOOD,
		GREAT,
		PERFECT,
		NUM,
	}

	/// <summary>
	/// STATE.NUM acts as the "no previous state" value and is restored on the title and lobby
	/// fade-outs.
	/// </summary>
	public static STATE PrevState = STATE.NUM;

	public static bool IsPause; // ゲームポーズ状態

	public static bool IsGameOver; // ゲームオーバーフラグ
    public int Score;

    public GameObject m_GameRootObject;

    /// <summary>
    /// Maps each STATE to a state object bound to this controller. States can only be changed after
    /// Start has registered them.
    /// </summary>
    StateManager<STATE, GameController> m_StateManager	= new StateManager<STATE, GameController>();

    [SerializeField]
    private ClassList m_ClassList;

	// ------------------------------
	// getter / setter
	// ------------------------------

	public static GameController I {
		get{ return instance; }
	}

	public void ChangeState( STATE state )
	{
		m_StateManager.Change( state );
	}

	public STATE GetCurrentStateNo()
	{
		return m_StateManager.CurrentStateNo;
	}

	private void Awake()
	{
		GameControllerBase.BaseInstance = this;
		instance = this;

        // フレームレート設定
        Application.targetFrameRate = 30;

		// Loads the SoundManager prefab only when no instance is registered yet, so a manager
		// surviving from an earlier scene is reused.
		if( Singleton<SoundManager>.I == null )
		{
			UnityEngine.Object.Instantiate( Resources.Load( "Prefabs/Sound/SoundManager" ) );	
		}
	}

	private void Start()
	{
		// The saves are loaded before the first state change, so the WAIT state can already read
		// saved values.
		CustomSaveData.Load();
		SaveData.Load();

		m_StateManager.AddState (STATE.WAIT	, typeof (Game_State_Wait	), this);
		m_StateManager.AddState (STATE.INIT	, typeof (Game_State_Init	), this);
		m_StateManager.AddState (STATE.GAME	, typeof (Game_State_Game	), this);
		m_StateManager.AddState (STATE.PAUSE, typeof (Game_State_Pause	), this);
		m_StateManager.AddState (STATE.RESULT, typeof (Game_State_Result), this);

        // Entering WAIT is the first transition and needs all five AddState calls above to have
        // run.
        m_StateManager.Change( STATE.WAIT );
	}
	
    public void ClearGameState(bool retryFlag)
    {
        IsGameOver = false;
        ChangeState(GameController.STATE.WAIT);
    }

    public void StartGame()
    {
        m_GameRootObject.SetActive(true);
    }

    public RESULT GetResult(ref int score)
    {
        return RESULT.FAILED;
    }

    public void SetFaceBookData()
    {
        Facebook.LinkName = App.UI.GetGameMessage(Game_msg.GAME_TITLE);
        Facebook.LinkURL = App.UI.GetGameMessage(Game_msg.ANDROID_URL);
    }

    protected override void OnRequestCreateTwitterMessage()
    {
        m_TwitterMessage = CreateSNSMessage() + App.UI.GetGameMessage(Game_msg.ANDROID_URL) + App.UI.GetCommonMessage(Common_msg.LINE_FEED) + App.UI.GetGameMessage(Game_msg.SNS_HASH_TAG);
    }

	protected override void OnRequestCreateResultTwitterMessage()
	{
		// The result text is the result prefix, the unit, the score, a second text, the rank name,
		// a closing text, the store URL, a line feed and the hash tag. A null rank name from
		// GetClassList concatenates as an empty string.
		m_TwitterMessage = App.UI.GetGameMessage(Game_msg.RESULT_SNS_00_MSG) + App.UI.GetGameMessage(Game_msg.UNIT) + Score + App.UI.GetGameMessage(Game_msg.RESULT_SNS_01_MSG) + GetClassList(Score) + App.UI.GetGameMessage(Game_msg.RESULT_SNS_02_MSG)
			 + App.UI.GetGameMessage(Game_msg.ANDROID_URL) + App.UI.GetCommonMessage(Common_msg.LINE_FEED) + App.UI.GetGameMessage(Game_msg.SNS_HASH_TAG);
	}

    protected override void OnRequestCreateLineMessage()
    {
        m_LineMessage = CreateSNSMessage() + App.UI.GetGameMessage(Game_msg.ANDROID_URL);
    }

	protected override void OnRequestCreateResultLineMessage()
	{
		m_LineMessage = App.UI.GetGameMessage( Game_msg.RESULT_SNS_00_MSG ) + App.UI.GetGameMessage( Game_msg.UNIT ) + Score + App.UI.GetGameMessage( Game_msg.RESULT_SNS_01_MSG ) + GetClassList(Score) + App.UI.GetGameMessage( Game_msg.RESULT_SNS_02_MSG )
			 + App.UI.GetGameMessage( Game_msg.ANDROID_URL );
	}

    protected override void OnRequestCreateWhatsAppMessage()
    {
        m_WhatsAppMessage = CreateSNSMessage() + " " + App.UI.GetGameMessage(Game_msg.ANDROID_URL);
    }

    protected override void OnRequestCreateGooglePlusMessage()
    {
        m_GooglePlusMessage = CreateSNSMessage() + App.UI.GetGameMessage(Game_msg.UNIT) + Score + App.UI.GetGameMessage(Game_msg.RESULT_SNS_01_MSG) + GetClassList(Score) + App.UI.GetGameMessage(Game_msg.RESULT_SNS_02_MSG) + App.UI.GetGameMessage(Game_msg.ANDROID_URL);
    }

	protected override void OnRequestCreateResultGooglePlusMessage()
	{
		m_GooglePlusMessage = App.UI.GetGameMessage( Game_msg.RESULT_SNS_00_MSG ) + App.UI.GetGameMessage( Game_msg.UNIT ) + Score + App.UI.GetGameMessage( Game_msg.RESULT_SNS_01_MSG ) + GetClassList(Score) + App.UI.GetGameMessage( Game_msg.RESULT_SNS_02_MSG )
			 + App.UI.GetGameMessage( Game_msg.ANDROID_URL );
	}

    protected override void OnRequestCreateFacebookInfo()
    {
        Facebook.Description = CreateSNSMessage();
    }

	protected override void OnRequestCreateResultFacebookInfo()
	{
		Facebook.Description = App.UI.GetGameMessage( Game_msg.RESULT_SNS_00_MSG ) + App.UI.GetGameMessage( Game_msg.UNIT ) + Score + App.UI.GetGameMessage( Game_msg.RESULT_SNS_01_MSG ) + GetClassList(Score) + App.UI.GetGameMessage( Game_msg.RESULT_SNS_02_MSG );
	}

    private string CreateSNSMessage()
    {
        return App.UI.GetGameMessage(Game_msg.COMMON_SNS_MSG);
    }

    /// <summary>
    /// Moves the game to INIT once the start fade-out completes.
    /// </summary>
    protected override void OnCompleteGameStartFadeOut()
	{
		m_StateManager.Change ( STATE.INIT );
	}
	
	protected override void OnCompleteGameStartFadeIn()
	{
		
	}

    protected override void OnRequestRetryFadeStart()
    {
        base.OnRequestRetryFadeStart();

        Time.timeScale = 1f;
        App.Sound.StopAll();
    }

    /// <summary>
    /// Time scale and pause are reset before the state is cleared, so the restarted application
    /// GAME state begins unfrozen.
    /// </summary>
    protected override void OnCompleteRetryFadeOut()
    {
        Time.timeScale = 1f;
        SetPause(false);
        ClearGameState(true);
        App.State.Change(ApplicationManager.STATE.GAME);
    }

    protected override void OnRequestTitleFadeStart()
    {
        Time.timeScale = 1f;
        App.Sound.StopBGM(string.Empty, 1f, SoundManager.SOUND_KIND.BGM_00);
    }

    /// <summary>
    /// PrevState is reset to NUM here, so no previous state is carried back to the title.
    /// </summary>
    protected override void OnCompleteTitleFadeOut()
    {
        PrevState = STATE.NUM;
        SetPause(false);
        ClearGameState(false);
        ChangeState(STATE.WAIT);
    }

    protected override void OnRequestRobbyFadeStart()
    {
        Time.timeScale = 1f;
        App.Sound.StopBGM(string.Empty, 1f, SoundManager.SOUND_KIND.BGM_00);
    }

    protected override void OnCompleteRobbyFadeOut()
    {
        PrevState = STATE.NUM;
        SetPause(false);
        ClearGameState(false);
        ChangeState(STATE.WAIT);
    }

    protected override void OnRequestClosePauseMenu()
    {
        ChangeState(GameController.STATE.GAME);
    }

    /// <summary>
    /// The ranking payload is the saved total kill count. OnRequestDecordRankingRecieveData turns a
    /// received integer back into text by appending the unit, so 42 becomes "42" plus the unit
    /// message.
    /// </summary>
    protected override int OnRequestEncordRankingSendData()
    {
        return CustomSaveData.save_field.totalKill;
    }

    protected override string OnRequestDecordRankingRecieveData(int data)
    {
        return data.ToString() + App.UI.GetGameMessage(Game_msg.UNIT);
    }

    protected override void OnRequestCreateMyHighScore()
    {
        RankingHighScore = App.UI.GetGameMessage(Game_msg.UNIT) + CustomSaveData.save_field.totalKill;
    }

    public ClassList ClassList
    {
        get
        {
            return m_ClassList;
        }
    }

    /// <summary>
    /// Scans the rank thresholds from the last entry down and returns the first name whose Score is
    /// at or below score. This expects thresholds in ascending order: with 0, 100 and 500, a score
    /// of 250 gives the second name. It returns null for an empty array or when every threshold is
    /// above score.
    /// </summary>
    public string GetClassList(int score)
    {
        for (int i = m_ClassList.Param.Length - 1; i >= 0; --i)
        {
            if (this.ClassList.Param[i].Score <= score)
            {
                return this.ClassList.Param[i].ClassName;
            }
        }
        return null;
    }

    /// <summary>
    /// The flag is written only while an instance exists. Before Awake, a call leaves IsPause
    /// unchanged.
    /// </summary>
    static public void SetPause(bool pause)
    {
        if (instance != null)
        {
            IsPause = pause;
        }
    }

    static public bool CheckPause()
    {
        return IsPause;
    }

    /// <summary>
    /// Unity calls this when the app goes to the background or comes back. Leaving tries to open
    /// the pause menu; returning sends a page-view path built from the play count, such as "/G/7".
    /// </summary>
    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            ApplyPause();
        }
        else
        {
            Native.TrackPageView("/G/" + SaveData.SystemSaveData.PlayCount);
        }
    }

    void OnApplicationQuit()
    {
        Native.ProcessKillCommit();
    }

    /// <summary>
    /// Does nothing while a tutorial is shown. It also only acts in the GAME state at normal time
    /// scale, which keeps an already paused or frozen game from being paused twice.
    /// </summary>
    public void ApplyPause()
    {
        if (GameUI.I.IsTutorial())
        {
            return;
        }

        STATE curr = instance.GetCurrentStateNo();
        if (curr == STATE.GAME && Time.timeScale == 1f)
        {
            Singleton<SoundManager>.I.PlaySE("OK", -1f, 0f, false);
            I.ChangeState(STATE.PAUSE);
            // The time scale is set to zero after the state change to PAUSE. Resume paths such as
            // the retry, title and lobby fades set it back to 1.
            Time.timeScale = 0f;

            App.UI.PauseMenu.Open();

            IsPause = true;
        }
    }

    /// <summary>
    /// リセットステージ
    /// </summary>
    public void Reset()
    {
        // Only an object named Stage_01 at the scene root matches. When one is found it is
        // destroyed and Level_01 is loaded additively on top of the open scene; otherwise nothing
        // happens.
        GameObject stage = GameObject.Find("/Stage_01");
        if (stage != null)
        {
            UnityEngine.Object.Destroy(stage);
			Application.LoadLevelAdditive("Level_01");
        }
    }
}

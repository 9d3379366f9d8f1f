/*
 * Runs the app-level state machine and serves as the hub that the static App accessors read
 * through. Init sets the language query and registers all six states, and Start picks the UI root
 * for the current orientation and enters MENU. The game controller, sound manager and ranking
 * controller are found by scene path on first use and then cached.
 */
using UnityEngine;

public class ApplicationManager : Singleton<ApplicationManager>
{
	public static MessageData.LANGUAGE CurrentLanguage = MessageData.LANGUAGE.ENGLISH;
	/// <summary>
	/// Sent as the lang parameter of the fortune page URL; Init sets it to "ja_JP" for Japanese and
	/// to "en_US" for every other language.
	/// </summary>
	public static string CurrentLangQuery = "en_US";
	public enum STATE
	{
		FORTUNETELLING,
		MENU,
		ROBBY,
		RANKING,
		GAME,
		RESULT
	}
	
	private UIManager m_UIManager = null;
	private GameController m_GameController = null;
	private SoundManager m_SoundManager = null;
	private RankingController m_RankingController = null;
	private StateManager<STATE, ApplicationManager> m_StateManager = new StateManager<STATE, ApplicationManager>();
	
	protected override void Init()
	{
		if(Property.language == SystemLanguage.Japanese){
			CurrentLangQuery = "ja_JP";
		}else{
			CurrentLangQuery = "en_US";
		}
				
		// A state must be registered here before Change can switch to it.
		m_StateManager.AddState(STATE.FORTUNETELLING, typeof(AppStateFortuneTelling), this);
		m_StateManager.AddState(STATE.MENU, typeof(AppStateMenu), this);
		m_StateManager.AddState(STATE.ROBBY, typeof(AppStateRobby), this);
		m_StateManager.AddState(STATE.GAME, typeof(AppStateGame), this);
		m_StateManager.AddState(STATE.RESULT, typeof(AppStateResult), this);
		m_StateManager.AddState(STATE.RANKING, typeof(AppStateRanking), this);
	}	

	void Start()
	{

		// The leading space is part of the object name, producing "UI Root (2D) Portrait" or "UI
		// Root (2D) Landscape".
		string orientation = " Portrait";
		if(App.GameControl.LandscapeMode){
			orientation = " Landscape";
		}

		GameObject ui = GameObject.Find("UI Root (2D)" + orientation);
		if(ui != null)
		{
			// If no matching root is found, UI stays null, and App.UI returns null as well.
			m_UIManager = ui.GetComponent<UIManager>();		
		}

		App.GameControl.SetFaceBookData();

		// タイトルメニューから始める
		m_StateManager.Change(STATE.MENU);
	}

	public StateManager<STATE, ApplicationManager> State
	{
		get{return m_StateManager;}
	}
	
	public UIManager UI
	{
		get{return m_UIManager;}
	}
	
	public GameController GameControl
	{
		get
		{
			// A failed lookup is not cached, so the search runs again on each access until the
			// object exists.
			if(m_GameController == null)
			{
				GameObject go = GameObject.Find("Game/GameController");
				
				if(go != null)
				{
					m_GameController = go.GetComponent<GameController>();
				}
			}
			
			return m_GameController;
		}
	}
	
	public SoundManager Sound
	{
		get
		{
			if(m_SoundManager == null)
			{
				GameObject go = GameObject.Find("Common/SoundManager");
				
				if(go != null)
				{
					m_SoundManager = go.GetComponent<SoundManager>();
				}
			}
			
			return m_SoundManager;
		}
	}
	
	public RankingController Ranking
	{
		get
		{
			if(m_RankingController == null)
			{
				GameObject go = GameObject.Find("Common/RankingController");
				
				if(go != null)
				{
					m_RankingController = go.GetComponent<RankingController>();
				}
			}
			
			return m_RankingController;
		}
	}
	
	void OnApplicationQuit () {
		Native.ProcessKillCommit ();
	}
}

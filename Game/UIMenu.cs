/*
 * Runs the title menu: a carousel of panels moved by swiping, buttons that lead to play, ranking,
 * how-to, recommendations and achievements, and a header ad web view. Awake lays the panels out
 * around the origin and hooks the drag panel's release. Each Update turns the drag position or a
 * release into a target world index, moves one panel ahead in the direction of travel so the strip
 * never runs out, and eases the panel group toward that index once the pointer is up. m_OneLock
 * makes a single Update return early after overlays close, and Open and Close create and destroy
 * the web view.
 */
using UnityEngine;
using System.Collections;

public class UIMenu : UIController
{
	/// <summary>
	/// Width of one panel in local units; panel positions, the group position and the world index
	/// are all measured in it.
	/// </summary>
	[SerializeField] private float m_PanelWidth = 1280;
	/// <summary>
	/// Replaced in Awake by the number of serialized panels.
	/// </summary>
	private int m_MaxPanel = 4;
	/// <summary>
	/// With 4 panels m_PanelOffset is 1 and m_PanelOffsetWidth is 1 × 1280 = 1280.
	/// </summary>
	private float m_PanelOffsetWidth;
	private int m_PanelOffset;
	/// <summary>
	/// World indices are unbounded and grow or shrink by one per step; they are reduced modulo the
	/// panel count only when choosing a panel.
	/// </summary>
	private int m_NextWorldIndex;
	private int m_PrevWorldIndex;
	/// <summary>
	/// Swipe thresholds as fractions of m_PanelWidth, read only by OnRelease.
	/// </summary>
	private float SWIPE_POS_MIN = 0.01f;
	private float SWIPE_POS_MAX = 0.5f;

	[SerializeField] private DraggablePanel m_DraggablePanel = null;
	[SerializeField] private GameObject m_PanelGroup = null;
	[SerializeField] private Transform[] m_Panels;

	[SerializeField] private UISprite m_TitleSprite = null;

	private WebViewObject m_WebView = null;

	/// <summary>
	/// When true, the next Update only clears it and returns.
	/// </summary>
	private bool m_OneLock = false;

	private void	Awake()
	{
		m_MaxPanel = m_Panels.Length;
		// Integer division runs before FloorToInt, so 4 panels give 1 and 5 panels also give 1.
		m_PanelOffset = Mathf.FloorToInt(m_MaxPanel / 2) - 1;
		m_PanelOffsetWidth = m_PanelWidth * m_PanelOffset;

		// ドラッグイベント設定
		m_DraggablePanel.OnRelease = OnRelease;
		// Must come after the offset is computed, because SetInitialPosition reads m_PanelOffset.
		SetInitialPosition();

		// 日本語以外ではタイトル画像を英語版に変更
		if (Property.language != SystemLanguage.Japanese)
		{
			m_TitleSprite.spriteName = "title_en";

			// The size is read back from the atlas so the sprite takes the new image's own
			// dimensions.
			var sprite = m_TitleSprite.atlas.GetSprite(m_TitleSprite.spriteName);
			m_TitleSprite.SetDimensions(sprite.width, sprite.height);
		}
	}

	void	SetInitialPosition()
	{
		for (int i = 0; i < m_MaxPanel; ++i)
		{
			// Shifts each panel relative to its placed position by (i - m_PanelOffset) widths;
			// with 4 panels of 1280 this gives -1280, 0, 1280 and 2560, putting panel
			// m_PanelOffset at the origin.
			m_Panels[i].localPosition += Vector3.right * m_PanelWidth * (i - m_PanelOffset);
		}
	}

	void OnRelease( float moveDiff )
	{
		// A short flick, between 1% and 50% of a panel width (12.8 to 640 for width 1280), steps
		// exactly one panel from the last settled index; a positive move goes back one, a negative
		// move forward one. Other drags keep the index Update derived from the drag position.
		if (Mathf.Abs(moveDiff) < m_PanelWidth * SWIPE_POS_MAX && Mathf.Abs(moveDiff) > m_PanelWidth * SWIPE_POS_MIN)
		{
			if( moveDiff > 0 )
			{
				m_NextWorldIndex = m_PrevWorldIndex - 1;
			}
			else
			{
				m_NextWorldIndex = m_PrevWorldIndex + 1;
			}
		}
	}

	// Update is called once per frame
	void	Update ()
	{
		// Set after an overlay closes or by StartDragBlock, so no input, Escape included, is read
		// in that frame.
		if (m_OneLock)
		{
			m_OneLock = false;
			return;
		}

		// The menu ignores all input while the recommendation panel is active.
		if (App.UI.RecommendApp.gameObject.activeInHierarchy)
		{
			return;
		}

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Native.applicationQuit();
		}

		if( Input.GetMouseButton( 0 ) )
		{
			// While the pointer is held, the target is the panel nearest to -x / width; for
			// example, x = -1900 gives 1.48, which rounds to 1.
			m_NextWorldIndex = Mathf.RoundToInt( m_PanelGroup.transform.localPosition.x / m_PanelWidth * -1 );
		}
		
		// Runs before m_PrevWorldIndex is updated, so it sees this frame's change from dragging, a
		// release or a button. The reset after it means each index change moves a panel once.
		ForestallPanelUI();
		m_PrevWorldIndex = m_NextWorldIndex;
		if ( !Input.GetMouseButton( 0 ) )
		{
			// Easing runs only with the pointer up, so it never pulls against a drag.
			AdjustPanelUI();
		}
	}
	
	/// <summary>
	/// On each index change, the panel m_PanelOffset slots beyond the newly current panel is moved
	/// to one offset-width past it, in the direction of travel. For example, with 4 panels, going
	/// from world 0 to 1 gives index 2, and panel 3 is placed 1280 right of panel 2. Going from 0
	/// to -1 wraps worldIndex to 3, so index is 0, and panel 3 is placed 1280 left of panel 0.
	/// </summary>
	void	ForestallPanelUI()
	{
		if( m_PrevWorldIndex != m_NextWorldIndex )
		{
			bool isRight = false;
			if( m_PrevWorldIndex < m_NextWorldIndex )
			{
				isRight = true;
			}
			else
			{
				isRight = false;
			}
			
			//最大のパネル数で余剰があっても大丈夫なように。
			int worldIndex = m_NextWorldIndex % m_MaxPanel;
			
			// The header web view shows only when the world index is a multiple of the panel
			// count. C#'s % keeps the sign, so -4 also gives 0 here, before the negative
			// correction.
			if(m_WebView!=null)
			{
				m_WebView.SetVisibility(worldIndex==0);
			}
			//マイナス対策
			if( worldIndex < 0 )
			{
				worldIndex += m_MaxPanel;
			}
			
			//現在の内部インデックスを算出
			int index = ( worldIndex + m_PanelOffset ) % m_MaxPanel;
			
			// index is the slot shown for this world index, because panel m_PanelOffset was laid
			// out at the origin.
			if( isRight == true )
			{
				//右側に移動中の場合は左側に先回りさせておく
				int setIndex = ( index + m_PanelOffset ) % m_MaxPanel;
				m_Panels[ setIndex ].localPosition = m_Panels[ index ].localPosition + Vector3.right * m_PanelOffsetWidth;
			}
			else
			{
				//左側に移動中の場合は右側に先回りさせておく
				int setIndex = ( index - m_PanelOffset ) % m_MaxPanel;
				
				//マイナス対策
				if( setIndex < 0 )
				{
					setIndex += m_MaxPanel;
				}
				
				m_Panels[ setIndex ].localPosition = m_Panels[ index ].localPosition + Vector3.left * m_PanelOffsetWidth;
			}
		}
	}
	
	
	void	AdjustPanelUI()
	{
		//移動予定ワールドインデックスから整頓し、ドラッグしていない場合は移動させる。
		Transform t = m_PanelGroup.transform;
		// Each frame the group covers Time.deltaTime × 10 of the remaining distance, about a sixth
		// at 60 fps, easing toward -index × width. Lerp clamps its factor at 1, so a frame longer
		// than 0.1 s snaps it there.
		t.localPosition = Vector3.Lerp( t.localPosition, new Vector3( m_NextWorldIndex * -1 * m_PanelWidth, 0, 0 ), Time.deltaTime * 10 );
	}

	/// <summary>
	/// Steps one panel past the last settled index; ButtonLock is cleared right after the push
	/// call, not inside the callback.
	/// </summary>
	public void OnPushMoveRightPanel()
	{
		OnButtonPush( delegate()
		{
			m_NextWorldIndex = m_PrevWorldIndex + 1;
		} );

		ButtonLock = false;
	}

	void	OnPushMoveLeftPanel()
	{
		OnButtonPush( delegate()
		{
			m_NextWorldIndex = m_PrevWorldIndex - 1;
		} );

		ButtonLock = false;
	}

	public override void Open()
	{
		// Drops any pending one-frame skip left from an earlier visit.
		m_OneLock = false;
		base.Open();
		CreateHeaderWebView();
		Native.enableAds( false );
		// Counts every opening in the saved data and writes it immediately.
		CustomSaveData.save_field.totalViewCountTitle++;
		CustomSaveData.Save();

		StartCoroutine( adjustCollider() );
	}

	/// <summary>
	/// Keeps the drag collider off from Open until the end of that frame, so input in that frame
	/// does not reach the drag panel.
	/// </summary>
	System.Collections.IEnumerator adjustCollider()
	{
		m_DraggablePanel.collider.enabled = false;
		yield return new WaitForEndOfFrame();
		m_DraggablePanel.collider.enabled = true;
	}

	/// <summary>
	/// Creates the header ad web view only when the network is connected and the market is not the
	/// excluded one. The URL carries language, app, orientation and market as query parameters.
	/// </summary>
	public void CreateHeaderWebView()
	{

		// t-stor以外ではwebviewで広告取る
		if (GameControllerBase.GetMarketKind () == GameControllerBase.MARKET.T_STORE) {
			return;
		}

		if(Native.IsConnectedNetwork())
		{
			string window = "portrait";
			if (App.GameControl.LandscapeMode)
			{
				window = "landscape";
			}
			
			m_WebView = App.CreateWebView(Property.ApiUrl + "ads/create?lang=" + ApplicationManager.CurrentLangQuery + "&app=" + Property.BundleIdentifier + "&window=" + window + "&market=" + GameControllerBase.MarketName(), OnEvent, true);
			if (m_WebView != null)
			{
				float viewHeight = 0.1f;
				if (App.GameControl.LandscapeMode)
				{
					viewHeight = 0.25f;
				}
				
				// The strip height is 10% of the screen in portrait and 25% in landscape, for
				// example 192 on a 1920-high portrait screen. The remaining height goes into one
				// margin, and AddisUp picks which edge.
				int rectHeight = (int)(Screen.height * viewHeight);
				if (App.GameControl.AddisUp)
				{
					m_WebView.SetMargins(0, Screen.height - rectHeight,  0, 0);
				}
				else
				{
					m_WebView.SetMargins(0, 0,  0, Screen.height - rectHeight);
				}
			}
		}
	}

	/// <summary>
	/// Called before the recommendation panel opens and on Close; CreateHeaderWebView makes a new
	/// view later.
	/// </summary>
	public void DestroyWebView()
	{
		if (m_WebView != null)
		{
			Destroy(m_WebView.gameObject);
		}
	}


	public void OnEvent( string message )
	{
		// httpを含む文字列のみURLとして開く
		if (message.Contains("http"))
		{
			Application.OpenURL(message);
		}
	}


	public override void Close()
	{
		DestroyWebView();
		base.Close();
	}

	/// <summary>
	/// The lobby state change happens in the fade's completion callback; ButtonLock is cleared as
	/// soon as the fade is started.
	/// </summary>
	public void	OnPushGameStart()
	{
		OnButtonPush(delegate()
			{
				App.UI.FadeOut(delegate()
				{
					App.State.Change(ApplicationManager.STATE.ROBBY);
				}, 1);
				ButtonLock = false;
			});
	}

	/// <summary>
	/// The how-to overlay gets this object as its close target; OnPushCloseHowTo undoes the fade
	/// and closes it.
	/// </summary>
	void	OnPushHowTo()
	{
		OnButtonPush(delegate()
			{
				App.UI.DispFade(0.7f);
				App.UI.HowTo.Open();
				App.UI.HowTo.SetCloseButtonCallbackTarget(gameObject);
			});
	}

	void	OnPushRanking()
	{
		OnButtonPush(delegate()
			{
				App.UI.FadeOut(delegate ()
				{
					App.State.Change(ApplicationManager.STATE.RANKING);
				}, 1.0f);
  			});
	}

	/// <summary>
	/// Opens the SNS menu with ResultMode off, without going through OnButtonPush.
	/// </summary>
	void	OnPushSNS()
	{
		App.UI.SNSMenu.ResultMode = false;
		App.UI.SNSMenu.Open();
	}

	void	OnPushCloseHowTo()
	{
		App.UI.DispFade(0f);
		App.UI.HowTo.Close();
    	ButtonLock = false;
		// The next Update returns early, so no menu input is read in the frame after closing.
		m_OneLock = true;
	}

	/// <summary>
	/// When offline, only a message is shown. Otherwise scrolling is locked and, depending on the
	/// market, either an external page opens or the header web view is replaced by the
	/// recommendation panel, whose close button calls OnPushRecommendPanelOK.
	/// </summary>
	void	OnPushRecommend()
	{
		if (!Native.IsConnectedNetwork())
		{
			Native.ShowMessage(
				App.UI.GetCommonMessage(Message.Common_msg.RANKING_NETWORK_ERROR_TITLE),
				App.UI.GetCommonMessage(Message.Common_msg.RANKING_NETWORK_ERROR_MESSAGE),
				App.UI.GetCommonMessage(Message.Common_msg.RANKING_USER_NAME_ERROR_BUTTONCAPTION)
			);
			return;
		}

		OnButtonPush(delegate()
			{
				m_DraggablePanel.ScroolLock = true;
				if (GameControllerBase.GetMarketKind () == GameControllerBase.MARKET.AU_ONE) {
					Application.OpenURL("http://ac.ebis.ne.jp/tr_set.php?argument=EBIS_ARGUMENT&ai=EBIS_AD_ID");

				} else if (GameControllerBase.GetMarketKind () == GameControllerBase.MARKET.T_STORE) {
					Application.OpenURL("http://m.lorledex.com/");

				} else {

					DestroyWebView();
					App.UI.RecommendApp.Open();
					App.UI.RecommendApp.SetCloseButtonEvent(gameObject, "OnPushRecommendPanelOK");
				}
			});
	}

	/// <summary>
	/// Locks scrolling and also skips the next Update; that skip is used up by the next frame
	/// either way.
	/// </summary>
	public void StartDragBlock()
	{
		m_DraggablePanel.ScroolLock = true;
		m_OneLock = true;
	}

	public void StopDragBlock()
	{
		m_DraggablePanel.ScroolLock = false;
		m_OneLock = false;
	}

	/// <summary>
	/// Undoes OnPushRecommend: it closes the panel, rebuilds the header web view, releases the lock
	/// and skips one Update.
	/// </summary>
	void OnPushRecommendPanelOK()
	{
		App.UI.RecommendApp.Close();
		CreateHeaderWebView();
		ButtonLock = false;
		m_OneLock = true;
		
		m_DraggablePanel.ScroolLock = false;
	}
	
	void	OnPushAchievement()
	{
		// Does nothing unless Property.release is set.
		if( !Property.release ) return;
		
		if ( !Native.IsConnectedNetwork() )
		{
			Native.ShowMessage(
				App.UI.GetCommonMessage( Message.Common_msg.RANKING_NETWORK_ERROR_TITLE ),
				App.UI.GetCommonMessage( Message.Common_msg.RANKING_NETWORK_ERROR_MESSAGE ),
				App.UI.GetCommonMessage( Message.Common_msg.RANKING_USER_NAME_ERROR_BUTTONCAPTION )
			);
			return;
		}
		
		// 一度もログインしていない場合ログインするか確認する
		if ( PlayerPrefs.GetInt( Property.SaveVersion() + "GP_LOGINED", 0 ) == 0 )
		{
			// A zero flag under the versioned key means no recorded sign-in, so a notice is shown
			// and achievements are requested after two seconds instead of at once.
			Native.ShowMessage(
				App.UI.GetCommonMessage( Message.Common_msg.ACHIEVEMENT_TITLE ),
				App.UI.GetCommonMessage( Message.Common_msg.ACHIEVEMENT_MESSAGE ),
				App.UI.GetCommonMessage( Message.Common_msg.ACHIEVEMENT_BUTTONCAPTION ) );
			StartCoroutine( ShowAchievements( 2.0f ) );
		}
		else
		{
			StartCoroutine( ShowAchievements() );
		}
	}

    /// <summary>
    /// Waits iDelay seconds, then opens the achievements view only if a service instance exists.
    /// </summary>
    public IEnumerator ShowAchievements( float iDelay = 0.0f )
    {
        yield return new WaitForSeconds(iDelay);
        if (GooglePlayGameService.GetInstance() != null)
		 {
			 GooglePlayGameService.GetInstance().ShowAchievements();
		 }
    }
}

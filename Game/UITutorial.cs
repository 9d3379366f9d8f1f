/*
 * Shows a tutorial one panel per Open call. Each Open pauses the game with Time.timeScale 0,
 * activates the panel at m_CurrentCount, shows its number and slides the window from
 * m_FromPosition to m_ToPosition. The close button restores time and advances the counter. After
 * the third panel closes, CustomSaveData is saved, and later Opens close straight away.
 */
#region using 
using UnityEngine;
#endregion using

/*
 *  チュートリアルクラス
 */
public class UITutorial : UIController
{
    private const float      ANIMATION_TIME = 0.25f;     // アニメーション時間
    private const int		MAX_PANEL_NUM  = 3;			// チュートリアル枚数

	[SerializeField] private Vector3    m_FromPosition;       // 初めの場所
    [SerializeField] private Vector3    m_ToPosition;         // 終わりの場所
    [SerializeField] private UISprite[]    m_Panels;             // アナウンスの画像群
    [SerializeField] private UILabel    m_PanelNumber;        // 何枚目のパネルか
    [SerializeField] private UIButtonMessage m_CloseButtonMessage; // 閉じるボタンの通知先

    /// <summary>
    /// Counts panels already closed. It is reset only in Awake, so progress lasts for this
    /// instance's lifetime.
    /// </summary>
    private int m_CurrentCount;               // 今表示しているパネルの数

    void Awake()
    {
        m_CurrentCount = 0;
    }

    void Start ()
	{
		
	}

    void Update ()
    {
    }

    override public void Open()
    {
        base.Open();


		// Once all panels are done, Open closes again without pausing time.
		if (m_CurrentCount >= MAX_PANEL_NUM)
		{
			this.Close();
			return;
		}

        Time.timeScale = 0.0f;
        // m_Panels must hold at least MAX_PANEL_NUM entries.
        for (int i = 0; i < MAX_PANEL_NUM; i++)
        {
            m_Panels[i].gameObject.SetActive(false);
        }

        m_Panels[m_CurrentCount].gameObject.SetActive(true);

        // Displays a 1-based number, so the first panel reads "1".
        m_PanelNumber.text        = (m_CurrentCount + 1).ToString();
        this.transform.localPosition = this.m_FromPosition;
        TweenPosition.Begin(this.gameObject, ANIMATION_TIME, this.m_ToPosition);
    }

    /**
     * 閉じるボタンで呼び出し元のOnPushCloseHowToも呼ばれるようにする.
     */
    public void SetCloseButtonCallbackTarget(GameObject target)
    {
        m_CloseButtonMessage.target = target;
        // The close button then also sends OnPushCloseHowTo to the given object.
        m_CloseButtonMessage.functionName = "OnPushCloseHowTo";
    }

    /**
     * Close.
     */
    public void OnPushClose()
    {
        // Time is resumed on every close, not only after the last panel.
        Time.timeScale = 1.0f;

        this.m_CurrentCount++;

        // The == test saves only on the close that reaches three; later closes increment past
        // three without saving again.
        if(this.m_CurrentCount == MAX_PANEL_NUM)
        {
            CustomSaveData.Save();
        }
        
        this.Close();
    }
}

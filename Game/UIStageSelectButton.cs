/*
 * Sets up one stage button in a scrolling list. It links the button to the DraggablePanel two
 * levels up, routes its click to OnPushGameStart on App.UI.Robby, and shows a new badge, a rank
 * sprite and a level meter from the clear rank and level passed in.
 */
#region using 
using UnityEngine;
using System.Collections.Generic;
#endregion using

public class UIStageSelectButton : MonoBehaviour
{
    private static readonly string[] LANK_LABELS = { "label_e", "label_d", "label_c", "label_b", "label_a" };

    [SerializeField] private DraggablePanelContents m_DraggablePanelContents;
    [SerializeField] private GameObject m_NewIcon;
    [SerializeField] private Color LevelMeterColor;
    [SerializeField] private UISprite[] m_LevelMeters;
    [SerializeField] private UISprite m_LankIcon;

	public void SetStatus(int clearRank, int Level)
	{
		// The button's grandparent must carry a DraggablePanel, or this assigns null.
		this.m_DraggablePanelContents.m_DraggablePanel = this.transform.parent.parent.GetComponent<DraggablePanel>();

        var button = GetComponent<UIButton>();
        var eventDelegate = new EventDelegate(App.UI.Robby, "OnPushGameStart");
        // Replaces any onClick list already present, so the button calls only the start handler.
        button.onClick = new List<EventDelegate>() { eventDelegate };

		this.m_NewIcon.SetActive(clearRank == 0);

		// Rank 0 or below hides the rank icon. Ranks 1 to 5 index LANK_LABELS from label_e up, so
		// rank 3 selects label_c.
		if (clearRank < 1)
		{
			this.m_LankIcon.gameObject.SetActive(false);
		}
		else
		{
			this.m_LankIcon.spriteName = LANK_LABELS[clearRank - 1];
		}

        // Colors meters 0 through Level inclusive, so Level 2 colors three meters. Meters past
        // that keep their prefab color.
        for (int i = 0; i < m_LevelMeters.Length; i++)
        {
            m_LevelMeters[i].color = LevelMeterColor;
            if (i == Level)
            {
                break;
            }
        }
	}
}

/*
 * Lets panel contents reach the DraggablePanel that moves them through one public reference set
 * from outside.
 */
using UnityEngine;

/// <summary>
/// DraggablePanelの中身に付け、どのパネルで動くかを持つ.
/// </summary>
public class DraggablePanelContents : MonoBehaviour
{
	public DraggablePanel m_DraggablePanel;
}

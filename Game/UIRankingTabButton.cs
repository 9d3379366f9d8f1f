/*
 * Tab button that shows its label plus either its on or its off graphic.
 */
using UnityEngine;

public class UIRankingTabButton : MonoBehaviour
{
	[SerializeField] GameObject	m_Label = null;
	[SerializeField] GameObject	m_OnButton = null;
	[SerializeField] GameObject	m_OffButton = null;

	/// <summary>
	/// Afterwards exactly one of the on and off objects is active, and the label is always on.
	/// </summary>
	public void SetActiveButton( bool active )
	{
		NGUITools.SetActive( m_Label, true );
		NGUITools.SetActive( m_OnButton, active );
		NGUITools.SetActive( m_OffButton, !active );
	}
}

/*
 * Moves m_Contents sideways with the pointer while the button stays held after a press that began
 * with the collider enabled. When the button comes up, it hands OnRelease the total horizontal
 * distance.
 */
using System;
using UnityEngine;

/// <summary>
/// ポインタの横ドラッグで中身を動かすパネル. 離したときに動いた距離をOnReleaseに渡す.
/// ドラッグはコライダーが有効なときに始まる.
/// </summary>
public class DraggablePanel : MonoBehaviour
{
	[SerializeField] private Transform m_Contents = null;	// ドラッグで動かす中身

	public Action<float> OnRelease;
	public bool ScroolLock = false;		// trueの間は動かさない

	private bool m_IsDragging = false;
	private float m_PrevX;
	private float m_MoveDiff;

	void Update()
	{
		if(Input.GetMouseButtonDown(0) && collider.enabled)
		{
			m_IsDragging = true;
			m_PrevX = Input.mousePosition.x;
			m_MoveDiff = 0f;
		}

		if(!m_IsDragging)
		{
			return;
		}

		float x = Input.mousePosition.x;
		if(!ScroolLock)
		{
			m_Contents.localPosition += Vector3.right * (x - m_PrevX);
			m_MoveDiff += x - m_PrevX;
		}
		// This runs even under ScroolLock, so lifting the lock mid-drag does not apply the
		// movement made while it was locked.
		m_PrevX = x;

		// The release check comes after the move, so the last frame's motion is counted. A drag
		// from x 400 to x 100 gives OnRelease -300.
		if(!Input.GetMouseButton(0))
		{
			m_IsDragging = false;
			if(OnRelease != null)
			{
				OnRelease(m_MoveDiff);
			}
		}
	}
}

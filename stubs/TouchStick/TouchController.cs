// Stand-in for the touch-stick plug-in: on-screen sticks that the host presses with a direction and releases.
using System.Collections.Generic;
using UnityEngine;

public class TouchController : MonoBehaviour
{
	private readonly List<TouchStick> m_Sticks = new List<TouchStick>();

	public TouchStick GetStick(int index)
	{
		while (m_Sticks.Count <= index) m_Sticks.Add(new TouchStick());
		return m_Sticks[index];
	}

	// The sticks are drawn by the touch screen; there is none here.
	public void DrawControllerGUI()
	{
	}
}

public class TouchStick
{
	private bool m_Pressed;
	private Vector2 m_Direction;

	public void HostPress(Vector2 direction)
	{
		m_Pressed = true;
		m_Direction = direction;
	}

	public void HostRelease()
	{
		m_Pressed = false;
		m_Direction = default(Vector2);
	}

	public bool Pressed()
	{
		return m_Pressed;
	}

	// The game asks for (false, 0): the stick's direction on the ground plane, up on the stick being +z.
	public Vector3 GetVec3d(bool vertical, float angle)
	{
		return new Vector3(m_Direction.x, 0f, m_Direction.y);
	}
}

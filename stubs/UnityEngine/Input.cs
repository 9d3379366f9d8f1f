// Stand-in for the Unity engine: Input, a mouse/one-finger touch/key state that the host sets between frames.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unity's TouchPhase also has Canceled, which this stub never reports.
	/// </summary>
	public enum TouchPhase { Began, Moved, Stationary, Ended }
	public enum KeyCode { Escape = 27 }

	public struct Touch
	{
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input
	{
		// What the host set, what happened since the last frame, and the state the current frame reads.
		static Vector3 s_MouseHost;
		static bool s_MouseHeld, s_MousePressed, s_MouseReleased;
		static Vector3 s_Mouse;
		static bool s_MouseFrameHeld, s_MouseFrameDown, s_MouseFrameUp;
		static bool s_TouchHost, s_TouchDown, s_TouchUp;
		static Vector2 s_TouchPosition, s_TouchLastPosition;
		static Touch s_Touch;
		static int s_TouchCount;
		static readonly HashSet<KeyCode> s_KeysHeld = new HashSet<KeyCode>(), s_KeysPressed = new HashSet<KeyCode>(), s_KeysReleased = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_FrameKeysDown = new HashSet<KeyCode>(), s_FrameKeysUp = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return s_Mouse; } }
		/// <summary>
		/// Only button 0 is tracked, so buttons 1 and 2 always read false here, unlike Unity.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_MouseFrameHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseFrameDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_MouseFrameUp; }
		public static bool GetKeyDown(KeyCode key) { return s_FrameKeysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_FrameKeysUp.Contains(key); }
		public static int touchCount { get { return s_TouchCount; } }
		/// <summary>
		/// The index is ignored and the single touch is returned even when touchCount is 0; Unity
		/// throws for an index outside the current touches.
		/// </summary>
		public static Touch GetTouch(int index) { return s_Touch; }

		public static void HostMouse(Vector3 position, bool down)
		{
			s_MouseHost = position;
			if (down && !s_MouseHeld) s_MousePressed = true;
			if (!down && s_MouseHeld) s_MouseReleased = true;
			s_MouseHeld = down;
		}

		// One finger; the engine also reports it as the mouse, as on a phone.
		public static void HostTouch(Vector2 position, bool down)
		{
			s_TouchPosition = position;
			if (down && !s_TouchHost) s_TouchDown = true;
			if (!down && s_TouchHost) s_TouchUp = true;
			s_TouchHost = down;
			HostMouse(new Vector3(position.x, position.y, 0), down);
		}

		public static void HostKey(KeyCode key, bool down)
		{
			if (down && s_KeysHeld.Add(key)) s_KeysPressed.Add(key);
			if (!down && s_KeysHeld.Remove(key)) s_KeysReleased.Add(key);
		}

		// A press and release between two frames: the press is seen in this frame, the release in the next.
		internal static void BeginFrame()
		{
			s_Mouse = s_MouseHost;
			s_MouseFrameDown = s_MousePressed;
			s_MouseFrameUp = s_MouseReleased && !s_MousePressed;
			s_MouseFrameHeld = s_MouseHeld || s_MousePressed;
			s_MouseReleased = s_MouseReleased && s_MousePressed;
			s_MousePressed = false;

			bool began = s_TouchDown, ended = s_TouchUp && !s_TouchDown;
			s_TouchCount = s_TouchHost || began || ended ? 1 : 0;
			TouchPhase phase = began ? TouchPhase.Began : ended || !s_TouchHost ? TouchPhase.Ended
				: s_TouchPosition.x == s_TouchLastPosition.x && s_TouchPosition.y == s_TouchLastPosition.y ? TouchPhase.Stationary : TouchPhase.Moved;
			s_Touch = new Touch { position = s_TouchPosition, phase = phase };
			s_TouchLastPosition = s_TouchPosition;
			s_TouchUp = s_TouchUp && began;
			s_TouchDown = false;

			s_FrameKeysDown.Clear(); s_FrameKeysDown.UnionWith(s_KeysPressed);
			s_FrameKeysUp.Clear(); s_FrameKeysUp.UnionWith(s_KeysReleased); s_FrameKeysUp.ExceptWith(s_KeysPressed);
			s_KeysReleased.IntersectWith(s_KeysPressed);
			s_KeysPressed.Clear();
		}

		internal static void Reset()
		{
			s_MouseHost = s_Mouse = new Vector3(0, 0, 0);
			s_MouseHeld = s_MousePressed = s_MouseReleased = s_MouseFrameHeld = s_MouseFrameDown = s_MouseFrameUp = false;
			s_TouchHost = s_TouchDown = s_TouchUp = false;
			s_TouchCount = 0;
			s_KeysHeld.Clear(); s_KeysPressed.Clear(); s_KeysReleased.Clear(); s_FrameKeysDown.Clear(); s_FrameKeysUp.Clear();
		}
	}
}

// Stand-in for the Unity engine: immediate-mode GUI recorded for the host (GUI, GUILayout), and Gizmos (no-ops).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		// What OnGUI drew in the last frame: "Label: ...", "Button: ...", "Texture: ...".
		public static List<string> Drawn = new List<string>();
		static readonly List<string> s_Pressed = new List<string>();

		// The next Button with this caption returns true, once.
		public static void HostPress(string caption) { s_Pressed.Add(caption); }

		public static void Label(Rect position, string text) { Drawn.Add("Label: " + text); }
		public static void DrawTexture(Rect position, Texture image) { Drawn.Add("Texture: " + (image == null ? "none" : image.name)); }
		public static bool Button(Rect position, string text) { return Press(text); }

		internal static bool Press(string text)
		{
			Drawn.Add("Button: " + text);
			return s_Pressed.Remove(text);
		}

		internal static void Reset() { Drawn.Clear(); s_Pressed.Clear(); }
	}

	public static class GUILayout
	{
		public static void Label(string text) { GUI.Drawn.Add("Label: " + text); }
		public static bool Button(string text) { return GUI.Press(text); }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}

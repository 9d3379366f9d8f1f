// Stand-in for the Unity engine: Time, Application, Screen and Debug (printed through EngineLoop.Print).
namespace UnityEngine
{
	public static class Time
	{
		internal const float c_FixedDeltaTime = 0.02f;
		static double s_Time, s_FixedTime, s_RealTime;
		internal static bool s_InFixed;

		public static float timeScale = 1f;
		/// <summary>
		/// Each frame's deltaTime is a fixed timeScale / FramesPerSecond, not a measured frame time
		/// as in Unity.
		/// </summary>
		public static float deltaTime { get { return s_InFixed ? c_FixedDeltaTime : timeScale / EngineLoop.FramesPerSecond; } }
		public static float time { get { return (float)(s_InFixed ? s_FixedTime : s_Time); } }
		public static float realtimeSinceStartup { get { return (float)s_RealTime; } }	// the host's frames, unscaled

		internal static void BeginFrame() { s_Time += timeScale / (double)EngineLoop.FramesPerSecond; s_RealTime += 1.0 / EngineLoop.FramesPerSecond; }

		// True while a fixed step of 0.02 s (scaled time) is due; Time.time and deltaTime are then the fixed step's.
		internal static bool BeginFixedStep()
		{
			if (s_FixedTime + c_FixedDeltaTime > s_Time + 1e-6) return false;
			s_FixedTime += c_FixedDeltaTime;
			return s_InFixed = true;
		}

		internal static void Reset() { s_Time = s_FixedTime = s_RealTime = 0; s_InFixed = false; timeScale = 1f; }
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage = SystemLanguage.English;

		public static void OpenURL(string url) { EngineLoop.Print("[url] " + url); }
		public static void LoadLevel(int index) { EngineLoop.LoadScene(index.ToString(), false); }
		public static void LoadLevelAdditive(string name) { EngineLoop.LoadScene(name, true); }
		public static void Quit() { EngineLoop.QuitRequested = true; }
	}

	public static class Screen
	{
		/// <summary>
		/// These are a fixed 480x800, where Unity reports the real screen size.
		/// </summary>
		public static int width { get; } = 480;
		public static int height { get; } = 800;
	}

	public static class Debug
	{
		public static void LogWarning(object message) { EngineLoop.Print("[warning] " + message); }
		public static void LogError(object message) { EngineLoop.Print("[error] " + message); }
	}
}

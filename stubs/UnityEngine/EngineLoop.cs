// Stand-in for the Unity engine: the frame loop, messages found by name, coroutines, and the host's entry points.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_Name;
		internal object m_Current;
		internal int m_Frame;
		internal float m_ResumeTime;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }

	public static class EngineLoop
	{
		public const int FramesPerSecond = 30;
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<Component> s_Components = new List<Component>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static readonly List<Object> s_PendingDestroy = new List<Object>();
		static readonly List<Action> s_PendingLoads = new List<Action>();
		static readonly Dictionary<(Type, string), MethodInfo[]> s_Methods = new Dictionary<(Type, string), MethodInfo[]>();
		static int s_Frame;
		static bool s_InFrame;
		internal static bool s_Building;

		public static Action<string> SceneLoader;
		public static event Action<string> Report;
		public static bool QuitRequested;

		public static void Print(string line) { if (Report != null) Report(line); }

		public static IEnumerable<GameObject> Roots
		{
			get { return s_Objects.FindAll(go => go.transform.m_Parent == null && !go.m_IsAsset); }
		}

		// A prefab asset: not in the scene, so its components get no messages until it is instantiated.
		public static GameObject NewPrefab(string name)
		{
			var prefab = new GameObject(name);
			prefab.m_IsAsset = true;
			prefab.m_WasActive = false;
			return prefab;
		}

		// Builds a scene as the engine loads one: no Awake/OnEnable while build runs (so fields can be set first, and
		// every object exists), then Awake/OnEnable for each active new object, roots in creation order.
		public static void BuildScene(Action build)
		{
			s_Building = true;
			try { build(); }
			finally { s_Building = false; }
			foreach (GameObject go in s_Objects.ToArray()) if (go.transform.m_Parent == null && !go.m_Destroyed) go.RefreshActive();
		}

		internal static IEnumerable<T> AllComponents<T>() where T : Component
		{
			foreach (Component component in s_Components.ToArray())
				if (component is T && !component.m_Destroyed && component.IsEnabled && component.m_GameObject.activeInHierarchy) yield return (T)component;
		}

		public static void Run(int frames) { for (int i = 0; i < frames; i++) Frame(); }
		public static void RunSeconds(float seconds) { Run((int)Math.Ceiling(seconds * FramesPerSecond - 1e-4)); }

		public static void Frame()
		{
			s_Frame++;
			s_InFrame = true;
			Time.BeginFrame();
			Input.BeginFrame();
			MediaClock.MediaTick(1f / FramesPerSecond);
			RunStarts();
			while (Time.BeginFixedStep())
			{
				Broadcast("FixedUpdate");
				Physics.Step(Time.c_FixedDeltaTime);
				Time.s_InFixed = false;
				RunStarts();
			}
			Broadcast("Update");
			RunCoroutines(false);
			Broadcast("LateUpdate");
			GUI.Drawn.Clear();
			// OnGUI is sent once per frame here, while Unity may call it several times in a frame,
			// once for each GUI event such as layout and repaint.
			Broadcast("OnGUI");
			RunCoroutines(true);
			FlushDestroys();
			while (s_PendingLoads.Count > 0)
			{
				Action load = s_PendingLoads[0];
				s_PendingLoads.RemoveAt(0);
				load();
				FlushDestroys();
			}
			s_InFrame = false;
		}

		// Start runs once, before a component's first Update, when it is enabled on an active object.
		static void RunStarts()
		{
			for (bool any = true; any;)
			{
				any = false;
				foreach (Component component in s_Components.ToArray())
				{
					if (component.m_Started || !component.m_Awoken || !Runs(component)) continue;
					component.m_Started = any = true;
					Invoke(component, "Start", null, false);
				}
			}
		}

		static bool Runs(Component component) { return !component.m_Destroyed && component.IsEnabled && component.m_GameObject.activeInHierarchy; }

		static void Broadcast(string message)
		{
			foreach (Component component in s_Components.ToArray())
				if (component.m_Started && Runs(component)) Invoke(component, message, null, false);
		}

		// Finds the method on the most derived class that declares one of that name (private ones too), and calls it.
		internal static bool Invoke(Component component, string method, object arg, bool hasArg)
		{
			MethodInfo found = null;
			foreach (MethodInfo candidate in Methods(component.GetType(), method))
			{
				ParameterInfo[] parameters = candidate.GetParameters();
				if (parameters.Length > 1) continue;
				bool fits = parameters.Length == (hasArg ? 1 : 0) && (arg == null || parameters.Length == 0 || parameters[0].ParameterType.IsInstanceOfType(arg));
				if (found == null || fits) found = candidate;
				if (fits) break;
			}
			if (found == null) return false;
			object result;
			// An exception thrown by a message method is caught, printed through Report as one
			// line without a stack trace, and the call still counts as found; Unity also carries
			// on, but writes the exception with its stack trace to the console log.
			try { result = found.Invoke(component, found.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { LogException(component, method, e.InnerException); return true; }
			catch (ArgumentException e) { LogException(component, method, e); return true; }
			if (result is IEnumerator && component is MonoBehaviour) StartCoroutine((MonoBehaviour)component, (IEnumerator)result, null);
			return true;
		}

		internal static object Call(Component component, string method)
		{
			foreach (MethodInfo candidate in Methods(component.GetType(), method))
				if (candidate.GetParameters().Length == 0) return candidate.Invoke(component, null);
			Debug.LogError("Coroutine '" + method + "' couldn't be started!");
			return null;
		}

		static MethodInfo[] Methods(Type type, string name)
		{
			MethodInfo[] methods;
			if (s_Methods.TryGetValue((type, name), out methods)) return methods;
			methods = new MethodInfo[0];
			for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				methods = Array.FindAll(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
					m => m.Name == name && !m.IsGenericMethodDefinition);
				if (methods.Length > 0) break;
			}
			return s_Methods[(type, name)] = methods;
		}

		static void LogException(Component component, string method, Exception e)
		{
			Print("[exception] " + component.GetType().Name + "." + method + ": " + e.GetType().Name + ": " + e.Message);
		}

		// Runs to the first yield at once, as the engine does.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var coroutine = new Coroutine { m_Owner = owner, m_Routine = routine, m_Name = name };
			s_Coroutines.Add(coroutine);
			Step(coroutine);
			return coroutine;
		}

		static void Step(Coroutine coroutine)
		{
			try
			{
				if (!coroutine.m_Routine.MoveNext()) { s_Coroutines.Remove(coroutine); return; }
			}
			catch (Exception e)
			{
				s_Coroutines.Remove(coroutine);
				LogException(coroutine.m_Owner, coroutine.m_Name ?? "coroutine", e);
				return;
			}
			coroutine.m_Current = coroutine.m_Routine.Current;
			coroutine.m_Frame = s_Frame;
			var wait = coroutine.m_Current as WaitForSeconds;
			if (wait != null) coroutine.m_ResumeTime = Time.time + wait.m_Seconds;
		}

		// After Update: null (next frame), WaitForSeconds (scaled time), WWW (the frame waits until it is done, so runs don't depend on timing). At the frame's end: WaitForEndOfFrame.
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine coroutine in s_Coroutines.ToArray())
			{
				// A coroutine whose object is inactive is skipped but kept in the list, so it
				// resumes if the object becomes active again; Unity stops all of an object's
				// coroutines when the object is deactivated.
				if (!s_Coroutines.Contains(coroutine) || !coroutine.m_Owner.m_GameObject.activeInHierarchy) continue;
				object current = coroutine.m_Current;
				bool ready;
				if (current is WaitForEndOfFrame) ready = endOfFrame;
				else if (endOfFrame || coroutine.m_Frame >= s_Frame) ready = false;
				else if (current is WaitForSeconds) ready = Time.time >= coroutine.m_ResumeTime;
				else if (current is WWW) { ((WWW)current).m_Task?.Wait(); ready = true; }
				else ready = true;
				if (ready) Step(coroutine);
			}
		}

		static void FlushDestroys()
		{
			while (s_PendingDestroy.Count > 0)
			{
				Object[] pending = s_PendingDestroy.ToArray();
				s_PendingDestroy.Clear();
				foreach (Object obj in pending) DestroyNow(obj);
			}
		}

		static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			var go = obj as GameObject;
			var component = obj as Component;
			if (go != null)
			{
				go.m_Dying = true;
				go.RefreshActive();
				DestroyTree(go);
				if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
			}
			else if (component != null)
			{
				// Destroying a Transform is silently ignored here; Unity also keeps the Transform,
				// but logs an error.
				if (component is Transform) return;
				component.Deactivate();
				if (component.m_Awoken) Invoke(component, "OnDestroy", null, false);
				component.m_Destroyed = true;
				component.m_GameObject.m_Components.Remove(component);
				s_Components.Remove(component);
			}
			else obj.m_Destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Component component in go.m_Components.ToArray())
			{
				if (component.m_Awoken) Invoke(component, "OnDestroy", null, false);
				component.m_Destroyed = true;
				s_Components.Remove(component);
			}
			go.m_Destroyed = true;
			s_Objects.Remove(go);
			foreach (Transform child in go.transform.m_Children.ToArray()) DestroyTree(child.gameObject);
		}

		// LoadLevel/LoadLevelAdditive take effect at the end of the frame (at once when called between frames).
		internal static void LoadScene(string scene, bool additive)
		{
			Action load = () =>
			{
				if (!additive) foreach (GameObject root in Roots) DestroyNow(root);
				if (SceneLoader != null) SceneLoader(scene);
			};
			if (s_InFrame) s_PendingLoads.Add(load); else load();
		}

		public static void ApplicationPause(bool paused) { Send("OnApplicationPause", paused, true); }

		public static void ApplicationQuit()
		{
			Send("OnApplicationQuit", null, false);
			PlayerPrefs.Save();
		}

		static void Send(string message, object arg, bool hasArg)
		{
			foreach (Component component in s_Components.ToArray())
				if (component.m_Awoken && !component.m_Destroyed) Invoke(component, message, arg, hasArg);
		}

		// A fresh world: the running one quits (OnApplicationQuit, prefs written), every object is destroyed now,
		// and the Resources registry, Time, Input and GUI state start over.
		public static void Reset()
		{
			ApplicationQuit();
			foreach (GameObject go in s_Objects.ToArray()) if (go.transform.m_Parent == null) DestroyNow(go);
			s_Coroutines.Clear();
			s_PendingDestroy.Clear();
			s_PendingLoads.Clear();
			s_InFrame = s_Building = false;
			s_Frame = 0;
			QuitRequested = false;
			Resources.Reset();
			PlayerPrefs.Reset();
			Time.Reset();
			Input.Reset();
			GUI.Reset();
		}
	}
}

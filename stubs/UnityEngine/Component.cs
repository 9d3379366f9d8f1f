// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour (coroutines) and ScriptableObject.
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awoken, m_OnEnabled, m_Started;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

		public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return m_GameObject.GetComponentInChildren<T>(); }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		internal virtual bool IsEnabled { get { return true; } }

		internal void Activate()
		{
			if (!m_Awoken) { m_Awoken = true; EngineLoop.Invoke(this, "Awake", null, false); }
			if (IsEnabled && !m_OnEnabled && m_GameObject.activeInHierarchy) { m_OnEnabled = true; EngineLoop.Invoke(this, "OnEnable", null, false); }
		}

		internal void Deactivate()
		{
			if (m_OnEnabled) { m_OnEnabled = false; EngineLoop.Invoke(this, "OnDisable", null, false); }
			EngineLoop.s_Coroutines.RemoveAll(c => c.m_Owner == this);
		}
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		internal override bool IsEnabled { get { return m_Enabled; } }

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (!m_Awoken || !m_GameObject.activeInHierarchy) return;
				if (value) Activate();
				else if (m_OnEnabled) { m_OnEnabled = false; EngineLoop.Invoke(this, "OnDisable", null, false); }
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName)
		{
			return EngineLoop.StartCoroutine(this, EngineLoop.Call(this, methodName) as IEnumerator, methodName);
		}
		public void StopCoroutine(string methodName) { EngineLoop.s_Coroutines.RemoveAll(c => c.m_Owner == this && c.m_Name == methodName); }
		public void StopAllCoroutines() { EngineLoop.s_Coroutines.RemoveAll(c => c.m_Owner == this); }
	}

	public class ScriptableObject : Object { }
}

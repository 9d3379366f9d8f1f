// Stand-in for the Unity engine: GameObject (components, activation with Awake/OnEnable/OnDisable, Find, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal bool m_ActiveSelf = true, m_IsAsset, m_WasActive, m_Dying;
		internal readonly List<Component> m_Components = new List<Component>();
		readonly Transform m_Transform;

		/// <summary>
		/// Any string is accepted as a tag in this stub; Unity throws when a tag that is not
		/// defined in the project is assigned.
		/// </summary>
		public string tag { get; set; }
		/// <summary>
		/// Any int is stored as the layer here; Unity logs an error for a layer outside 0 to 31.
		/// </summary>
		public int layer { get; set; }

		public GameObject(string name) : this(name, null) { m_WasActive = !EngineLoop.s_Building; }
		internal GameObject(string name, Transform parent)
		{
			this.name = name;
			tag = "Untagged";
			EngineLoop.s_Objects.Add(this);
			m_Transform = (Transform)AddComponentRaw(typeof(Transform));
			if (parent != null) { m_Transform.m_Parent = parent; parent.m_Children.Add(m_Transform); }
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get { return !m_Dying && m_ActiveSelf && (m_Transform.m_Parent == null ? !m_IsAsset : m_Transform.m_Parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) { m_ActiveSelf = value; RefreshActive(); }

		// Sends Awake/OnEnable or OnDisable to the components whose object changed its active state, children after parents.
		internal void RefreshActive()
		{
			if (EngineLoop.s_Building) return;
			bool now = activeInHierarchy;
			if (now != m_WasActive)
			{
				m_WasActive = now;
				foreach (Component component in m_Components.ToArray())
				{
					if (activeInHierarchy != now) return;
					if (now) component.Activate(); else component.Deactivate();
				}
			}
			foreach (Transform child in m_Transform.m_Children.ToArray()) child.gameObject.RefreshActive();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(required.m_Type) == null) AddComponent(required.m_Type);
			Component component = AddComponentRaw(type);
			if (m_WasActive && !EngineLoop.s_Building) component.Activate();
			return component;
		}

		internal Component AddComponentRaw(Type type)
		{
			var component = (Component)Activator.CreateInstance(type, true);
			component.m_GameObject = this;
			m_Components.Add(component);
			EngineLoop.s_Components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component component in m_Components) if (type.IsInstanceOfType(component)) return component;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component component in m_Components) if (component.GetType().Name == type) return component;
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] found = GetComponentsInChildren<T>(false);
			return found.Length > 0 ? found[0] : null;
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			var found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}
		static void Collect<T>(GameObject go, bool includeInactive, List<T> found) where T : Component
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component component in go.m_Components) if (component is T) found.Add((T)component);
			foreach (Transform child in go.m_Transform.m_Children) Collect(child.gameObject, includeInactive, found);
		}

		public void SendMessage(string methodName) { Send(methodName, null, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, value, options, true); }
		void Send(string methodName, object value, SendMessageOptions options, bool hasArg)
		{
			bool found = false;
			if (activeInHierarchy)
				foreach (Component component in m_Components.ToArray()) found |= EngineLoop.Invoke(component, methodName, value, hasArg);
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// "A/B" matches an active B whose parent is named A; "/A" anchors the path at a root object.
		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject go in EngineLoop.s_Objects)
			{
				if (!go.activeInHierarchy) continue;
				Transform t = go.m_Transform;
				int i = parts.Length - 1;
				for (; t != null && i >= 0 && t.gameObject.name == parts[i]; i--) t = t.m_Parent;
				if (i < 0 && (t == null || !name.StartsWith("/"))) return go;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty array in this stub, unlike Unity, which
			// throws.
			return EngineLoop.s_Objects.FindAll(go => go.activeInHierarchy && go.tag == tag).ToArray();
		}
	}
}

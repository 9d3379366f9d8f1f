// Stand-in for the Unity engine: Transform (local pose, world pose through the parents, children, Find by path).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Transform : Component
	{
		internal Vector3 m_LocalPosition = new Vector3(0, 0, 0), m_LocalScale = new Vector3(1, 1, 1);
		internal Quaternion m_LocalRotation = new Quaternion(0, 0, 0, 1);
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		/// <summary>
		/// This stub has no public localRotation, unlike Unity's Transform; the local rotation is
		/// held only in m_LocalRotation.
		/// </summary>
		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.PointToWorld(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.PointToLocal(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : Multiply(m_Parent.rotation, m_LocalRotation); }
			set { m_LocalRotation = Normalize(m_Parent == null ? value : Multiply(Quaternion.Inverse(m_Parent.rotation), value)); }
		}

		public Vector3 forward { get { return Rotate(rotation, Vector3.forward); } }

		/// <summary>
		/// This is private here, whereas Unity's lossyScale is a public read-only property.
		/// </summary>
		Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }

		// Keeps the world pose, as the engine does when the parent changes.
		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				if (value == m_Parent) return;
				for (Transform t = value; t != null; t = t.m_Parent) if (t == this) return;
				Vector3 worldPosition = position, worldScale = lossyScale;
				Quaternion worldRotation = rotation;
				if (m_Parent != null) m_Parent.m_Children.Remove(this);
				m_Parent = value;
				if (value != null) value.m_Children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = value == null ? new Vector3(1, 1, 1) : value.lossyScale;
				m_LocalScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
				gameObject.RefreshActive();
			}
		}

		public int childCount { get { return m_Children.Count; } }
		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here, where Unity
		/// throws a UnityException.
		/// </summary>
		public Transform GetChild(int index) { return m_Children[index]; }

		// A path of child names, "A/B", inactive children included.
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.m_Children) if (child.gameObject.name == part) { next = child; break; }
				if (next == null) return null;
				current = next;
			}
			return current;
		}
		public Transform FindChild(string name) { return Find(name); }

		public void Translate(Vector3 translation)
		{
			position += Rotate(rotation, translation);
		}

		public void Rotate(Vector3 axis, float angle)
		{
			double length = System.Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z), half = angle * System.Math.PI / 360;
			if (length == 0) return;
			float s = (float)(System.Math.Sin(half) / length);
			m_LocalRotation = Normalize(Multiply(m_LocalRotation, new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)System.Math.Cos(half))));
		}

		Vector3 PointToWorld(Vector3 local)
		{
			return position + Rotate(rotation, Vector3.Scale(lossyScale, local));
		}

		Vector3 PointToLocal(Vector3 world)
		{
			Vector3 s = lossyScale, d = Rotate(Quaternion.Inverse(rotation), world - position);
			return new Vector3(Divide(d.x, s.x), Divide(d.y, s.y), Divide(d.z, s.z));
		}

		static float Divide(float a, float b) { return b == 0 ? 0 : a / b; }

		static Quaternion Multiply(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		static Quaternion Normalize(Quaternion q)
		{
			float n = (float)System.Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return n == 0 ? new Quaternion(0, 0, 0, 1) : new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}

		static Vector3 Rotate(Quaternion q, Vector3 v)
		{
			float tx = 2 * (q.y * v.z - q.z * v.y), ty = 2 * (q.z * v.x - q.x * v.z), tz = 2 * (q.x * v.y - q.y * v.x);
			return new Vector3(v.x + q.w * tx + q.y * tz - q.z * ty, v.y + q.w * ty + q.z * tx - q.x * tz, v.z + q.w * tz + q.x * ty - q.y * tx);
		}
	}
}

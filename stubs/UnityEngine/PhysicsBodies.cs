// Stand-in for the Unity engine: Rigidbody and the box and sphere colliders (world bounds are axis-aligned boxes).
using System;

namespace UnityEngine
{
	public enum RigidbodyConstraints { None, FreezeRotation }

	public class Rigidbody : Component
	{
		Vector3 m_Velocity;
		public bool useGravity = true, isKinematic;
		public RigidbodyConstraints constraints;
		/// <summary>Set by Physics.Step: resting on a collider below, so gravity does not pull it further.</summary>
		[NonSerialized] internal bool m_Supported;

		/// <summary>Non-finite values are refused, as the physics engine refuses them.</summary>
		public Vector3 velocity { get => m_Velocity; set { if (Finite(value)) m_Velocity = value; } }

		/// <summary>A force over one fixed step (mass 1): the velocity changes by force * step.</summary>
		public void AddForce(Vector3 force)
		{
			if (!isKinematic && Finite(force)) m_Velocity += force * Time.c_FixedDeltaTime;
		}

		public void MoveRotation(Quaternion rotation)
		{
			if (float.IsFinite(rotation.x + rotation.y + rotation.z + rotation.w)) transform.rotation = rotation;
		}

		static bool Finite(Vector3 v) => float.IsFinite(v.x + v.y + v.z);

		internal void Advance(float step)
		{
			if (isKinematic) return;
			if (useGravity && !m_Supported) m_Velocity.y -= 9.81f * step;
			if (m_Supported && m_Velocity.y < 0f) m_Velocity.y = 0f;
			if (m_Velocity != Vector3.zero) transform.position += m_Velocity * step;
		}
	}

	public abstract class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Bounds bounds => WorldBounds();
		internal abstract Bounds WorldBounds();

		/// <summary>The Rigidbody on this object or the nearest parent.</summary>
		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) { Rigidbody body = t.GetComponent<Rigidbody>(); if (body != null) return body; }
				return null;
			}
		}

		/// <summary>World box around a local box (center, half size), scaled by the parents' scales and turned by the rotation.</summary>
		internal Bounds Box(Vector3 center, Vector3 half)
		{
			Vector3 scale = LossyScale();
			Quaternion q = transform.rotation;
			half = Vector3.Scale(half, scale);
			Vector3 extents = Abs(q * new Vector3(half.x, 0f, 0f)) + Abs(q * new Vector3(0f, half.y, 0f)) + Abs(q * new Vector3(0f, 0f, half.z));
			return new Bounds(transform.position + q * Vector3.Scale(center, scale), extents * 2f);
		}

		internal Vector3 LossyScale()
		{
			Vector3 scale = transform.localScale;
			for (Transform p = transform.parent; p != null; p = p.parent) scale = Vector3.Scale(scale, p.localScale);
			return scale;
		}

		static Vector3 Abs(Vector3 v) => new Vector3(MathF.Abs(v.x), MathF.Abs(v.y), MathF.Abs(v.z));
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Bounds WorldBounds() => Box(center, size * 0.5f);
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override Bounds WorldBounds()
		{
			Vector3 scale = LossyScale();
			float r = radius * Math.Max(MathF.Abs(scale.x), Math.Max(MathF.Abs(scale.y), MathF.Abs(scale.z)));
			return new Bounds(transform.position, new Vector3(r, r, r) * 2f);
		}
	}
}

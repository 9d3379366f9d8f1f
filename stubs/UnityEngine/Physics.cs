// Stand-in for the Unity engine: Physics.Raycast and the fixed step (bodies move by velocity; overlapping colliders get the collision and trigger messages; a moving body is pushed out of a solid collider that has no body).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Physics
	{
		static Dictionary<(Collider, Collider), bool> s_Touching = new Dictionary<(Collider, Collider), bool>();
		static HashSet<(int, int)> s_IgnoredLayers = new HashSet<(int, int)>();

		/// <summary>The project's layer collision matrix: colliders on these two layers never touch.</summary>
		public static void IgnoreLayerCollision(int layer1, int layer2)
		{
			s_IgnoredLayers.Add((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));
		}

		/// <summary>Nearest enabled collider on an active object in layerMask whose world box the ray enters within distance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = default;
			bool found = false;
			foreach (Collider c in EngineLoop.AllComponents<Collider>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0 || !c.bounds.IntersectRay(ray, out float d) || d > distance) continue;
				if (found && d >= hitInfo.distance) continue;
				found = true;
				hitInfo = new RaycastHit { collider = c, distance = d };
			}
			return found;
		}

		static bool Moving(Rigidbody body) => body != null && !body.isKinematic;
		static Vector3 Velocity(Rigidbody body) => body != null ? body.velocity : Vector3.zero;
		static float[] Axes(Vector3 v) => new[] { v.x, v.y, v.z };

		/// <summary>
		/// The plainest collision response: the body is pushed out of the solid box along the axis of least overlap and loses its
		/// velocity into it. Touching faces stay in contact, so the collision messages go on while the body presses on the solid.
		/// </summary>
		static void PushOut(Rigidbody body, Bounds box, Bounds solid)
		{
			float[] low = Axes(box.min), high = Axes(box.max), solidLow = Axes(solid.min), solidHigh = Axes(solid.max);
			float[] velocity = Axes(body.velocity), move = new float[3];
			int axis = 0;
			float depth = float.MaxValue;
			for (int k = 0; k < 3; k++)
			{
				float d = Math.Min(high[k], solidHigh[k]) - Math.Max(low[k], solidLow[k]);
				if (d < depth) { depth = d; axis = k; }
			}
			float side = low[axis] + high[axis] < solidLow[axis] + solidHigh[axis] ? -1f : 1f;
			move[axis] = side * depth;
			if (velocity[axis] * side < 0f) velocity[axis] = 0f;
			body.transform.position += new Vector3(move[0], move[1], move[2]);
			body.velocity = new Vector3(velocity[0], velocity[1], velocity[2]);
		}

		/// <summary>
		/// One fixed step, called by EngineLoop after FixedUpdate: non-kinematic bodies move by their velocity (gravity pulls those
		/// not resting on a collider below), then every overlapping pair of enabled colliders on active objects is found.
		/// As in the engine, a collision needs a non-kinematic body on one side and a trigger needs a body on one side.
		/// Both objects get OnCollisionEnter/OnCollisionStay (a Collision) or OnTriggerEnter (the other Collider); a non-kinematic
		/// body in a collision with a collider that has no body is then pushed out of it (PushOut).
		/// OnTriggerExit follows when a trigger pair stops overlapping while both colliders are still enabled.
		/// </summary>
		internal static void Step(float fixedDelta)
		{
			List<Rigidbody> bodies = EngineLoop.AllComponents<Rigidbody>().ToList();
			foreach (Rigidbody body in bodies) body.Advance(fixedDelta);

			List<Collider> colliders = EngineLoop.AllComponents<Collider>().Where(c => c.enabled).ToList();
			List<Bounds> boxes = colliders.Select(c => c.bounds).ToList();
			List<Rigidbody> attached = colliders.Select(c => c.attachedRigidbody).ToList();
			var touching = new Dictionary<(Collider, Collider), bool>();
			var supported = new HashSet<Rigidbody>();
			var messages = new List<(Collider, Rigidbody, string, object)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Rigidbody ra = attached[i], rb = attached[j];
					if ((ra == null && rb == null) || !boxes[i].Intersects(boxes[j])) continue;
					Collider a = colliders[i], b = colliders[j];
					bool trigger = a.isTrigger || b.isTrigger;
					if (ra == rb || a.gameObject == b.gameObject || (!trigger && !Moving(ra) && !Moving(rb))) continue;
					int la = a.gameObject.layer, lb = b.gameObject.layer;
					if (s_IgnoredLayers.Contains((Math.Min(la, lb), Math.Max(la, lb)))) continue;
					var key = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
					bool stay = s_Touching.ContainsKey(key);
					touching[key] = trigger;
					if (trigger)
					{
						if (stay) continue;
						messages.Add((a, ra, "OnTriggerEnter", b));
						messages.Add((b, rb, "OnTriggerEnter", a));
						continue;
					}
					if (Moving(ra) && boxes[j].max.y <= boxes[i].center.y) supported.Add(ra);
					if (Moving(rb) && boxes[i].max.y <= boxes[j].center.y) supported.Add(rb);
					Vector3 low = new Vector3(Math.Max(boxes[i].min.x, boxes[j].min.x), Math.Max(boxes[i].min.y, boxes[j].min.y), Math.Max(boxes[i].min.z, boxes[j].min.z));
					Vector3 high = new Vector3(Math.Min(boxes[i].max.x, boxes[j].max.x), Math.Min(boxes[i].max.y, boxes[j].max.y), Math.Min(boxes[i].max.z, boxes[j].max.z));
					var contacts = new[] { new ContactPoint { point = (low + high) * 0.5f } };
					string method = stay ? "OnCollisionStay" : "OnCollisionEnter";
					messages.Add((a, ra, method, new Collision { gameObject = b.gameObject, contacts = contacts, relativeVelocity = Velocity(ra) - Velocity(rb) }));
					messages.Add((b, rb, method, new Collision { gameObject = a.gameObject, contacts = contacts, relativeVelocity = Velocity(rb) - Velocity(ra) }));
					if (rb == null) { PushOut(ra, boxes[i], boxes[j]); boxes[i] = a.bounds; }
					if (ra == null) { PushOut(rb, boxes[j], boxes[i]); boxes[j] = b.bounds; }
				}
			}
			var present = new HashSet<Collider>(colliders);
			foreach (var pair in s_Touching)
			{
				if (!pair.Value || touching.ContainsKey(pair.Key) || !present.Contains(pair.Key.Item1) || !present.Contains(pair.Key.Item2)) continue;
				messages.Add((pair.Key.Item1, pair.Key.Item1.attachedRigidbody, "OnTriggerExit", pair.Key.Item2));
				messages.Add((pair.Key.Item2, pair.Key.Item2.attachedRigidbody, "OnTriggerExit", pair.Key.Item1));
			}
			s_Touching = touching;
			foreach (Rigidbody body in bodies) body.m_Supported = supported.Contains(body);

			foreach (var (collider, body, method, arg) in messages)
			{
				if (collider == null) continue;
				collider.gameObject.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
				if (body != null && body.gameObject != collider.gameObject) body.gameObject.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}

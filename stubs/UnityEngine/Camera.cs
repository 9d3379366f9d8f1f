// Stand-in for the Unity engine: Camera with a plain projection (orthographic or perspective from the transform and Screen size).
using System;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		const float Near = 0.3f, Far = 1000f, FieldOfView = 60f;
		/// <summary>Viewport rect in 0..1 screen fractions.</summary>
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public bool orthographic;
		public float orthographicSize = 5f;
		/// <summary>Layers this camera sees (for OnBecameVisible).</summary>
		public int cullingMask = -1;

		/// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
		public static Camera main => EngineLoop.AllComponents<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");

		float aspect => rect.width * Screen.width / (rect.height * Screen.height);

		/// <summary>x, y in 0..1 across this camera's rect; z the depth in front of the camera.</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfHeight = orthographic ? orthographicSize : local.z * MathF.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(0.5f + 0.5f * local.x / (halfHeight * aspect), 0.5f + 0.5f * local.y / halfHeight, local.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(Screen.width * (rect.x + v.x * rect.width), Screen.height * (rect.y + v.y * rect.height), v.z);
		}

		/// <summary>From the near plane through the screen pixel.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float x = (position.x / Screen.width - rect.x) / rect.width * 2f - 1f, y = (position.y / Screen.height - rect.y) / rect.height * 2f - 1f;
			Quaternion q = transform.rotation;
			if (orthographic)
				return new Ray(transform.position + q * new Vector3(x * orthographicSize * aspect, y * orthographicSize, Near), q * Vector3.forward);
			float tan = MathF.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 direction = q * new Vector3(x * tan * aspect, y * tan, 1f);
			return new Ray(transform.position + direction * Near, direction);
		}

		internal bool Sees(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return v.z >= Near && v.z <= Far && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f;
		}
	}
}

// Stand-in for the Unity engine: renderers, materials, shaders, textures, particles, text meshes and animations as state only.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		[NonSerialized] bool m_OwnMaterial, m_Visible;

		/// <summary>This renderer's own copy of the shared material, made on first use.</summary>
		public Material material
		{
			get
			{
				if (!m_OwnMaterial) { sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null); m_OwnMaterial = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; m_OwnMaterial = true; }
		}

		/// <summary>Seen means an enabled camera whose cullingMask has the layer sees the object's position.</summary>
		internal static void UpdateVisibility()
		{
			List<Camera> cameras = EngineLoop.AllComponents<Camera>().ToList();
			foreach (Renderer renderer in EngineLoop.AllComponents<Renderer>().ToList())
			{
				int layer = 1 << renderer.gameObject.layer;
				bool seen = renderer.enabled && cameras.Any(c => (c.cullingMask & layer) != 0 && c.Sees(renderer.transform.position));
				if (seen == renderer.m_Visible) continue;
				renderer.m_Visible = seen;
				renderer.gameObject.SendMessage(seen ? "OnBecameVisible" : "OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer { }

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; name = source.name; }
		/// <summary>Only "_Color" is kept (as color); other properties have no effect here.</summary>
		public void SetColor(string propertyName, Color value) { if (propertyName == "_Color") color = value; }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Found = new Dictionary<string, Shader>();
		/// <summary>The same Shader for the same name.</summary>
		public static Shader Find(string name)
		{
			if (!s_Found.TryGetValue(name, out Shader shader) || shader == null) s_Found[name] = shader = new Shader { name = name };
			return shader;
		}
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	/// <summary>No particles are drawn, so Play, Stop and Clear have nothing to do.</summary>
	public class ParticleSystem : Component
	{
		public void Play(bool withChildren) { }
		public void Stop(bool withChildren) { }
		public void Clear(bool withChildren = true) { }
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class AnimationState
	{
		public float speed = 1f;
	}

	/// <summary>States are made on first use of this[name], so clips need no registering.</summary>
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		public bool isPlaying { get; private set; }

		public AnimationState this[string name]
		{
			get
			{
				if (!m_States.TryGetValue(name, out AnimationState state)) m_States[name] = state = new AnimationState();
				return state;
			}
		}

		/// <summary>Plays the default clip.</summary>
		public void Play() => isPlaying = true;

		public void Stop() => isPlaying = false;

		/// <summary>Only whether a clip plays is kept, not which one.</summary>
		public void CrossFade(string name) => isPlaying = true;
		public void Blend(string name) => isPlaying = true;
	}
}

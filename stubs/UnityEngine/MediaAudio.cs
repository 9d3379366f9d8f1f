// Stand-in for the Unity engine: audio clips and sources as state only, printing "[sound] ..." lines for the host; MediaClock ticks them.
using System;
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip(float length) { this.length = length; }
		/// <summary>Seconds.</summary>
		public float length { get; }
	}

	/// <summary>Prints "[sound] play NAME", "[sound] play NAME (loop)", "[sound] play NAME (one shot)", "[sound] pause NAME", "[sound] resume NAME", "[sound] stop NAME".</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop;
		[NonSerialized] bool m_Playing, m_Paused;
		[NonSerialized] float m_Time;

		/// <summary>False once a non-looping clip has played its length, and while paused; one-shots do not count.</summary>
		public bool isPlaying => m_Playing;

		/// <summary>Starts the clip from its beginning, or resumes it after Pause.</summary>
		public void Play()
		{
			if (clip == null) return;
			if (m_Paused) { m_Paused = false; m_Playing = true; EngineLoop.Print("[sound] resume " + clip.name); return; }
			m_Time = 0f;
			m_Playing = true;
			EngineLoop.Print("[sound] play " + clip.name + (loop ? " (loop)" : ""));
		}

		public void Pause()
		{
			if (!m_Playing) return;
			m_Playing = false;
			m_Paused = true;
			EngineLoop.Print("[sound] pause " + clip.name);
		}

		public void Stop()
		{
			if ((m_Playing || m_Paused) && clip != null) EngineLoop.Print("[sound] stop " + clip.name);
			m_Playing = m_Paused = false;
			m_Time = 0f;
		}

		public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip != null) EngineLoop.Print("[sound] play " + clip.name + " (one shot)");
		}

		internal void Advance(float delta)
		{
			if (!m_Playing || clip == null) return;
			m_Time += delta * Mathf.Abs(pitch);
			if (m_Time < clip.length) return;
			if (loop) { if (clip.length > 0f) m_Time %= clip.length; }
			else { m_Playing = false; m_Time = 0f; }
		}
	}

	internal static class MediaClock
	{
		/// <summary>Called by EngineLoop once a frame: playing sources advance by real time; renderers send OnBecameVisible/OnBecameInvisible.</summary>
		internal static void MediaTick(float unscaledDelta)
		{
			foreach (AudioSource source in EngineLoop.AllComponents<AudioSource>().ToList()) source.Advance(unscaledDelta);
			Renderer.UpdateVisibility();
		}
	}
}

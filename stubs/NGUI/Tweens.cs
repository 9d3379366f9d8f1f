// Stand-in for the NGUI UI library: position and scale tweens that run over scaled time, ticking in Update.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	private float m_Factor;
	private bool m_Forward = true;

	public void Play(bool forward)
	{
		m_Forward = forward;
		enabled = true;
	}

	protected void Restart()
	{
		m_Factor = 0f;
		Play(true);
	}

	private void Update()
	{
		// Linear and on scaled time, unlike NGUI, whose tweens by default ignore timeScale and can
		// follow a curve.
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		m_Factor = Math.Clamp(m_Factor + (m_Forward ? step : -step), 0f, 1f);
		Apply(m_Factor);
		if (m_Forward ? m_Factor >= 1f : m_Factor <= 0f) enabled = false;
	}

	protected abstract void Apply(float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Apply(float factor)
	{
		transform.localPosition = from + (to - from) * factor;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 position)
	{
		TweenPosition tween = go.GetComponent<TweenPosition>();
		if (tween == null) tween = go.AddComponent<TweenPosition>();
		tween.from = go.transform.localPosition;
		tween.to = position;
		tween.duration = duration;
		tween.Restart();
		return tween;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = new Vector3(1f, 1f, 1f);
	public Vector3 to = new Vector3(1f, 1f, 1f);

	protected override void Apply(float factor)
	{
		transform.localScale = from + (to - from) * factor;
	}
}

// Stand-in for the iTween animation library: ValueTo (float, Color) and MoveTo run over scaled time as a component on the target.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private Hashtable m_Args;
	private bool m_Move;
	private bool m_Local;
	private Vector3 m_FromPosition;
	private float m_Time;
	private float m_Elapsed;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		// An odd trailing argument is quietly dropped here, while iTween's own Hash logs an error
		// and returns null.
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, args, false);
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, true);
	}

	private static void Launch(GameObject target, Hashtable args, bool move)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.m_Args = args;
		tween.m_Move = move;
		tween.m_Time = args["time"] != null ? Convert.ToSingle(args["time"]) : 1f;
		tween.m_Local = args["islocal"] is bool && (bool)args["islocal"];
		tween.m_FromPosition = tween.m_Local ? target.transform.localPosition : target.transform.position;
	}

	private void Update()
	{
		m_Elapsed += Time.deltaTime;
		// Progress is linear, and any easetype argument is ignored; iTween itself eases, by
		// default with easeOutExpo.
		float t = m_Time > 0f ? Math.Min(m_Elapsed / m_Time, 1f) : 1f;
		object value;
		if (m_Move)
		{
			Vector3 position = m_FromPosition + ((Vector3)m_Args["position"] - m_FromPosition) * t;
			if (m_Local) transform.localPosition = position; else transform.position = position;
			value = position;
		}
		else value = Lerp(m_Args["from"], m_Args["to"], t);

		Delegate onUpdate = m_Args["onupdate"] as Delegate;
		if (onUpdate != null) onUpdate.DynamicInvoke(value);
		if (t < 1f) return;

		Destroy(this);
		Delegate onComplete = m_Args["oncomplete"] as Delegate;
		if (onComplete != null) onComplete.DynamicInvoke(onComplete.Method.GetParameters().Length == 0 ? null : new object[] { value });
	}

	private static object Lerp(object from, object to, float t)
	{
		if (from is Color)
		{
			Color a = (Color)from, b = (Color)to;
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
		float start = Convert.ToSingle(from);
		return start + (Convert.ToSingle(to) - start) * t;
	}
}

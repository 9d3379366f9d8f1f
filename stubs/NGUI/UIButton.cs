// Stand-in for the NGUI UI library: buttons, which act on the OnClick message a click sends to their GameObject.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	private void OnClick()
	{
		if (!isEnabled) return;
		foreach (EventDelegate eventDelegate in onClick.ToArray()) eventDelegate.Execute();
	}
}

public class EventDelegate
{
	private readonly MonoBehaviour m_Target;
	private readonly string m_MethodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		m_Target = target;
		m_MethodName = methodName;
	}

	public void Execute()
	{
		if (m_Target != null) EngineLoop.Invoke(m_Target, m_MethodName, null, false);
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick }

	public GameObject target;
	public string functionName;
	public Trigger trigger;

	// Sends functionName to target (this object when none), with this button's GameObject as the argument.
	private void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		(target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

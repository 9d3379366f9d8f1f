/*
 * Base for UI panels. Open clears the button lock, shows the panel and calls OnEnter; Close calls
 * OnExit before hiding it. OnButtonPush leaves the lock on after the action, so later presses are
 * ignored until Open or other code clears ButtonLock.
 */
using System;
using UnityEngine;

/// <summary>
/// UIパネルの基底クラス. Open/Closeでパネルを表示/非表示にし、ボタンの二度押しをButtonLockで防ぐ.
/// </summary>
public class UIController : MonoBehaviour
{
	private bool m_ButtonLock = false;

	public bool ButtonLock
	{
		get { return m_ButtonLock; }
		set { m_ButtonLock = value; }
	}

	public virtual void Open()
	{
		// 開き直したパネルのボタンは押せる
		m_ButtonLock = false;
		gameObject.SetActive(true);
		OnEnter();
	}

	public virtual void Close()
	{
		OnExit();
		gameObject.SetActive(false);
	}

	protected virtual void OnEnter()
	{
	}

	protected virtual void OnExit()
	{
	}

	// ロックされていなければロックしてから実行する(実行中にロックを外せるように)
	protected void OnButtonPush(Action action)
	{
		if(m_ButtonLock)
		{
			return;
		}
		m_ButtonLock = true;
		action();
	}
}

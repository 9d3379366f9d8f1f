/*
 * Switches between state components kept on the owner's GameObject and keyed by TState. Only the
 * current component is enabled, so only it gets Unity's Update. Change runs OnExit on the old
 * state and disables it, then enables the new one and runs OnEnter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 状態管理. 状態ごとのコンポーネントをOwnerのGameObjectに持ち、現在の状態だけUpdateさせる.
/// </summary>
public class StateManager<TState, TOwner> where TOwner : MonoBehaviour
{
	private Dictionary<TState, State<TOwner>> m_States = new Dictionary<TState, State<TOwner>>();
	private State<TOwner> m_CurrentState = null;
	private TState m_CurrentStateNo;

	public TState CurrentStateNo
	{
		get { return m_CurrentStateNo; }
	}

	public void AddState(TState state, Type type, TOwner owner)
	{
		// type must derive from State<TOwner>; otherwise as gives null and the next line throws.
		State<TOwner> component = owner.gameObject.AddComponent(type) as State<TOwner>;
		component.Owner = owner;
		// 現在の状態になるまでUpdateしない
		component.enabled = false;
		m_States[state] = component;
	}

	public void Change(TState state)
	{
		if(m_CurrentState != null)
		{
			m_CurrentState.OnExit();
			m_CurrentState.enabled = false;
		}

		m_CurrentStateNo = state;
		// A state that was never added throws KeyNotFoundException here, after the old state has
		// already exited.
		m_CurrentState = m_States[state];
		m_CurrentState.enabled = true;
		// OnEnterの中で次の状態へ移ることがあるので最後に呼ぶ
		m_CurrentState.OnEnter();
	}
}

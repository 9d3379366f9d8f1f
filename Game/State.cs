/*
 * Base component for one state of a StateManager. Owner is set when the state is added; OnEnter
 * and OnExit run as the component is enabled and disabled.
 */
using UnityEngine;

/// <summary>
/// 状態の基底クラス. StateManagerがOwnerのGameObjectに追加し、現在の状態だけを有効にする.
/// </summary>
public class State<TOwner> : MonoBehaviour
{
	private TOwner m_Owner;

	public TOwner Owner
	{
		get { return m_Owner; }
		set { m_Owner = value; }
	}

	// 状態に入ったとき
	public virtual void OnEnter()
	{
	}

	// 状態から出るとき
	public virtual void OnExit()
	{
	}
}

/*
 * Moves the rescue helicopter through a small mode cycle: RESCUE flies to Target and switches to
 * WAIT within 20 units, WAIT hovers until MissionController.TouchRescueHeli sets ESCAPE, and
 * ESCAPE flies back to the start position and returns to RESCUE on arrival. DOWN and UP get no
 * handling in Update.
 */
using UnityEngine;

public class ResuceHeli : Enemy 
{
	public enum MODE
	{
		RESCUE = 0,
		DOWN,
		WAIT,
		UP,
		ESCAPE
	}
	
	public MODE Mode;
	
	private Vector3 m_StartPosition;
	
	protected override void Start()
	{
		base.Start();
		m_StartPosition = m_CacheTrans.position;
	}
	
	private void Update()
	{
		if(Mode == MODE.RESCUE)
		{
			MoveToTargetXY(Target.position);
		}
		else if(Mode == MODE.WAIT)
		{}
		else if(Mode == MODE.ESCAPE)
		{
			MoveToTargetXY(m_StartPosition);
		}
	}
	
	private void MoveToTargetXY(Vector3 targetPosition, bool reverse = false)
	{
		{
			// The heli moves forward first and then turns its nose toward the target, or away when
			// reverse is set, so it flies curved paths.
			m_CacheTrans.position += m_CacheTrans.forward * MoveSpeed * Time.deltaTime;
			Quaternion q = m_CacheTrans.rotation;
			// Clearing the quaternion's x and z leaves mostly yaw, keeping the heli level before
			// the turn.
			q.x = 0;
			q.z = 0;
			m_CacheTrans.rotation = q;
			if(!reverse)
				m_CacheTrans.rotation = Quaternion.Slerp(m_CacheTrans.rotation, 
					Quaternion.LookRotation(targetPosition - m_CacheTrans.position),
					RotationSpeed * Time.deltaTime);
			else
				m_CacheTrans.rotation = Quaternion.Slerp(m_CacheTrans.rotation, 
					Quaternion.LookRotation(m_CacheTrans.position - targetPosition),
					RotationSpeed * Time.deltaTime);
			
			if( (m_CacheTrans.position - targetPosition).magnitude < 20.0f )
			{
				if(Mode == MODE.RESCUE)
				{
					Mode = MODE.WAIT;
				}
				else if(Mode == MODE.ESCAPE)
				{
					Mode = MODE.RESCUE;
				}
			}
		}
	}
	
	private void MoveTo(Vector3 targetPosition)
	{
		// Eases toward the target with t = deltaTime * 2, about 0.067 per frame at 30 fps.
		m_CacheTrans.position = Vector3.Slerp(m_CacheTrans.position, targetPosition, Time.deltaTime * 2);
	}
}

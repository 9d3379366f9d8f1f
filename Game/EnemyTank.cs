/*
 * Enemy tank that drives straight ahead and, between moves, runs one timed action at a time. Every
 * m_RotateInterval seconds it turns toward the player's current tank; within 25 units it either
 * fires a single shot or makes a two second turret sweep that fires repeatedly. While a coroutine
 * runs, m_Rotating and m_Shooting block new actions and movement. Update also keeps Target on the
 * current tank and feeds the health ratio to the gauge.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyTank : Enemy
{
	[SerializeField]
	private GameObject m_BulletPrefab;
	
	[SerializeField]
	private float m_ShootInterval = 3f;
	
	// 射撃中に回転をする確率
	[SerializeField]
	private float m_RotationAttackRate = 50f;
	
	// 回転しながら射撃をするときの射撃インターバル
	[SerializeField]
	private float m_RotationShootInterval = 0.1f;
	
	private float m_RotateInterval = 2f;
	
	static readonly float SHOOT_DURATION = 0.2f;
	static readonly float ROTATE_DURATION = 0.2F;
	static readonly float ROTATE_SHOOTING_DURATION = 2f;
	
	private float m_ShootTimer;
	
	private float m_AttackTimer;
	
	[SerializeField]
	private Transform m_HeadTrans;
	
	[SerializeField]
	private Transform m_EmitTrans;
	
	private bool m_Shooting;
	
	private bool m_Rotating;
	
	private float m_RotateTimer;
	
	private int m_MachineGunSE;					// 回転射撃中の機関銃SE
	
	protected override void Start()
	{
		base.Start();
		
		m_IsTank = true;
		
		Target = Singleton<PlayerController>.I.CurrentTank.CacheTrans;
		
		CreateGauge(Color.red);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// A dead tank stops its machine-gun sound, all its coroutines and its gauge, and skips the
		// rest of Update every frame.
		if (m_CurrentHelth <= 0) {
			Singleton<SoundManager>.I.StopSE (m_MachineGunSE);
			StopAllCoroutines();
			DestroyGauge();
			return;
		}
		if(Target == null)
		{
			Target = PlayerController.I.CurrentTank.CacheTrans;
		}
		m_ShootTimer += Time.deltaTime;
		m_RotateTimer += Time.deltaTime;
		
		bool isNear = (Target.position - m_CacheTrans.position).magnitude < 25;
		
		// Turning takes priority over shooting when both timers are due.
		if (m_RotateTimer > m_RotateInterval && m_Shooting == false && m_Rotating == false) {
			
			StartCoroutine(_Rotate());	
		}
		else if (m_ShootTimer > m_ShootInterval && m_Shooting == false && m_Rotating == false && isNear) {

			// Random.Range on ints returns 0 to 99, so a rate of 50 picks the sweep for 50 of 100
			// values and a rate of 100 always picks it.
			if(Random.Range(0, 100) < m_RotationAttackRate)
			{
				StartCoroutine(_RotatingShoot());	
			}
			else
			{
				StartCoroutine(_Shoot());
			}
		}
		else if(m_Rotating == false && m_Shooting == false){
			
			MoveForward();
		}
		
		if(Target != PlayerController.I.CurrentTank.CacheTrans)
		{
			Target = PlayerController.I.CurrentTank.CacheTrans;
		}
		
		UpdateGauge(m_CurrentHelth / m_HealthMax);
	}
	
	void MoveForward()
	{
		m_CacheTrans.position += m_CacheTrans.forward * MoveSpeed * Time.deltaTime;
	}
	
	IEnumerator _Shoot()
	{
		
		m_ShootTimer = 0;
		
		m_Shooting = true;
		
		Instantiate(m_BulletPrefab,
			m_EmitTrans.position,
			Quaternion.LookRotation(m_HeadTrans.forward));
		
		yield return new WaitForSeconds(SHOOT_DURATION);
		
		m_Shooting = false;
		
	}
	
	
	IEnumerator _Rotate()
	{
		
		m_RotateTimer = 0;
		
		m_Rotating = true;
		
		float rotationTimer = 0;
		
		while(rotationTimer < ROTATE_DURATION)
		{
			// Each step waits for the end of the frame, then Slerps by RotationSpeed * deltaTime
			// toward the target, so how far the body turns within 0.2 seconds depends on
			// RotationSpeed.
			yield return new WaitForEndOfFrame();
			rotationTimer += Time.deltaTime;
			
			m_CacheTrans.rotation = Quaternion.Slerp(m_CacheTrans.rotation, Quaternion.LookRotation
				(Target.position - m_CacheTrans.position), 
				RotationSpeed * Time.deltaTime);
		}
		
		m_Rotating = false;
		
	}
	
	IEnumerator _RotatingShoot()
	{
		
		// Only the rotate timer is reset here, so m_ShootTimer is still past the interval when the
		// sweep ends.
		m_RotateTimer = 0;
		
		m_Rotating = true;

		// The key is kept so that this same sound can be stopped when the burst ends or the tank
		// dies.
		m_MachineGunSE = Singleton<SoundManager>.I.PlaySE("MACHINEGUN");
		
		float rotationShootingTimer = 0;
		float rotationTimer = 0;
		
		while(rotationTimer < ROTATE_SHOOTING_DURATION)
		{
			yield return new WaitForEndOfFrame();
			rotationTimer += Time.deltaTime;
			
			m_HeadTrans.rotation = Quaternion.Slerp(m_HeadTrans.rotation, Quaternion.LookRotation
			                                        (Target.position - m_CacheTrans.position), 
			                                        RotationSpeed * Time.deltaTime);
			
			rotationShootingTimer += Time.deltaTime;
			// At most one bullet fires per frame, and the counter restarts at zero instead of
			// carrying the overshoot, so a 2 second sweep at interval 0.1 fires somewhat fewer
			// than 20 bullets.
			if (rotationShootingTimer > m_RotationShootInterval)
			{
				rotationShootingTimer = 0;
				Instantiate(m_BulletPrefab,
				            m_EmitTrans.position,
				            Quaternion.LookRotation(m_HeadTrans.forward));
			}
		}
		
		m_Rotating = false;

		Singleton<SoundManager>.I.StopSE (m_MachineGunSE);
	}
	
	
}

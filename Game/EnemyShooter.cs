/*
 * Enemy that walks toward Target with a walk motion blended with a raised-gun pose, and stops to
 * fire one bullet every m_ShootInterval seconds.
 */
using UnityEngine;
using System.Collections;

public class EnemyShooter : Enemy
{
	[SerializeField]
	private GameObject m_BulletPrefab;
	
	private float m_ShootTimer;
	
	private bool m_Shooting;
	
	[SerializeField]
	private float m_ShootInterval = 1f;
	
	static readonly string MOTION_SHOOT_ACTION_NAME = "up_1gun_action";
	static readonly string MOTION_SHOOT_NAME = "shoot";
	static readonly string WALK_ACTION_NAME = "walk";
	
	static readonly float SHOOT_DURATION = 0.4f;
	
	protected override void Start()
	{
		base.Start();
		
		Target = Singleton<PlayerController>.I.CurrentTank.CacheTrans;
	}
	
	// Update is called once per frame
	void Update () 
	{
		CheckActive();
		if (m_IsPaused) {
			return;
		}
		
		// Example: with an interval of 1 s, once the timer passes 1, _Shoot resets it, and for the
		// next 0.4 s m_Shooting keeps the enemy from moving or animating its walk.
		m_ShootTimer += Time.deltaTime;
		
		if (m_ShootTimer > m_ShootInterval && m_Shooting == false) {
			
			StartCoroutine(_Shoot());
		}
		else if(m_Shooting == false){
			m_Animation.CrossFade(WALK_ACTION_NAME);
			m_Animation.Blend(MOTION_SHOOT_ACTION_NAME);

			MoveToTarget();
		}
		
	}
	
	IEnumerator _Shoot()
	{
		
		m_ShootTimer = 0;
		
		Singleton<SoundManager>.I.PlaySE("SHOT_ENEMY");
		
		m_Shooting = true;
		
		m_Animation.CrossFade(MOTION_SHOOT_NAME);
		
		// The bullet starts two units up and one unit ahead, faces the enemy's forward direction,
		// and is moved to the enemy-bullet layer.
		GameObject bullet = Instantiate(m_BulletPrefab,
			m_CacheTrans.position + Vector3.up * 2 + m_CacheTrans.forward,
			Quaternion.LookRotation(m_CacheTrans.forward)) as GameObject;
		
		bullet.SetLayer(LayerMaskDef.EnemyBullet);
		yield return new WaitForSeconds(SHOOT_DURATION);
		
		m_Shooting = false;
		
	}
}

/*
 * Enemy variant that keeps the base start and collision handling; its _Attack coroutine plays the
 * scream motion for one second, then returns to crawling.
 */
using UnityEngine;
using System.Collections;

public class EnemyNormal : Enemy
{
	static readonly string MOTION_NORMAL = "crawl";
	static readonly string MOTION_ATTACK = "scream";
	
	protected override void Start () {
		base.Start();
	}

	public void OnCollisionEnter(Collision collision)
	{
		base.OnCollisionEnter (collision);
	}
	
	IEnumerator _Attack()
	{
		m_Animation.CrossFade(MOTION_ATTACK);
		yield return new WaitForSeconds(1f);
		m_Animation.CrossFade(MOTION_NORMAL);
	}

}

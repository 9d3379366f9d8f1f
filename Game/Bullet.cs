/*
 * Moves a projectile along its forward axis each frame and destroys it when it collides or once it
 * is farther than Range from its spawn point, spawning the optional effect first.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

	public int ImpactForce = 1000;		// 吹っ飛び力
	public int UpForce;					// 上向きの力

	public float MoveSpeed = 20.0f;

	public int Range = 20;
	public int Damage = 1;

	public GameObject m_Effect;

	private bool m_IsDestroyed = false;
	private Transform m_CacheTrans;

	private Vector3 m_InitPosition;

	void Start () {
		
		m_CacheTrans = transform;
		m_InitPosition = m_CacheTrans.position;
	}
	
	void Update () {
		
		// 一方通行
		m_CacheTrans.position += m_CacheTrans.forward * MoveSpeed * Time.deltaTime;
		
		// 一定の距離から動いていたら消す
		var temp =  (m_InitPosition - m_CacheTrans.position).magnitude;
		if( temp > Range) {
			ToDestroy();
		}
	}

	public void OnCollisionEnter(Collision collision) {
	 
		ToDestroy();
	}

	public void ToDestroy() {
	
		// The flag keeps a range check and a collision in the same frame from spawning the effect
		// twice.
		if( m_IsDestroyed == false) {
			
			m_IsDestroyed = true;
			if( m_Effect != null) {
				Instantiate( m_Effect, gameObject.transform.position, Quaternion.Euler( Vector3.zero));
			}
			
			// 爆発後
			renderer.enabled = false;
			collider.enabled = false;
			
			Destroy(gameObject);
		}
	}
}

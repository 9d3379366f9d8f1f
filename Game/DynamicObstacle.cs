/*
 * Physics prop that is pushed away from a player bullet that hits it, and that can be set burning
 * once. On Start it can spawn a shadow object from EnemyController that is tied to itself.
 */
using UnityEngine;

public class DynamicObstacle : MonoBehaviour {

	private Transform m_CacheTrans;
	private Rigidbody m_RigidBody;
	private Vector3 m_InitPosition;

	public bool m_IsExplosion;
	public bool m_IsShadow = true;

	// Use this for initialization
	void Start () {
		
		m_CacheTrans = transform;
		m_RigidBody = rigidbody;
		
		m_InitPosition = m_CacheTrans.position;


		if( m_IsShadow ){ setShadow();}
	}

	public void OnCollisionEnter(Collision collision) {
		
		// 弾に当たったら、吹き飛ぶ
		if( collision.gameObject.layer == LayerMaskDef.PlayerBullet) {
			
			Bullet __bullet = collision.gameObject.GetComponent< Bullet>();
			if( __bullet != null) {
				
				// The push is the offset between centers times ImpactForce, plus UpForce upward: a
				// bullet 0.5 units behind with ImpactForce 1000 pushes with 500.
				var __velocity = __bullet.ImpactForce * ( m_CacheTrans.position - __bullet.transform.position) + new Vector3( 0f, __bullet.UpForce, 0f);
				m_RigidBody.AddForce( __velocity);
			}
			if( m_IsExplosion ){
				gameObject.AddComponent<ObjectBurner>();
				m_IsExplosion = false;
			}
		}
	}

	private void setShadow(){
		GameObject shadow = (GameObject)Instantiate( EnemyController.GetInstance().getShadowObj(), this.gameObject.transform.position, Quaternion.identity  );
		shadow.transform.parent = Singleton<EnemyController>.I.transform;
		shadow.GetComponent<Shadow>().Init( this.gameObject);
	}
}

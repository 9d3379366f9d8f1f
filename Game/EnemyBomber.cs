/*
 * Enemy that targets the player's tank from the start and destroys itself on contact: touching the
 * tank spawns an explosion and deals 2 damage, while a player bullet only plays a hit sound.
 */
using UnityEngine;

public class EnemyBomber : Enemy {
	
	private static float DAMAGE_TOPLAYER = 2f;

	public GameObject ExplosionPrefab;

	protected override void Start () {
		
		base.Start();
		Target = Singleton<PlayerController>.I.CurrentTank.CacheTrans;
		Singleton<SoundManager>.I.PlaySE( "ZOMBIE_LONG");
	}
	
	public void OnCollisionEnter(Collision collision) {

		// Playerに当たったら、Damage
		if (collision.gameObject == Singleton<PlayerController>.I.CurrentTank.gameObject)
		{
            Instantiate(ExplosionPrefab, m_CacheTrans.position, Quaternion.identity);
			Singleton<PlayerController>.I.CurrentTank.Damage( DAMAGE_TOPLAYER);
			Singleton<SoundManager>.I.PlaySE( "BOMB_S");
			ToDestroy();
		}

		// 弾に当たったら消えます
		if (collision.gameObject.layer == LayerMaskDef.PlayerBullet)
		{

			Singleton<SoundManager>.I.PlaySE("HIT");
			ToDestroy();
		}
	}
}

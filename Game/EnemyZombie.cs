/*
 * Contact with the player's current tank deals it 10 damage, then removes this object.
 */
using UnityEngine;

public class EnemyZombie : MonoBehaviour {

	private static float DAMAGE_TOPLAYER = 10f;

	public void OnCollisionEnter(Collision collision) {

		// Playerに当たったら、Damage
		if( collision.gameObject == PlayerController.I.CurrentTank.gameObject) {
			PlayerController.I.CurrentTank.Damage( DAMAGE_TOPLAYER);
			// Removed without counting a kill.
			Destroy( gameObject);
		}
	}
}

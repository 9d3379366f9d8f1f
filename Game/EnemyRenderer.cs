/*
 * Holds an Enemy reference; both visibility callbacks are empty.
 */
using UnityEngine;

public class EnemyRenderer : MonoBehaviour {

	public Enemy enemy;
	
	void OnBecameVisible()
	{
	}
	
	void OnBecameInvisible()
	{
	}
}

/*
 * Destroys this wreck as soon as the player's current tank is more than 45 units away.
 */
using UnityEngine;

public class EnemyTankDead : MonoBehaviour
{
	static readonly float DESTROY_DISTANCE = 45;
	
	private Transform m_CacheTrans;
	
	void Start () 
	{
		m_CacheTrans = transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if((PlayerController.I.CurrentTank.CacheTrans.position - m_CacheTrans.position).magnitude > DESTROY_DISTANCE)
		{
			Destroy(gameObject);
		}
	}
}

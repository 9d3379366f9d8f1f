/*
 * Ragdoll corpse that spawns a shadow to follow it. It then removes rootObj with a death effect,
 * either one second after start or on first contact with the Wall or Ground layer, whichever comes
 * first.
 */
using UnityEngine;
using System.Collections;

public class EnemyRagDoll : MonoBehaviour
{
	private bool IsDestroy;

	[SerializeField]
	private GameObject rootObj;

	private bool mIsWallHit = false;

	[SerializeField]
	private GameObject mDeadEffect;
	
	private GameObject m_ef;
	
	private float timelimit = 1.0f;
	
	void Start ()
	{
		Init ();
	}

	void Update ()
	{
	
	}

	void Init()
	{
		//1秒後に死体削除
		GameObject shadowObj =(GameObject)Instantiate(Singleton<EnemyController>.GetInstance().getShadowObj(), gameObject.transform.position, Quaternion.identity);
		shadowObj.transform.parent = EnemyController.I.transform;
		shadowObj.GetComponent<Shadow>().Init(gameObject);

		StartCoroutine ("CheckDestroy");
	}

	IEnumerator CheckDestroy()
	{
		bool IsCheck = true;
		float times = 0;
		while(IsCheck){
			times += Time.deltaTime;

			if(times >= timelimit)
			{
				IsDestroy =true;
			}

			// Setting IsDestroy here also keeps the collision handler from destroying a second
			// time.
			if(IsDestroy)
			{
				IsCheck = false;
				ToDestroy();
			}
			yield return null;
		}
	}

	void ToDestroy()
	{
		// Stops the timer when the collision path arrives first; the coroutine was started by
		// name, so it can be stopped by name.
		StopCoroutine ("CheckDestroy");

		// The effect sits one unit above the corpse and is parented to EnemyController rather than
		// rootObj, so destroying rootObj leaves it in place.
		m_ef = (GameObject)Instantiate(mDeadEffect, gameObject.transform.position+Vector3.up, Quaternion.Euler(Vector3.zero));
		m_ef.transform.parent = Singleton<EnemyController>.I.transform;
		Destroy (rootObj.gameObject);
	}

	void OnCollisionStay(Collision collision)
	{
		if(!mIsWallHit)
		{
			if(!IsDestroy)
			{
				if (collision.gameObject.layer == LayerMask.NameToLayer ("Wall") || collision.gameObject.layer == LayerMask.NameToLayer ("Ground")) {
					mIsWallHit = true;
					ToDestroy();
				}
			}
		}
	}
}

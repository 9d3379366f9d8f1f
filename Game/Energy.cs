/*
 * Energy pickup that spins at 30 degrees per second and registers with EnergyController. On pickup
 * it turns off its collider so it cannot be taken twice, plays effects, and heals the current tank
 * after 0.1 s. It then hides itself with the collider restored for reuse.
 */
using UnityEngine;
using System.Collections;

public class Energy : MonoBehaviour
{
	public GameObject EffectPrefab;
	
	public Transform EnergyTankTransform;
	
	private Transform m_CacheTrans;
	
	public Transform CacheTrans {
		get { return m_CacheTrans; }
	}
	
	// Use this for initialization
	public void Start()
	{
		m_CacheTrans = transform;
		EnergyController.I.AddEnergy(this);
	}
	
	public void Update()
	{
		EnergyTankTransform.Rotate(Vector3.up, Time.deltaTime * 30);
	}
	
	public void ToGet()
	{
		StartCoroutine(_ToGet());
	}
	
	IEnumerator _ToGet()
	{
		collider.enabled = false;
		Singleton<SoundManager>.I.PlaySE("HEAL");
		Singleton<SoundManager>.I.PlaySE("ENGINE_2");
		Instantiate(EffectPrefab, m_CacheTrans.position + Vector3.up, Quaternion.identity);
		yield return new WaitForSeconds(.1f);
		PlayerController.I.CurrentTank.Heal(.2f);
		
		gameObject.SetActive(false);
		collider.enabled = true;
		// Passing this pickup keeps the controller from showing the same spot again.
		EnergyController.I.Shuffle(this);
	}
}

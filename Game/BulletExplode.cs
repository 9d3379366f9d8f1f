using UnityEngine;
using System.Collections;

/// <summary>
/// 弾爆発
/// </summary>
public class BulletExplode : MonoBehaviour {

	[SerializeField]
	private GameObject m_EffectHit;

    // Use this for initialization
    void Start()
    {
        // The hit effect shows for 0.2 s and is then hidden; this object itself stays.
        if (m_EffectHit != null)
        {
            m_EffectHit.SetActive(true);
            StartCoroutine(_HideEffectHit());
        }
    }

	// Update is called once per frame
	void Update () {
	
	}

	public IEnumerator _HideEffectHit(){
		yield return new WaitForSeconds( 0.2f);
		if(m_EffectHit != null){
			m_EffectHit.SetActive(false);
		}
	}
}

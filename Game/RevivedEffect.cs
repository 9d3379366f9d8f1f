/*
 * Plays and stops a revive effect made of a heart ring with two glitter systems nested under it.
 * Init must run first: it finds the parts and hides the object.
 */
using UnityEngine;

public class RevivedEffect : MonoBehaviour {

	private ParticleSystem m_HeartRing = null;
	private ParticleSystem m_HeartGlitter = null;
	private ParticleSystem m_HeartGlitterColor = null;

	private Transform m_Halo1 = null;
	private Transform m_Halo2 = null;

	public void Init()
	{
		Transform trans = transform.FindChild("Effect_HeartRing");

		if(trans != null)
		{
			m_HeartRing = trans.GetComponent<ParticleSystem>();	
		}

		if(m_HeartRing != null)
		{
			// The glitter systems are looked up under the heart ring, not under this object.
			trans = m_HeartRing.transform.FindChild("Effect_HeartGlitter");	
		}

		if(trans != null)
		{
			m_HeartGlitter = trans.GetComponent<ParticleSystem>();	
		}

		if(m_HeartRing != null)
		{
			trans = m_HeartRing.transform.FindChild("Effect_HeartGlitterColor");	
		}	

		if(trans != null)
		{
			m_HeartGlitterColor = trans.GetComponent<ParticleSystem>();	
		}

		m_Halo1 = transform.FindChild("Halo1");
		m_Halo2 = transform.FindChild("Halo2");

		gameObject.SetActive(false);
	}

	public void Play()
	{
		// Clearing first makes the effect restart from empty. Play(false) does not start children,
		// so each glitter system is started separately.
		m_HeartRing.Clear();
		m_HeartRing.Play(false);

		m_HeartGlitter.Play(false);
		m_HeartGlitterColor.Play(false);
		
		gameObject.SetActive(true);
	}

	public void Stop()
	{
		// Clear(true) also clears the child systems before everything is stopped and hidden.
		m_HeartRing.Clear(true);
		m_HeartRing.Stop(false);

		m_HeartGlitter.Stop(false);
		m_HeartGlitterColor.Stop(false);

		gameObject.SetActive(false);
	}
}

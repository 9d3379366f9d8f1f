/*
 * Turns an object into burning debris: on start it swaps every child mesh to a shared burned
 * material and spawns an explosion effect, then after three seconds allows removal. Once allowed,
 * a collision with the ground or obstacle layers while IsDestroy is true fades the first child
 * renderer to transparent over half a second and then destroys the object.
 */
using UnityEngine;
using System;
using System.Collections;

public class ObjectBurner : MonoBehaviour
{
	public static readonly string MATERIAL_BURN   = "Material/Burned";
	public static readonly string EFFECT_BURNING  = "Effect/SmallExplosion";
	
	public static readonly float OBJECT_LIFETIME    = 3.0f;
	
	private static Material m_MaterialBurn;
	private float m_Timer;
	
	private bool m_IsDestroy = true;
	
	private bool m_CanDestroy;
	private bool m_HasEffect;
	
	public bool IsDestroy
	{
		get {return m_IsDestroy;}
		set {m_IsDestroy = value;}
	}
	
	private void Start()
	{
		// Loaded once into a static field shared by all burners.
		if(m_MaterialBurn == null)
		{
			m_MaterialBurn = Resources.Load(MATERIAL_BURN) as Material;
		}
		StartCoroutine(ToExplode());
	}
	
	private IEnumerator ToExplode()
	{
		Renderer[] renders = gameObject.GetComponentsInChildren<MeshRenderer>();
		foreach(var render in renders)
		{
			render.material = m_MaterialBurn;
		}
		Instantiate(Resources.Load(EFFECT_BURNING), transform.position, Quaternion.identity);
		m_HasEffect = true;
		
		yield return new WaitForSeconds(OBJECT_LIFETIME);
		m_CanDestroy = true;
	}
	
	private void OnCollisionEnter(Collision collision)
	{
		if(m_HasEffect && m_CanDestroy && m_IsDestroy)
		{	
			if(collision.gameObject.layer == LayerMaskDef.Ground || collision.gameObject.layer == LayerMaskDef.Obstacles)
			{
				ToDestroy();
			}
		}
	}
	
	private void ToDestroy()
	{
		// Only the first renderer found is faded, its material color driven from white to fully
		// clear.
		Renderer r = GetComponentInChildren<Renderer>();
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", Color.white,
			"to" , new Color(0, 0, 0, 0),
			"time" , 0.5f,
			"onupdate" , (Action<Color>)((Color c) => {
				r.material.color = c;
			}),
			"oncomplete" , (Action<Color>)((Color c) => {
				Destroy(gameObject);
			})
		));
	}
}

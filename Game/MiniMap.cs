/*
 * Draws a minimap every second frame: the background scrolls opposite the player's tank, a pool of
 * ten sprite dots marks active hostages in cyan and then active energy pickups in green, and a
 * separate sprite marks the mission heliport. Each target's offset from the tank is scaled by ZOOM
 * and shifted into a square map space where x runs 0 to 136 and y runs -136 to 0, and anything
 * outside it is skipped. Hostages claim dots before energy, and dots left over after both loops
 * are disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class MiniMap : MonoBehaviour 
{
	static readonly int MAP_DISTANCE = 68;
	static readonly float ZOOM = 0.4F;
	
	private int m_FrameCount;
	private int m_CheckInterval = 1;
	
	private Transform	m_CacheTrans;
	[SerializeField] private Transform	m_CacheBackground;
	private Transform	m_PlayerArrow;
	[SerializeField] private exSprite m_Heliport;
	
	private int m_PoolDotCount = 10;
	private List<exSprite> m_DotList = new List<exSprite>();
	private static readonly Color ENERGY_COLOR = new Color(0.0f, 0.75f, 0.0f);
	
	private void Start()
	{
		m_CacheTrans  = this.transform;
		m_PlayerArrow = m_CacheTrans.FindChild("PlayerArrow");
		
		// Dots are created once here and reused, so the pool size caps how many markers can show
		// at once.
		for(int i = 0; i < m_PoolDotCount; i++)
		{
			GameObject go = Instantiate(Resources.Load("GameUI/Dot")) as GameObject;
	        go.name = "dot_" + i;
	        go.transform.parent = m_CacheTrans;
	        go.transform.localPosition = Vector3.forward;
			
			m_DotList.Add(go.GetComponent<exSprite>());
		}
	}
	
	public void UpdatePlayer()
	{
		// Negating the tank's yaw makes the arrow turn on the map the same way the tank turns in
		// the world.
		m_PlayerArrow.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, PlayerController.I.CurrentTank.transform.rotation.eulerAngles.y * -1.0f));
	}
	
	private void Update()
	{
		m_FrameCount++;
		// With an interval of 1 the count must reach 2 before the check passes, so the map
		// refreshes on every second frame.
		if(m_FrameCount > m_CheckInterval)
		{
			m_FrameCount = 0;
			UpdatePlayer();
			
			Vector3	playerPos = PlayerController.I.CurrentTank.transform.position;
			
			// Hostage
			int poolIndex = 0;
			// The background moves by the opposite of the player's scaled position, so the map
			// scrolls under a fixed player arrow; the background's own z is kept.
			Vector3 offset = playerPos.ConvertXZToVector2XY() * -1.0f * ZOOM;
			offset.z = m_CacheBackground.transform.localPosition.z;
			m_CacheBackground.transform.localPosition = offset;
			
			foreach(var hostage in HostageController.I.Hostages)
			{
				if(!hostage.gameObject.activeSelf) continue;
				
				// Example: a hostage 100 units along +X from the tank gives x = 68 + 40 = 108,
				// inside 0..136; at 200 units it gives 148 and is skipped, so markers reach 170
				// world units each way.
				Vector3 t = new Vector2 (MAP_DISTANCE, -1* MAP_DISTANCE) + (hostage.CacheTrans.position - playerPos).ConvertXZToVector2XY() * ZOOM;
				if( t.x < 0 || t.x > MAP_DISTANCE * 2 ) continue;
				if( t.y < -2 * MAP_DISTANCE || t.y > 0 ) continue;
				exSprite dot = m_DotList[poolIndex];
				dot.enabled = true;
				dot.color = Color.cyan;
				dot.offset = t;
				
				poolIndex++;
				// Pool exhausted: no more dots, but the heliport is still updated.
				if( poolIndex == m_PoolDotCount ) break;
			}
			
			// Energy
			foreach(var energy in EnergyController.I.Energies)
			{
				// Checked first because the hostage loop may already have filled every dot.
				if( poolIndex == m_PoolDotCount ) break;
				if(!energy.gameObject.activeSelf) continue;
				
				Vector3 t = new Vector2 (MAP_DISTANCE, -1* MAP_DISTANCE) + (energy.CacheTrans.position - playerPos).ConvertXZToVector2XY() * ZOOM;
				if( t.x < 0 || t.x > MAP_DISTANCE * 2 ) continue;
				if( t.y < -2 * MAP_DISTANCE || t.y > 0 ) continue;
				exSprite dot = m_DotList[poolIndex];
				dot.enabled = true;
				dot.color = ENERGY_COLOR;
				dot.offset = t;
				
				poolIndex++;
				if( poolIndex == m_PoolDotCount ) break;
			}
			
			// Heliport
			{
				Vector3 t = new Vector2 (MAP_DISTANCE, MAP_DISTANCE * -1) + (MissionController.I.Heliport.position - playerPos).ConvertXZToVector2XY() * ZOOM;
				if( t.x < 0 || t.x > MAP_DISTANCE * 2) {
					m_Heliport.enabled = false;
				}
				else if( t.y < -2 * MAP_DISTANCE || t.y > 0 ) {
					m_Heliport.enabled = false;
				}
				else {
					m_Heliport.enabled = true;
					m_Heliport.offset  = t;
				}
			}
			
			// Surplus
			for (; poolIndex < m_PoolDotCount; poolIndex++ )
			{
				m_DotList[poolIndex].enabled = false;
			}
		}
	}
}

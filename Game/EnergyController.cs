/*
 * Owns the pool of energy spots: it hides them all at Start, then keeps the mission's Energy count
 * of them active by showing random ones.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class EnergyController : Singleton<EnergyController>
{
	private int m_Index = -1;
	
	public List<Energy>	Energies = new List<Energy>();

	// Use this for initialization
	public void Start()
	{
		foreach(var energy in Energies)
			energy.gameObject.SetActive(false);
		
		Shuffle();
	}

	public void AddEnergy(Energy energy)
	{
		Energies.Add(energy);
	}

	public void RemoveEnergy(Energy energy)
	{
		Energies.Remove(energy);
	}
	
	public void Shuffle(Energy energy = null)
	{
		var energyCount = MissionController.I.CurrentMission.Energy;
		var tempCount = Energies.Where(c => c.gameObject.activeSelf).Count();
		// One draw is made per missing pickup: with mission Energy 3 and 2 active, one spot is
		// drawn, and a draw that lands on an active spot or on the excluded energy adds nothing
		// that pass.
		for(int i = tempCount; i < energyCount; ++i)
		{
			int rand = Random.Range(0 , Energies.Count);
			// Avoids the spot picked last time, where there is another spot to pick.
			while(m_Index == rand && Energies.Count > 1){
				rand = Random.Range(0 , Energies.Count);
			}
			
			if (energy == null)
			{
				Energies[rand].gameObject.SetActive(true);
				m_Index = rand;
			}
			else if (Energies[rand] != energy)
			{
				Energies[rand].gameObject.SetActive(true);
				m_Index = rand;
			}
		}
	}
}

/*
 * Keeps the list of tanks in the scene and builds the player's chosen tank. Start must run before
 * CreateVehicle, because the new tank is parented to the cached transform.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class VehicleController : Singleton<VehicleController> {

	public Vector3 m_InitPosition;

	public List<Tank> Vehicles = new List<Tank>();

	private Transform m_CacheTrans = null;

	public Transform CacheTrans{
		get{return m_CacheTrans;}
	}

	public void Start()
	{
		m_CacheTrans = transform;
	}

	public void CreateVehicle()
	{
		// Every listed tank's object is destroyed before the selected model is loaded as
		// "Vehicle/Tank" plus the index, placed at m_InitPosition and turned 90° about Y.
		foreach(Tank t in Vehicles)
		{
			Destroy(t.gameObject);
		}

		GameObject vehicle = Instantiate(Resources.Load("Vehicle/Tank" + CustomSaveData.save_field.selectedIndex)as GameObject, m_InitPosition, Quaternion.Euler(new Vector3(0,90,0))) as GameObject;
		vehicle.transform.parent = m_CacheTrans;

		Tank tank = vehicle.GetComponent<Tank>();
		Vehicles.Add(tank);

		int tankIndex = CustomSaveData.save_field.selectedIndex;
		int levelIndex = CustomSaveData.save_field.unlockStatus[tankIndex];
		// Level stats come from the rows for this tank, indexed by its unlock level: with index 2
		// and unlockStatus[2] = 1, the second row with TankIndex 2 is used.
		CharacterList.InnerClass data = App.UI.Characters.Param.Where(c => c.TankIndex == tankIndex).ToArray()[levelIndex];

		tank.SetLevelData(data.Speed, data.Armor);
	}

	public void AddVehicle(Tank vehicle)
	{
		Vehicles.Add(vehicle);
	}

	public void RemoveVehicle(Tank vehicle)
	{
		Vehicles.Remove(vehicle);
	}
}

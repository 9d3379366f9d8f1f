/*
 * Keeps a list of checkpoints that register themselves and returns the one nearest a position; its
 * own GameObject is deactivated on Start.
 */
using UnityEngine;
using System.Collections.Generic;		// Listを使います
using System.Linq;

public class CheckPointController:Singleton<CheckPointController> {

	public List<CheckPoint> CheckPoints = new List<CheckPoint>(1000);

	void Start () {
		gameObject.SetActive(false);
	}

	public void Add(CheckPoint cp) {
	
		CheckPoints.Add(cp);
	}

	public void Remove(CheckPoint checkPoint)
	{
		CheckPoints.Remove(checkPoint);
	}

	public CheckPoint NearByCheckPoint(Vector3 position)
	{
		// The list must be non-empty.
		return CheckPoints.OrderBy(c => (c.transform.position - position).magnitude).ToArray()[0];
	}
}

using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class CheckPointController : Singleton<CheckPointController>
{
	public List<CheckPoint> CheckPoints = new List<CheckPoint>();

	public void Start()
	{
		gameObject.SetActive(false);
	}

	public void Add(CheckPoint checkPoint)
	{
		CheckPoints.Add(checkPoint);
	}

	public void Remove(CheckPoint checkPoint)
	{
		CheckPoints.Remove(checkPoint);
	}

	public CheckPoint NearByCheckPoint(Vector3 position)
	{
		// Throws IndexOutOfRangeException when the list is empty; ties keep insertion order
		// because OrderBy is stable.
		return CheckPoints.OrderBy(c => (c.transform.position - position).magnitude).ToArray()[0];
	}
}

using UnityEngine;
using System.Collections.Generic;		// Listを使います

public class CheckPointController:Singleton<CheckPointController> {

	/// <summary>
	/// 1000 only preallocates capacity; more check points still fit.
	/// </summary>
	public List<CheckPoint> CheckPoints = new List<CheckPoint>(1000);

	void Start () {
	
	}

	public void Add(CheckPoint cp) {
	
		CheckPoints.Add(cp);
	}
}

/*
 * Singleton with no behaviour of its own beyond the base class.
 */
using UnityEngine;

public class DynamicObstaclesController:Singleton<DynamicObstaclesController> {

	void Start () {
	
	}
}

using UnityEngine;

public class CheckPoint : MonoBehaviour {

	private Transform m_CacheTrans;
	
	// Use this for initialization
	void Start () {
		
		// Registers on Start, so the list holds check points in registration order.
		Singleton<CheckPointController>.I.Add(this);
	}
}

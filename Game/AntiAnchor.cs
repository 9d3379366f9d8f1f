/*
 * Pins the local Z position to its Awake value each frame, leaving X and Y free.
 */
using UnityEngine;

public class AntiAnchor : MonoBehaviour
{
	private float m_PosZ;

	private void Awake()
	{
		this.m_PosZ = this.transform.localPosition.z;
	}

	private void Update()
	{
		this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, this.m_PosZ);
	}
}

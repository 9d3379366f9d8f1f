/*
 * Renders a single frame from a camera placed at a target's pose plus fixed position and Euler
 * offsets: Capture enables the camera, waits for the end of the frame, then disables it.
 */
using UnityEngine;
using System.Collections;

public class CacheRenderCamera : Singleton<CacheRenderCamera> {

	public Vector3 DeltaPosition;
	public Vector3 DeltaEulerAngle;					// オイラー角

	private Camera m_Camera;
	private Transform m_CacheTrans;

	void Start () {
		m_Camera = camera;
		m_CacheTrans = transform;
	}

	public void Capture(Transform trans){
		StartCoroutine(_Capture(trans));
	}

	private IEnumerator _Capture(Transform trans){
		m_CacheTrans.position = trans.position + DeltaPosition;
		m_CacheTrans.rotation = Quaternion.Euler( trans.rotation.eulerAngles + DeltaEulerAngle);

		m_Camera.enabled = true;
		yield return new WaitForEndOfFrame();
		m_Camera.enabled = false;
	}
}

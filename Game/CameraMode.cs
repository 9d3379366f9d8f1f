using UnityEngine;

public class CameraMode : Singleton<CameraMode> {

	public Vector3 Offset;
	public float RotationSpeed;

	private Transform m_CacheTrans;
	private Vector3 m_InitEuler;

	// Use this for initialization
	protected override void Init (){
		base.Init ();
		// Rotation captured once here; Update keeps its tilt, turns it about the vertical axis at
		// RotationSpeed degrees a second and pins the position to Offset.
		m_InitEuler = transform.rotation.eulerAngles;
	}

	// Use this for initialization
	void Start () {
		m_CacheTrans = transform;
	}
	
	// Update is called once per frame
	void Update () {
		m_CacheTrans.position = Offset;
		Vector3 temp = m_CacheTrans.rotation.eulerAngles;
		temp.y += Time.deltaTime * RotationSpeed;
		m_CacheTrans.rotation = Quaternion.Euler( m_InitEuler.x, temp.y, m_InitEuler.z);
	}
}

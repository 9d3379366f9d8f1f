/*
 * Each LateUpdate sets this camera's normalized viewport rect to the screen area between two
 * world-space corner markers, as seen by the source camera. It also sets the orthographic size to
 * fullSize times that rect's height.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour {

	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	private Camera mCam;

	void Start () {
		mCam = camera;
		if( sourceCamera == null) { sourceCamera = Camera.main; }
	}

	void LateUpdate () {
		if( topLeft != null && bottomRight != null) {
			Vector3 __tl = sourceCamera.WorldToScreenPoint( topLeft.position);
			Vector3 __br = sourceCamera.WorldToScreenPoint( bottomRight.position);

			// Screen y grows upward, so the bottom-right marker gives the rect's lower edge.
			Rect __rect = new Rect( __tl.x / Screen.width, __br.y / Screen.height,
				( __br.x - __tl.x) / Screen.width, ( __tl.y - __br.y) / Screen.height);

			float __size = fullSize * __rect.height;

			if( __rect != mCam.rect) { mCam.rect = __rect; }
			if( mCam.orthographicSize != __size) { mCam.orthographicSize = __size; }
		}
	}
}

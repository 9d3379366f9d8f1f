/*
 * Base for characters that own a screen-space health gauge. Awake caches components and the start
 * position, and CreateGauge instantiates the gauge prefab under GameUI. UpdateGauge places the
 * gauge from the main camera's viewport position and scales its bar by rate. SetGaugeSetting
 * supplies the offset and depth that UpdateGauge uses, so it should be called before UpdateGauge.
 */
using UnityEngine;

public class CharacterBase : MonoBehaviour {

	protected Transform m_GaugeTrans;
	protected exSpriteBorder m_GaugeContent;

	protected Transform m_MessageTrans;
	protected exSpriteFont m_MessageContent;

	protected Transform m_CacheTrans;
	public Transform CacheTrans{
		get{return m_CacheTrans;}
	}

	protected Rigidbody m_RigidBody;
	protected Animation m_Animation;

	// Statics
	public static readonly string m_GaugePrefabPath = "GameUI/Gauge";

	public static readonly string m_MessagePrefabPath = "GameUI/Message";

	protected Vector3 m_InitPosition;
	protected Vector3 m_ViewPortDelta;
	protected int m_ViewPortOrder;

	protected virtual void Awake () {
		
		m_CacheTrans = transform;
		m_RigidBody = rigidbody;
		m_Animation = animation;

		m_InitPosition = m_CacheTrans.position;
	}

	public void CreateGauge(Color color) {
	
		GameObject __obj = Instantiate( Resources.Load( m_GaugePrefabPath)) as GameObject;
		m_GaugeTrans = __obj.transform;
		m_GaugeContent = m_GaugeTrans.FindChild( "Content").GetComponent<exSpriteBorder>();
		m_GaugeContent.scale = Vector2.one;
		m_GaugeContent.color = color;
		m_GaugeTrans.parent = GameUI.I.transform;
		m_GaugeTrans.localPosition = new Vector3( 0f, 0f, 1f);
	}

	public void DestroyGauge(){
		if( m_GaugeTrans  != null ){ Destroy(m_GaugeTrans.gameObject); }
	}

	public void SetGaugeSetting(Vector3 viewPortDelta, int viewPortOrder) {
		m_ViewPortDelta = viewPortDelta;
		m_ViewPortOrder = viewPortOrder;
	}

	public void UpdateGauge( float rate) {
	
		if( m_GaugeTrans != null) {
			Vector3 __vp = Camera.main.WorldToViewportPoint(transform.position);
			// Subtracting 0.5 centers the viewport coordinates, so a character at screen center
			// maps to 0,0 before the offset is applied.
			__vp = __vp + m_ViewPortDelta - new Vector3( 0.5f, 0.5f, 0f);

			// Converts to a UI space 480 units tall, with the width following the aspect ratio: on
			// 1920x1080, x spans about ±426 and y spans ±240.
			__vp.x *= 480f * ( (float)Screen.width / Screen.height );
			__vp.y *= 480f;

			__vp.z = m_ViewPortOrder;
			m_GaugeTrans.localPosition = __vp;

			Vector2 __scl = m_GaugeContent.scale;
			__scl.x = rate;
			m_GaugeContent.scale = __scl;
		}
	}

	public void CreateMessage(){}

	public void FadeDestroy() {
	
		Material __mat = renderer.material;
		__mat.shader = Shader.Find( "Mobile/Particles/");
	}

	public void CreateExplosion(){}
}

 /*
  * Controls one player tank. SetDirection collects steering samples, which Move averages in
  * FixedUpdate to turn the tank and set its velocity, while Update fires toward the direction set
  * by Emit. Collisions and triggers apply damage, spark and smoke effects, and pickups.
  * ToRideVehicle and ToTakeOffVehicle switch the tank between the tank the player is riding and a
  * parked vehicle, using m_IsActive. Every tank registers itself with VehicleController in Start.
  */
 using UnityEngine;
 using System.Collections;
 using System.Collections.Generic;
 
 public class Tank : CharacterBase {

	[SerializeField]
 	private float m_MoveSpeed = 8.0f;
	[SerializeField]
 	private float m_RotationSpeed = 10f;
	[SerializeField]
	private bool m_IsMachineGun = false;
	private bool m_IsDead = false;
 	private bool m_IsActive = false;


 	private static float EMIT_SPARCLE_DELTA 	= 0.1f;
 	/// <summary>
 	/// Damage flashes and shakes the camera only for amounts strictly above this value, so
 	/// scratches and enemy contact (0.01) don't flash, while an enemy bullet (0.5) does.
 	/// </summary>
 	private static float DAMAGE_SCRATCH 		= 0.099999994f;
 	private static float DAMAGE_ENEMY 			= 0.01f;
 	private static float DAMAGE_ENEMY_BULLET 	= 0.5f;

	private static readonly string m_SparcleEffectPath 			= "Effect/Sparks";
	private static readonly string m_DamageEffectPath 			= "Effect/DamageSmoke";

	private Tank m_RideToTank = null;


	[SerializeField]
	private float m_HealthMax = 10.0f;
	private float m_CurrentHealth = 10.0f;

	[SerializeField]
	private string m_BgmKey;

	[SerializeField]
	private string m_DoorSeKey;

	[SerializeField]
	private string m_EngineSeKey;

	// 戦車撃つやつ
	public string CarName;
    public GameObject BulletPrefab;


    public float Interval;

    private float m_Timer;
    public bool DualShot;
    public Transform m_EmitPoint;
    public Transform m_EmitPointSecondary;
    public float DualShotInterval = 0.1f;

    public Transform m_Tower;


	private Vector3 m_EmitDirection = Vector3.zero;

	private float m_RideChangeDuration = 1.0f;

	public float CameraHeight = 10f;
	public float m_CurrentSpeed = 0f;
	public float m_Torque = 4f;
	public GameObject m_RingEffect;

	/// <summary>
	/// Size of the rolling window of steering samples that Move averages; a larger value gives
	/// smoother, slower turning.
	/// </summary>
	public int m_InputSampleCount = 30;

	private List<Vector3> m_Directions = new List<Vector3>();
	private float m_TimeEmitSparcle = 0;

	/// <summary>
	/// Keeps the collider off and the body kinematic after the player leaves this tank, until the
	/// new tank is more than 15 units away.
	/// </summary>
	private bool m_JustTakeOff = false;

	private float m_ExtraSpeedRate = 1.0f;

	private int m_DamageLevel = 0;
	private GameObject m_DamageSmoke = null;

	[SerializeField]
	private GameObject m_StaticShadow = null;

	[SerializeField]
	private Renderer[] m_TankRenderers = null;

	[SerializeField]
	private Shader m_DamageShader = null;

	private Shader[] m_DefaultShaders = null;

	public float m_ExtraSpeedRateMax;
	private float m_ExtraSpeedTimer = 0f;

	public float CurrentHealth
	{
		get{return m_CurrentHealth;}
	}

	public bool IsDead
	{
		get
		{
			return m_IsDead;
		}
	}

 	// Use this for initialization
 	public void Start () {

 		m_CurrentHealth = m_HealthMax;

 		if(gameObject.tag == "InitialVehicle")
 		{
 			Singleton<PlayerController>.I.CurrentTank = this;
 			ToRideVehicle();
 		}

 		// Shaders are cached by renderer index so _DamageColor can restore each one after the red
 		// flash.
 		m_DefaultShaders = new Shader[m_TankRenderers.Length];
 		int i = 0;
		foreach(Renderer r in m_TankRenderers)
 		{
 			m_DefaultShaders[i] = r.material.shader;
 			++i;
 		}

 		Singleton<VehicleController>.I.AddVehicle(this);
 	}


 	/// <summary>
 	/// Sets both the maximum and the current health, so this also refills health.
 	/// </summary>
 	public void SetLevelData(float speed, float healthMax)
 	{
 		m_HealthMax = healthMax;
 		m_CurrentHealth = healthMax;
 		m_MoveSpeed = speed;
 	}

 	public void OnCollisionStay(Collision collision)
 	{
 		if(collision.gameObject.layer == LayerMaskDef.Wall
 		&& m_IsDead == false
 		&& m_IsActive == true
 		&& collision.contacts.Length > 0)
 		{
 			// Every wall contact goes through EmitSparcle, which throttles it to roughly ten
 			// sparks a second at 0.099999994 damage each, or about 1 health per second while
 			// grinding.
 			EmitSparcle(collision.contacts[0].point);
 		}
 	}

	public void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.layer == LayerMaskDef.Enemy)
		{
			Damage(DAMAGE_ENEMY);
		}

		if(collision.gameObject.layer == LayerMaskDef.EnemyBullet)
		{
			Damage(DAMAGE_ENEMY_BULLET);
		}
	}

	public void Damage(float damage)
	{
		m_CurrentHealth-=damage;
		// The clamp keeps health within 0 to max. The m_IsDead guard makes ToDead run only once,
		// although effects still update afterwards.
		m_CurrentHealth = Mathf.Clamp(m_CurrentHealth, 0, m_HealthMax);

		CreateDamageEffect();

		if(m_CurrentHealth <= 0 && m_IsDead == false)
		{
			ToDead();
		}

		if(damage > DAMAGE_SCRATCH)
		{
			StartCoroutine(_DamageColor());
			Singleton<PlayerController>.I.CameraShake();
		}
	}

	public IEnumerator _DamageColor()
	{
		// Swaps every renderer to the damage shader tinted red for 0.1 s, then restores the cached
		// shaders; dead tanks skip this.
		if(m_IsDead) yield break;

		int i = 0;
 		foreach(Renderer r in m_TankRenderers)
 		{
 			r.material.shader = m_DamageShader;
 			r.material.SetColor("_EmisColor", Color.red);
 			++i;
 		}

 		yield return new WaitForSeconds(0.1f);

 		i = 0;
 		foreach(Renderer r in m_TankRenderers)
 		{
 			r.material.shader = m_DefaultShaders[i];
 			++i;
 		}
	}

	public void CreateDamageEffect()
	{
		// Smoke escalates one step per call: with max health 10, falling to 4 sets level 1, and
		// falling below 1 sets level 2.
		if(m_DamageLevel == 0 && GetHealthRatio() < 0.5f)
		{
			m_DamageLevel = 1;
			EmitDamageEffect();
		}
		else if(m_DamageLevel == 1 && GetHealthRatio() < 0.1f)
		{
			m_DamageLevel = 2;
			EmitDamageEffect();
		}
	}

	private void EmitDamageEffect()
	{
		if(m_DamageSmoke != null)
			Destroy(m_DamageSmoke);

		// Loads "Effect/DamageSmoke_1" or "_2" after destroying the previous smoke, and parents it
		// to the tank so it follows.
		string path = m_DamageEffectPath + "_" + m_DamageLevel;
		m_DamageSmoke = Instantiate(Resources.Load(path), m_CacheTrans.position, Quaternion.identity) as GameObject;
		m_DamageSmoke.transform.parent = m_CacheTrans;
	}

 	public void EmitSparcle(Vector3 position)
 	{
 		if(Time.time - m_TimeEmitSparcle > EMIT_SPARCLE_DELTA)
 		{
 			m_TimeEmitSparcle = Time.time;
 			Damage(DAMAGE_SCRATCH);
			Instantiate(Resources.Load(m_SparcleEffectPath), position+Vector3.up, Quaternion.identity);
			Singleton<SoundManager>.I.PlaySE("SCRATCH");
 		}
 	}

 	public void OnTriggerEnter(Collider collider)
 	{
 		// Pickups and rescues are handled only while the tank is ridden and alive.
 		if(m_IsActive == false || m_IsDead == true) return;

 		if(collider.gameObject.layer == LayerMaskDef.Hostage)
 		{
 			Hostage hostage = collider.GetComponent<Hostage>();
 			hostage.StartRescue();

 		}
 		else if(collider.gameObject.layer == LayerMaskDef.CheckPoint)
 		{
 			Singleton<MissionController>.I.TouchRescueHeli();
 		}
 		else if(collider.gameObject.layer == LayerMaskDef.Energy)
 		{
 			collider.GetComponent<Energy>().ToGet();
 		}
 	}

 	public void OnTriggerExit(Collider collider)
 	{
 		// Unlike entry, exit is not gated, so leaving a hostage always stops the rescue.
 		if(collider.gameObject.layer == LayerMaskDef.Hostage)
 		{
 			Hostage hostage = collider.GetComponent<Hostage>();
 			hostage.StopRescue();
 		}
 	}

 	public void ToRideVehicle()
 	{
 		m_IsActive = true;
 		Singleton<PlayerController>.I.CurrentTank = this;

 		collider.isTrigger = false;
 		// Boarding makes the collider solid and hands the body to physics; the door and engine
 		// sounds play 0.2 s apart.
 		m_RigidBody.isKinematic = false;
 		Singleton<SoundManager>.I.FadeBGM(m_BgmKey, 0.2f);
 		StartCoroutine(PlayChangeSE());
 	}

 	private IEnumerator PlayChangeSE()
 	{
		Singleton<SoundManager>.I.PlaySE(m_DoorSeKey);
		yield return new WaitForSeconds(0.2f);
		Singleton<SoundManager>.I.PlaySE(m_EngineSeKey);
 	}

 	public void ToTakeOffVehicle()
 	{
 		m_IsActive = false;
 		m_Directions.Clear();

 		m_RingEffect.gameObject.SetActive(true);
 		// The parked tank's collider is disabled and its body made kinematic; Move re-enables them
 		// once the new tank is far enough away.
 		collider.isTrigger = true;
 		collider.enabled = false;
 		m_JustTakeOff = true;

 		m_RigidBody.isKinematic = true;
 	}

 	public Vector3 GetVelocity()
 	{
 		Vector3 direction = Vector3.zero;

 		foreach(Vector3 d in m_Directions)
 		{
 			direction+=d;
 		}

 		direction /= m_Directions.Count;
 		direction.y = 0;

 		return direction * m_CurrentSpeed;
 	}

 	public float GetHealthRatio()
 	{
 		return m_CurrentHealth/m_HealthMax;
 	}

 	private void ExtraSpeed(Vector3 direction)
 	{
 		// Input that is strong on any axis counts as boosting. Every 0.2 s of boosting raises the
 		// rate by 1% of itself (1.0, 1.01, 1.0201, and so on) up to m_ExtraSpeedRateMax; otherwise
 		// it falls by 0.05 per call, down to a floor of 1.0.
 		if(direction.x > 0.55f || direction.x < -0.55f
 		|| direction.y > 0.95f || direction.y < -0.95f
 		|| direction.z > 0.95f || direction.z < -0.95f)
 		{
 			m_ExtraSpeedTimer+=Time.deltaTime;
 			float speed = m_ExtraSpeedRate;
 			if(m_ExtraSpeedTimer >= 0.2f)
 			{
 				m_ExtraSpeedTimer = 0;
 				speed+=0.01f*m_ExtraSpeedRate;
 			}

 			if(speed >= m_ExtraSpeedRateMax)
 			{
 				speed = m_ExtraSpeedRateMax;
 			}

 			m_ExtraSpeedRate = speed;
 		}
 		else
 		{
 			m_ExtraSpeedRate-=0.05f;
 			if(m_ExtraSpeedRate <= 1.0f)
 			{
 				m_ExtraSpeedRate = 1.0f;
 			}
 		}
 	}

 	public void SetDirection(Vector3 direction)
 	{
 		ExtraSpeed(direction);
 		m_Directions.Add(direction);
 		// Every sample refills the speed to the base value, which Move then decays. The oldest
 		// sample is dropped once the list exceeds m_InputSampleCount.
 		m_CurrentSpeed = m_MoveSpeed;

 		if(m_Directions.Count > m_InputSampleCount)
 		{
 			m_Directions.RemoveAt(0);
 		}
 	}

 	public void Emit(Vector3 emitDirection)
 	{
 		m_EmitDirection = emitDirection;
 	}

 	void Update()
 	{
 		Fire();
 	}

 	void FixedUpdate()
 	{
 		Move();
 	}

 	private void ToDead()
 	{
 		Singleton<SoundManager>.I.PlaySE("BOMB");

 		m_IsDead = true;
 		m_StaticShadow.gameObject.SetActive(false);

 		// The wreck leaves play: it is moved to the obstacle layer, burned without being
 		// destroyed, and released to gravity with an upward force of 1000.
 		this.gameObject.SetLayer(LayerMaskDef.DynamicObstacles);
 		ObjectBurner burner = gameObject.AddComponent<ObjectBurner>();
 		burner.IsDestroy = false;
 		m_RigidBody.useGravity = true;
 		m_RigidBody.constraints = RigidbodyConstraints.None;
 		m_RigidBody.AddForce(Vector3.up*1000);
 	}

	private void Fire()
	{
		if(m_EmitDirection == Vector3.zero)
			return;

		if(m_Tower == null)
		{
			return;
		}

		m_Tower.rotation = Quaternion.LookRotation(m_EmitDirection);

		// The reload timer advances only while a fire direction is set. It resets on each shot, so
		// shots come roughly every Interval seconds.
		m_Timer += Time.deltaTime;

		if(m_Timer > this.Interval)
		{
			m_Timer = 0f;

			if(m_IsMachineGun)
			{
				Singleton<SoundManager>.I.PlaySE("EMIT_SHORT");
			}
			else
			{
				Singleton<SoundManager>.I.PlaySE("EMIT");
			}

			var b = (Instantiate(BulletPrefab, m_EmitPoint.position, Quaternion.LookRotation(m_EmitDirection)) as GameObject);
			b.SetLayer(LayerMaskDef.PlayerBullet);

			if(DualShot)
			{
				var b2 = (Instantiate(BulletPrefab, m_EmitPointSecondary.position, Quaternion.LookRotation(m_EmitDirection)) as GameObject);
				b2.SetLayer(LayerMaskDef.PlayerBullet);
			}
		}
	}

 	private void Move()
 	{
 		if(m_JustTakeOff)
 		{
 			// This check runs even for inactive tanks. It reactivates physics once the player's
 			// current tank is more than 15 units away.
 			float distance = (CacheTrans.position - Singleton<PlayerController>.I.CurrentTank.CacheTrans.position).magnitude;
 			if(distance > 15f)
 			{
 				m_JustTakeOff = false;
 				collider.enabled = true;
 				m_RigidBody.isKinematic = false;
 			}
 		}

 		if(m_IsActive == false || m_IsDead == true) return;

 		if(m_CurrentSpeed > 0)
 		{
 			// Without new input, the speed decays by m_Torque per second; a speed of 8 with a
 			// torque of 4 stops after 2 s.
 			m_CurrentSpeed-=Time.deltaTime * m_Torque;
 		}

		Vector3 direction = Vector3.zero;

		foreach(Vector3 d in m_Directions)
		{
			direction+=d;
		}

		// An empty sample list gives NaN here; the IsNaN checks keep that from the rotation and the
		// velocity.
		direction /= m_Directions.Count;

		direction.y = 0;



		if(direction != Vector3.zero && !float.IsNaN(direction.x))
		{
			m_RigidBody.MoveRotation(Quaternion.Slerp(m_CacheTrans.rotation, Quaternion.LookRotation(direction, Vector3.up), Time.deltaTime * m_RotationSpeed));
		}

		if(m_CurrentSpeed > 0 && m_IsActive)
		{

			// Flooring makes the boost take effect in whole steps: 8 × 1.01 is still 8, while 8 ×
			// 1.125 becomes 9.
			float speed = Mathf.Floor(m_CurrentSpeed*m_ExtraSpeedRate);
			direction*= speed;

			if(float.IsNaN(direction.x)) return;

			m_RigidBody.velocity = direction;
		}
 	}

 	public void Heal(float rate)
 	{
 		// Rate is a fraction of the maximum health. Healing also resets the smoke level, so smoke
 		// can reappear on the next damage.
 		m_CurrentHealth+=m_HealthMax*rate;
 		m_CurrentHealth = Mathf.Clamp(m_CurrentHealth, 0, m_HealthMax);
 		m_DamageLevel = 0;

 		if(m_DamageSmoke != null)
			Destroy(m_DamageSmoke);
 	}

 	public void ToDie()
 	{
 		// This only leaves the tank at 0.1 health; ToDead runs when a later hit takes health to
 		// zero.
 		m_CurrentHealth = 0.1f;
 	}
 }

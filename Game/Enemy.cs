/*
 * Enemy that registers with EnemyController, walks forward, and steers toward or away from the
 * player's current tank. Every 0.2 seconds CheckActive measures the distance to the tank. Beyond
 * 100 units the enemy is removed without scoring; beyond 40, or while the tank is dead, it is
 * paused with physics and animation off. It dies from player bullets or a fast ram. Death either
 * swaps in a ragdoll and effect and then destroys the object, or, for tanks, adds burning
 * components and deregisters the enemy while leaving the object alive.
 */
using UnityEngine;
using System.Linq;

public class Enemy : CharacterBase {
	
	public Transform Target;							// 追跡するターゲット

	public float MoveSpeed = 2f;						// 移動速度
	public float RotationSpeed = 0.5f;					// 回転速度
	
	public GameObject RagDollPrefab;					// RagDoll用プレハブ

	[SerializeField]
	private GameObject m_DeadEffect;						// 死んだときのエフェクト

	[SerializeField]
	protected float m_HealthMax = 1f;					// 最大H
	protected bool m_IsPaused;							// 休止フラグ
	protected float m_CurrentHelth;						// 現在のH
	
	protected bool m_IsDead;							// 死んだかどうか
	
	[SerializeField]
	protected bool m_IsTank;							// 攻撃してくるかどうか
	public bool IsTank{
		get{return m_IsTank;}
	}

	[SerializeField]
	protected bool m_IsBoss;							// ボスかどうか
	public bool IsBoss{
		get{return m_IsBoss;}
		set{m_IsBoss = value;}
	}

	[SerializeField]
	protected int m_Score;								// スコア
	public int Score{get{return m_Score;}}

	/// <summary>
	/// Must be set by whoever spawns the enemy, because ToDestroy and the tank death path both call
	/// into it.
	/// </summary>
	private EnemyGenerator m_Generator;					// 作った主
	public EnemyGenerator Generator{get{return m_Generator;} set{m_Generator = value;}}

	[SerializeField]
	protected string m_SEHit = "HIT";					// ヒット時SE

	public bool m_IsEscape;
	
	private static readonly float TARGET_DETECTION_INTERVAL = 0.2f;
	private static readonly float OBJECT_PAUSE_DISTANCE = 40f;
	private static readonly float OBJECT_DESTROY_DISTANCE = 100f;

	/// <summary>
	/// Accumulates frame time, and the checks run only when it passes the interval, so distance
	/// tests happen about five times a second rather than every frame.
	/// </summary>
	private float m_DetectTimer;
        GameObject m_ef;

	protected virtual void Start () {
		Singleton<EnemyController>.I.AddEnemy(this);
		m_CurrentHelth = m_HealthMax;
	}
	
	void Update () {

		CheckActive ();				// 敵の状態チェックを行う
		// Paused enemies still run CheckActive, so they can wake when the tank comes back within
		// range.
		if (m_IsPaused)
		{ return; }

		MoveToTarget ();			// プレイヤーに向かって移動
		
	}

	protected virtual void CheckActive(){
		
		m_DetectTimer += Time.deltaTime;
		if (m_DetectTimer > TARGET_DETECTION_INTERVAL)
		{
			m_DetectTimer = 0f;
			float temp = (Singleton<PlayerController>.I.CurrentTank.CacheTrans.position - m_CacheTrans.position).magnitude;
			if (temp > OBJECT_DESTROY_DISTANCE)
			{
                Singleton<EnemyController>.I.RemoveEnemy(this);
                // Passing false skips the beat count and the kill total, so culled enemies do not
                // score.
                ToDestroy(false);
			}
			else if (temp > OBJECT_PAUSE_DISTANCE || Singleton<PlayerController>.I.CurrentTank.IsDead){
				Pause();
			}else{
				// Resuming turns kinematic off again so physics applies, undoing Pause.
				m_IsPaused = false;
				if (m_RigidBody.isKinematic)
                {
                    m_RigidBody.isKinematic = false;
                }
                m_Animation.Play ();
            }
			Target = Singleton<PlayerController>.I.CurrentTank.CacheTrans;
		}
	}

	public void Pause(){
		
		m_IsPaused = true;
        m_RigidBody.isKinematic = true;
        m_Animation.Stop ();
	}

	protected virtual void MoveToTarget(){

		// 前方に移動
		m_CacheTrans.position += m_CacheTrans.forward * MoveSpeed * Time.deltaTime;
		
		// ターゲットが消えた時の処理
		if (Target == null) {
			Target = Singleton<PlayerController>.I.CurrentTank.CacheTrans;
		}else if( !Target.gameObject.activeSelf) {
			Target = Singleton<PlayerController>.I.CurrentTank.CacheTrans;
		}
		
		// 回転させない
		var temp = m_CacheTrans.rotation;
		temp.x = 0f;
		temp.z = 0f;
		m_CacheTrans.rotation = temp;
		
		// ターゲットまでのベクトル
		var targetDirection = Target.position;
		
		// 追跡
		if(!m_IsEscape){
			// Slerp with RotationSpeed times deltaTime turns a fraction of the remaining angle
			// each frame: with 0.5 at 60 fps that is about 0.8% per frame, so turning is gradual.
			m_CacheTrans.rotation = Quaternion.Slerp(m_CacheTrans.rotation, Quaternion.LookRotation( targetDirection - m_CacheTrans.position), RotationSpeed * Time.deltaTime);
		}

		// 逃げる場合はターゲットの逆のベクトルを使用
		else{
			// Looking from the target to itself points the forward axis away, so the forward move
			// carries the enemy off.
			m_CacheTrans.rotation = Quaternion.Slerp(m_CacheTrans.rotation, Quaternion.LookRotation( m_CacheTrans.position-targetDirection), RotationSpeed * Time.deltaTime);
		}
		
	}
	
	// 死んだらＲａｇＤｏｌｌと入れ替える
	public GameObject CreateRagDoll(){

		// ＲａｇＤｏｌｌ用プレハブが指定されているなら
		GameObject __ragdoll = null;
		if (RagDollPrefab != null)
        {
            __ragdoll = Instantiate(RagDollPrefab, m_CacheTrans.position, m_CacheTrans.rotation) as GameObject;
            __ragdoll.transform.parent = Singleton<EnemyController>.I.CacheTrans;
        }
		
		// Null when no prefab is set.
		return __ragdoll;
	}

	public void Damage( Vector3 velocity) {
		
		GameObject __ragdoll = CreateRagDoll();
		Transform __root = __ragdoll.transform.FindChild( "biped");
		// The horizontal push is the tank's velocity times 1000, while the vertical part is fixed
		// at 10000, so every ram launches the ragdoll upward by the same amount.
		Vector3 __velocity = velocity * 1000;
		__velocity.y = 10000f;
		__root.rigidbody.AddForce(__velocity);

        m_ef = (GameObject)Instantiate(m_DeadEffect, this.gameObject.transform.position + Vector3.up, Quaternion.Euler(Vector3.zero));
        m_ef.transform.parent = Singleton<EnemyController>.I.transform;
        ToDestroy();
	}

	public void OnCollisionEnter(Collision collision) {

		// Playerが扱う弾に当たったら、Damage
		if( collision.gameObject.layer == LayerMaskDef.PlayerBullet) {

			Bullet __bullet = collision.gameObject.GetComponent< Bullet>();
			Singleton<SoundManager>.I.PlaySE( m_SEHit);
			
			// Damageを受ける
			m_CurrentHelth -= __bullet.Damage;
			// Clamped at zero so health never goes negative; with the default max of 1 and a
			// Damage 1 bullet, one hit kills.
			m_CurrentHelth = Mathf.Max(0f, m_CurrentHelth);
            
			// 死んだら、消えます
			if (m_CurrentHelth <= 0f && m_IsDead == false) {
				m_IsDead = true;				// 二重にカウントしないように念のため
				
				// 撃ってこないタイプ(ゾンビ)なら、主戦力でHPが低いので、１発で４散
				if( !m_IsTank) {
					
					// RagDoll用プレハブが指定されているなら
					GameObject __ragdoll = CreateRagDoll();

					// 衝撃の方向を取る
					var __velocity = __bullet.ImpactForce * ( m_CacheTrans.position - __bullet.transform.position) + new Vector3( 0f, __bullet.UpForce, 0f);
					__velocity.y = 10000f;
					
					if( __ragdoll != null) {
						Transform __root = __ragdoll.transform.FindChild( "biped");
						__root.rigidbody.AddForce(__velocity);
					}

                    m_ef = (GameObject)Instantiate(m_DeadEffect, this.gameObject.transform.position + Vector3.up, Quaternion.Euler(Vector3.zero));
                    m_ef.transform.parent = Singleton<EnemyController>.I.transform;

					ToDestroy();
				}
				// 撃ってくるタイプ(タンク)なら、火柱を上げて、ドンドン燃えます
				else {
					// The tank is not destroyed here; it is removed from its generator and
					// EnemyController and counted directly, without the totalKill increment
					// that ToDestroy does.
					gameObject.AddComponent<ObjectBurner>();
					gameObject.AddComponent<EnemyTankDead>();
					if(m_IsBoss){
						App.Sound.FadeBGM("CAR_03",1f,SoundManager.SOUND_KIND.BGM_00);
					}

					m_Generator.RemoveFromEnemy(gameObject);
					Singleton<EnemyController>.I.RemoveEnemy(this);
					Singleton<PlayerController>.I.AddBeatCount(this);
				}
			}
		}
		// ターゲットにぶつかったら、Damage
		else if( collision.gameObject.layer == LayerMaskDef.Player) {
			if( RagDollPrefab != null){
				// Only an impact faster than 5 units per second kills, and only when a ragdoll
				// prefab exists.
				if(collision.relativeVelocity.magnitude > 5f && m_IsDead == false){
					m_IsDead = true;				// 二重にカウントしないように念のため
					Damage(Singleton<PlayerController>.I.CurrentTank.GetVelocity());
				}
				Singleton<SoundManager>.I.PlaySE( m_SEHit);
			}
		}
	}

	/// <summary>
	/// Shared exit that deregisters from the generator and EnemyController. When isBeat is true it
	/// counts the kill for the player and in the saved total, then destroys the object.
	/// </summary>
	protected virtual void ToDestroy( bool isBeat = true) {

		m_Generator.RemoveFromEnemy(gameObject);
		Singleton<EnemyController>.I.RemoveEnemy(this);
		if(isBeat){
			Singleton<PlayerController>.I.AddBeatCount(this);
			CustomSaveData.save_field.totalKill ++;
		}
		
		Destroy(gameObject);
	}

	void OnDestroy() {
		
		// Removes the gauge, which is parented under GameUI and would otherwise outlive the enemy.
		if( m_GaugeTrans  != null ){ Destroy(m_GaugeTrans.gameObject); }
	}
}

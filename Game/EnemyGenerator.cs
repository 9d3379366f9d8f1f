/*
 * Spawns enemy waves or a single boss when the player's current tank enters this object's trigger.
 * Each generator registers with EnemyController in Start and tracks the enemies it spawned.
 * Spawned enemies point back through Generator and are dropped with RemoveFromEnemy. Only an empty
 * list, after a 15 second cooldown, lets the trigger spawn again. A generator flagged as boss
 * spawns the boss once and then falls back to normal waves.
 */
using UnityEngine;


using System.Collections.Generic;

using System;
using System.Linq;

public class EnemyGenerator : MonoBehaviour
{
	private const float GENERATE_YPOS = 0.25f;
	public Transform TargetTransform;
	
	static readonly int CREATE_LAYERS_LIMIT = 3;
	
	[SerializeField]
	private int m_createLayers;
	
	static readonly float ENEMY_GENERATE_ALLOW_TIME = 15f;

	private GameObject shadowObj;
	
	private Vector3[] m_PositionList = new Vector3[]{
		new Vector3(5,0,0),
		new Vector3(-5,0,0),
		new Vector3(0,0,5),
		new Vector3(0,0,-5),
		new Vector3(-5,0,-5),
		new Vector3(5,0,5),
		new Vector3(-5,0,5),
		new Vector3(5,0,-5),
	};
	
	private Vector3 generatePos;
	List<GameObject> m_GeneratedEnemy = new List<GameObject>();
	
	static readonly int MAX_GENERATE = 40;
	
	private float m_GenerateTime = 0;
	
	[SerializeField]
	private int m_BossIndex = -1;
	
	private bool m_IsBoss = false;
	
	public bool IsBoss {
		get { return m_IsBoss; }
		set { m_IsBoss = value; }
	}
	
	public int BossIndex {
		get { return m_BossIndex; }
		set { m_BossIndex = value; }
	}
	
	private Transform m_CacheTrans;
	
	public Transform CacheTrans {
		get { return m_CacheTrans; }
	}
	
	public void OnDrawGizmos()
	{
		if(m_IsBoss == true)
		{
			Gizmos.color = Color.red;
			Gizmos.DrawSphere(m_CacheTrans.position , 10);
		}
	}
	
	public void Start()
	{
		m_CacheTrans = transform;
		Singleton<EnemyController>.I.EnemyGenerators.Add(this);
	}
	
	//生成したエネミーの管理から外す
	public void RemoveFromEnemy(GameObject enemy)
	{
		m_GeneratedEnemy.Remove(enemy);
	}
	
	public List<GameObject> GeneratedEnemy {
		get { return m_GeneratedEnemy; }
	}
	
	public void OnTriggerEnter(Collider collider)
	{
		//まだ生きている敵がいなければジェネレートする
		if (m_GeneratedEnemy.Count > 0 || (Time.time - m_GenerateTime < ENEMY_GENERATE_ALLOW_TIME && m_GenerateTime != 0)) {
			return;
		}
		//当り判定のオブジェクトが自分のタンクだったらジェネレート
		if (collider.gameObject.layer == LayerMaskDef.Player && collider.gameObject == PlayerController.I.CurrentTank.gameObject) {
			if (!m_IsBoss) {
				GenerateEnemy();
			} else {
				GenerateBoss();
			}
		}
	}
	
	public void GenerateBoss()
	{
		// A value of -1 means no boss prefab is chosen. EnemyController holds one boss at a time,
		// so another boss generator does nothing while BossObject is set.
		if(m_BossIndex == -1)
		{
			return;
		}
		if(EnemyController.I.BossObject != null)
		{
			return;
		}
		
		// Cleared before spawning so that later entries into this trigger take the normal wave
		// path.
		m_IsBoss = false;
		
		GameUI.I.ShowWarning();
		
		generatePos = new Vector3(m_CacheTrans.position.x,GENERATE_YPOS,m_CacheTrans.position.z);

		var boss = (GameObject)Instantiate(
	                            Singleton<EnemyController>.GetInstance().GetBossObj(m_BossIndex),
		                        generatePos,
                                Quaternion.identity);
		var enemy = boss.GetComponent<Enemy>();
        enemy.IsBoss = true;
        enemy.Generator = this;
        EnemyController.I.BossObject = boss;
		
		boss.transform.parent = EnemyController.I.CacheTrans;
		
		m_GenerateTime = Time.time;
		
		m_GeneratedEnemy.Add(boss);
	}
	
	public void GenerateEnemy()
	{		
		// The cap is checked once per wave, so with 40 live enemies a full wave still spawns.
		if (EnemyController.I.Enemies.Count > MAX_GENERATE) {
			return;
		}
		m_GenerateTime = Time.time;
		//射出位置の配列をシャッフル
		Vector3[] shuffle = m_PositionList.OrderBy(i => Guid.NewGuid()).ToArray();
		
		// Sorting on fresh Guids puts the eight offsets in random order and each enemy takes the
		// next one, so enemies in a wave never share a spot; m_createLayers must therefore be at
		// most 8.
		for (int i = 0; i < m_createLayers; ++i) {
			//エネミータイプを抽選する
			var enemyid = (EnemyController.ENEMY_ID)Singleton<MissionController>.I.EnemyLottery();
			
			var position = shuffle[i] + m_CacheTrans.position;
			//エネミー生成
			var enemyObject = Instantiate(Singleton<EnemyController>.GetInstance().GetSkeltonObj(enemyid),
		                    				position,
                                            Quaternion.identity) as GameObject;
			//ライフ表示用に生成した敵を保存しておく
			m_GeneratedEnemy.Add(enemyObject);
			var enemy = enemyObject.GetComponent<Enemy>();
			enemy.CacheTrans.parent = EnemyController.I.CacheTrans;
			enemy.Generator = this;

			//影
			GameObject shadow =(GameObject)Instantiate(Singleton<EnemyController>.GetInstance().getShadowObj(), position, Quaternion.identity);
			shadow.transform.parent = EnemyController.I.transform;
			shadow.GetComponent<Shadow>().Init(enemyObject);

			// Drawing a MINITANK ends the whole wave: with m_createLayers 3, a MINITANK on the
			// second draw leaves two enemies.
			if (enemyid == EnemyController.ENEMY_ID.MINITANK) {
				return;
			}
		}
	}
}

/*
 * Scene-wide registry of live enemies and their generators: enemies add and remove themselves,
 * PauseAll disables their components, and GetHeadBoss returns the first enemy flagged as boss. It
 * also serves prefab lookups by enemy ID or boss index, and picks a random generator near the tank
 * to spawn the mission's boss.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;		// Listを使います

//シーン上に存在する全Enemyを管理します
public class EnemyController:Singleton<EnemyController> {

	#region スケルトン
	/// <summary>
	/// These numeric values index Skeltons in GetSkeltonObj, so the array order must match.
	/// </summary>
	public enum ENEMY_ID{
		DEFAULT = 0,	// デフォルトゾンビ
		GUN,			// 鉄砲打つやつ
		BOMBER,			// やつら
		MINITANK		// ミニタンク
	}
	#endregion

	public List<Enemy> Enemies = new List<Enemy>();		// 敵リスト

	public List<EnemyGenerator> EnemyGenerators = new List<EnemyGenerator>();		// ジェネレーターリスト
	
	private float CULLING_DISTANCE = 50f;

	private  Transform m_CacheTrans;
	public Transform CacheTrans{
		get{return m_CacheTrans;}
	}

	#region 追加
	private GameObject m_BossObject = null;

	private float BOSS_APPEAR_DISTANCE = 80f;						// プレイヤーがk以内に近づくとBossになる
	public GameObject BossObject{
		get{return m_BossObject;}
		set{m_BossObject = value;}
	}
	#endregion

	#region Boss Shuffle
	public void ShuffleBoss(){
		// ミッションにBossが指定されているなら
		for(int i = 0; i < EnemyGenerators.Count; i++){
			// 以前のBossは元に戻す
			EnemyGenerators[i].IsBoss = false;
		}

		// A BossIndex of -1 or less means no boss; since every generator was reset above, a
		// reshuffle never leaves two bosses flagged.
		if(Singleton<MissionController>.I.CurrentMission.BossIndex > -1){
			// プレイヤーの近くに出現する
			EnemyGenerator[] __list = EnemyGenerators.Where( c => (c.CacheTrans.position - Singleton<PlayerController>.I.CurrentTank.CacheTrans.position).magnitude < BOSS_APPEAR_DISTANCE).ToArray();
			if(__list.Length > 0){
				// The int overload of Random.Range excludes the upper bound, so every index from 0
				// to Length-1 can be chosen.
				var __index = Random.Range(0, __list.Length );
				__list[__index].IsBoss = true;
				__list[__index].BossIndex = Singleton<MissionController>.I.CurrentMission.BossIndex;
			}
		}
	}
	#endregion

	public void Start(){
		m_CacheTrans = transform;
	}

	public void AddEnemy(Enemy enemy){
		
		Enemies.Add( enemy);
	}
	
	public void RemoveEnemy(Enemy enemy){
		
		Enemies.Remove(enemy);
	}

	/// <summary>
	/// 全Enemyを一時停止
	/// </summary>
	public void PauseAll(){
		foreach(Enemy e in Enemies){
			e.enabled = false;
		}
	}

	/// <summary>
	/// boss取得
	/// </summary>
	/// <returns></returns>
	public Enemy GetHeadBoss()
	{
		return Enemies.Find( c => ( c.IsBoss == true));
	}

	[SerializeField]
	private GameObject shadowObj;
	public GameObject getShadowObj(){
		return shadowObj;
	}

	#region スケルトン追加変数
	[SerializeField]
	private GameObject[] Skeltons;
	[SerializeField]
	private GameObject[] BossObjects;
	#endregion

	#region スケルトン追加メソッド
	public GameObject GetSkeltonObj(ENEMY_ID _skeltonID){
		GameObject _obj;
		int index = (int)_skeltonID;
		if(index >= 0 && index < Skeltons.Length){
			_obj = Skeltons[index];
		}
		else{
			// Out-of-range IDs fall back to the DEFAULT entry, so the array needs at least one
			// element.
			_obj = Skeltons[(int)ENEMY_ID.DEFAULT];
		}
		return _obj; 
	}

	public GameObject GetBossObj(int bossIndex){
		GameObject _obj;
		if(bossIndex >= 0 && bossIndex < BossObjects.Length){
			_obj = BossObjects[bossIndex];
		}
		else{
			// Out-of-range indices fall back to the first boss prefab in the same way.
			_obj = BossObjects[0];
		}
		return _obj;
	}
	#endregion
}

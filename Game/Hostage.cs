/*
 * A hostage registers with HostageController on Start and removes itself on destroy. Outside code
 * calls StartRescue and StopRescue. Once the timer reaches m_RescueTime, Update rescues it: the
 * hostage is hidden and counted in the save data and the mission.
 */
using UnityEngine;

/// <summary>
/// 人質. 戦車がm_RescueTime秒そばに留まると救出され、ミッションとセーブデータに数えられる.
/// </summary>
public class Hostage : MonoBehaviour
{
	[SerializeField]
	private float m_RescueTime = 1.0f;	// 救出にかかる時間

	private Transform m_CacheTrans;
	private bool m_IsRescuing = false;
	private float m_Timer = 0f;

	public Transform CacheTrans
	{
		get { return m_CacheTrans; }
	}

	void Start()
	{
		m_CacheTrans = transform;
		HostageController.I.AddHostage(this);
	}

	void OnDestroy()
	{
		// ステージを読み直すと人質も作り直されるので、消えた人質は外す
		if(HostageController.I != null)
		{
			HostageController.I.Hostages.Remove(this);
		}
	}

	void Update()
	{
		if(!m_IsRescuing)
		{
			return;
		}

		m_Timer += Time.deltaTime;
		if(m_Timer >= m_RescueTime)
		{
			Rescued();
		}
	}

	public void StartRescue()
	{
		m_IsRescuing = true;
		// Restarting resets the timer, so leaving and coming back starts the whole wait again.
		// With the default 1.0, a rescue takes one unbroken second.
		m_Timer = 0f;
	}

	public void StopRescue()
	{
		m_IsRescuing = false;
	}

	private void Rescued()
	{
		m_IsRescuing = false;
		// Deactivating stops Update, and the flag above is cleared, so a hostage is rescued only
		// once.
		gameObject.SetActive(false);

		CustomSaveData.save_field.totalRescue++;
		MissionController.I.CountUpRescue();

		// チュートリアル: 最初の救出の後はヘリポートへ案内する
		if(GameUI.I.ShowArrowBlue)
		{
			GameUI.I.ShowArrowBlue = false;
			GameUI.I.ShowTutorialMessage("TUTORIAL_02", null, () => {
				GameUI.I.ShowArrowYellow = true;
				GameUI.I.ShowTutorialMessage("TUTORIAL_03", null, null);
			});
		}
	}
}

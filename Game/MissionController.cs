/*
 * Tracks the current mission level and the progress count toward it, reading each mission's rules
 * from MissionDataList.Param at the level index. Kill and rescue events raise the count only when
 * the current mission type matches, and reaching the mission amount clears the mission, grants
 * bonus time, shows the completion UI and then advances the level. Rescue missions are instead
 * cleared by touching the waiting rescue helicopter. On the first clear in tutorial mode a
 * two-step tutorial message chain runs and marks the tutorial finished in saved data.
 */
using UnityEngine;
using System.Collections;

public class MissionController : Singleton<MissionController> 
{
	public MissionList MissionDataList;
	
	private int m_CurrentLevel;
	private int m_CurrentAmount;
	[SerializeField]
	private Transform m_Heliport;
	public  GameObject m_Helicopter;
	private ResuceHeli m_RescueHeli;
	
	private bool m_IsTutorial;
	
	public int CurrentLevel
	{
		get{return m_CurrentLevel;}
	}
	
	public int CurrentAmount
	{
		get{return m_CurrentAmount;}
	}
	
	public Transform Heliport
	{
		get{return m_Heliport;}
	}
	
	public void Start()
	{
		m_RescueHeli = m_Helicopter.GetComponent<ResuceHeli>();
		m_IsTutorial = GameUI.I.IsTutorial();
	}
	
	public void Reset()
	{
		m_CurrentLevel = 0;
		m_CurrentAmount = 0;
	}
	
	public void CountUpZombie()
	{
		// A rush mission counts non-tank kills.
		if(CurrentMission.MissionType == (int)MissionTypeDef.RUSH)
		{
			m_CurrentAmount++;
			GameUI.I.SetMissionStatusText(GetMissionLeftText());
			
			if(m_CurrentAmount >= CurrentMission.Amount)
			{
				// Clearing comes before LevelUp because ClearAndStartMission reads BonusTime and
				// Level from the mission just completed; levelling first would use the next
				// mission's values.
				ClearAndStartMission();
				LevelUp();
			}
		}
	}
	
	public void TouchRescueHeli()
	{
		// Only while the helicopter waits and at least one hostage is aboard; switching it to
		// ESCAPE sends it back to its start point.
		if( m_RescueHeli.Mode == ResuceHeli.MODE.WAIT && m_CurrentAmount > 0 )
		{
			ClearAndStartMission();
			m_RescueHeli.Mode = ResuceHeli.MODE.ESCAPE;
		}
	}
	
	public void CountUpRescue()
	{
		if(CurrentMission.MissionType == (int)MissionTypeDef.RESCUE)
		{
			PlayerController.I.RescueCount ++;
			m_CurrentAmount++;
			
			GameUI.I.ShowRescueCount(m_CurrentAmount);
			GameUI.I.HideMissionStatus();
			
			// Levelling here compares the player's running rescue total with NextTotal, not the
			// per-mission count.
			if(PlayerController.I.RescueCount >= CurrentMission.NextTotal)
			{
				LevelUp();
			}
			else
			{
				GameUI.I.HideMissionStatus();
			}
		}
	}
	
	public bool IsRescued()
	{
		return m_CurrentAmount >= CurrentMission.Amount;
	}
	
	public void CountUpBoss()
	{
		if(CurrentMission.MissionType == (int)MissionTypeDef.BOSS)
		{
			m_CurrentAmount++;
			GameUI.I.SetMissionStatusText(GetMissionLeftText());
			
			if(m_CurrentAmount >= CurrentMission.Amount)
			{
				ClearAndStartMission();
				LevelUp();
			}
		}
	}
	
	public void StartMission()
	{
		m_CurrentLevel = 0;
		m_CurrentAmount = 0;
		EnemyController.I.ShuffleBoss();
	}
	
	public void LevelUp()
	{
		m_CurrentLevel ++;
		// The level stays within 0..49, so CurrentMission never reads past index 49 however many
		// missions are cleared.
		m_CurrentLevel = Mathf.Clamp(m_CurrentLevel, 0, 49);
		EnemyController.I.ShuffleBoss();
	}
	
	public void ClearAndStartMission()
	{
		GameUI.I.HideRescueCount();
		GameUI.I.HideMissionStatus();
		
		string bonusText;
		// Example: 3 rescued with BonusTime 5 gives 3*5 + 2*5 = 25 seconds.
		float bonusTime = m_CurrentAmount * CurrentMission.BonusTime + (m_CurrentAmount-1) * CurrentMission.BonusTime;
		bonusText = m_CurrentAmount + " Rescued!!\nTIME +" + bonusTime +"sec";
		
		PlayerController.I.AddTimer(bonusTime);
		int nowLevel = CurrentMission.Level;
		// The count is used for the bonus text and timer first, then reset for the next mission.
		m_CurrentAmount = 0;
		
		SoundManager.I.PlaySE("MISSION_CLEAR");
		GameUI.I.ShowMissionComplete(bonusText, nowLevel, () => {
			
			SoundManager.I.PlaySE("MISSION_START");
			EnemyController.I.ShuffleBoss();
			
			// The flag is cleared at once so the tutorial chain runs only on the first clear.
			if(m_IsTutorial)
			{
				m_IsTutorial = false;
				GameUI.I.ShowArrowYellow = false;
				GameUI.I.ShowTutorialMessage("TUTORIAL_04", null, () => {
					StartCoroutine(_ShowTutorial05());
				});
			}
		});
	}
	
	public IEnumerator _ShowTutorial05()
	{
		yield return new WaitForSeconds(0.2f);
		
		GameUI.I.ShowTutorialMessage("TUTORIAL_05", null, () => {
			CustomSaveData.save_field.HasFinishedTutorial = true;
			CustomSaveData.Save();
		});
	}
	
	public string GetMissionText()
	{
		if(CurrentMission.MissionType == (int)MissionTypeDef.RESCUE)
		{
			return string.Format(App.UI.GetGameMessage("MISSION_0"), CurrentMission.Amount);
		}
		else if(CurrentMission.MissionType == (int)MissionTypeDef.RUSH)
		{
			return string.Format(App.UI.GetGameMessage("MISSION_1"), CurrentMission.Amount);
		}
		else if(CurrentMission.MissionType == (int)MissionTypeDef.BOSS)
		{
			return App.UI.GetGameMessage("MISSION_2");
		}
		
		return string.Empty;
	}
	
	public int EnemyLottery()
	{
		int total = 0;
		// Weighted pick where each Tendency entry is a weight. Example {2,3,5}: total 10, a select
		// of 4 passes the running sum 2, falls under 5 and returns index 1. A total of zero leaves
		// no running sum above select, so -1 is returned.
		foreach( int i in CurrentMission.Tendency ) {
		    total += i;
		}

		int select = Random.Range(0, total);

		int current_total = 0;
		int arrayNo = 0;
		foreach( int i in CurrentMission.Tendency ) {
		    current_total += i;
		    if( select < current_total ) {
		        return arrayNo;
		    }
		    arrayNo++;
		}
		
		return -1;
	}
	
	public string GetMissionLeftText()
	{
		// Low time takes priority: under 30 seconds the hurry message shows whatever the count.
		if(PlayerController.I.CurrentTime < 30.0f)
		{
			return App.UI.GetGameMessage("HURRYUP");
		}
		if(m_CurrentAmount == 0)
		{
			return App.UI.GetGameMessage("NOT_RESCUED");
		}
		return string.Format(App.UI.GetGameMessage("CURRENT_RESCUE"), m_CurrentAmount);
	}
	
	public MissionList.InnerClass CurrentMission
	{
		get{return MissionDataList.Param[m_CurrentLevel];}
	}
}

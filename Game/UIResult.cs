/*
 * Builds the end-of-run result screen. Start stops all sound and works out this run's bonus and
 * total. It adds the total to the stored point pool, saves, unlocks achievements and, for a named
 * player, sends ranking data. A coroutine then counts the numbers up on the labels one after
 * another and fades the rank sprite in last. Start fixes the order: the total is added to
 * totalPoint before UpdateSaveData saves it, and UpdateSaveData increments PlayCount before
 * UnlockAchievements reads it.
 */
using UnityEngine;
using System.Collections;

public class UIResult : UIRetryMenuBase
{
    public TweenPosition tweener;

    [SerializeField]
    private UISprite m_NewRecord;
    [SerializeField]
    private UISprite m_Rank;

    private int m_ScoreTotal;
    private int m_ScoreBonus;

    [SerializeField]
    private UILabel m_TextRescued;
    [SerializeField]
    private UILabel m_TextScore;
    [SerializeField]
    private UILabel m_TextBonus;
    [SerializeField]
    private UILabel m_TextTotal;

    /// <summary>
    /// Rank sprite names, indexed by the rescue count divided by ten.
    /// </summary>
    private string[] ranks = new string[]{"label_e","label_d","label_c","label_b","label_a"};
    private static readonly int BONUS_BASE = 1000;

    public void Start()
    {
        App.Sound.StopAll();

		// Each rank step takes ten rescues, capped at the last entry: 7 rescues give index 0, 23
		// give 2, and 60 give 4.
		int rank_index = Mathf.Clamp(Singleton<PlayerController>.I.RescueCount / 10, 0, 4);
		
		Native.TrackPageView("/level/"+Singleton<MissionController>.I.CurrentLevel);

		// The rank starts invisible; _ShowScore fades it to white after the counters finish.
		m_Rank.color = Color.clear;
        m_Rank.spriteName = ranks[rank_index];
										
        m_ScoreTotal = 0;
        m_ScoreBonus = 0;

        m_ScoreTotal += Singleton<PlayerController>.I.CurrentScore;

        if (Singleton<PlayerController>.I.CurrentTank.IsDead == false)
        {
            App.Sound.PlaySE("RESULT");
            // Surviving the run adds a fixed bonus; a destroyed tank plays the losing sound and
            // gets none.
            m_ScoreBonus += BONUS_BASE;
        }
        else
        {
            App.Sound.PlaySE("LOSE");
        }

        // The bonus adds 100 per level and 200 per rescue. A surviving tank on level 3 with 5
        // rescues gets 1000 + 300 + 1000 = 2300, and with a score of 4000 the total is 6300.
        m_ScoreBonus += Singleton<MissionController>.I.CurrentLevel * 100;
        m_ScoreBonus += Singleton<PlayerController>.I.RescueCount * 200;

        m_ScoreTotal += m_ScoreBonus;
        App.GameControl.Score = m_ScoreTotal;

        // Added before UpdateSaveData so the saved pool includes this run's total.
        CustomSaveData.save_field.totalPoint += m_ScoreTotal;
        m_NewRecord.gameObject.SetActive(false);

        ShowScore();

        UpdateSaveData();

        //アチーブメントの解除処理
        UnlockAchievements();

        if (string.IsNullOrEmpty(SaveData.SystemSaveData.UserName) == false)
        {
			// The game controller builds the ranking data in response to this message; the data is
			// sent only when the stored ranking point is not the error value.
			App.GameControl.SendMessage("OnRequestCreateRankingSendData");
			
			if (SaveData.SystemSaveData.CurrentRankingPoint != RankingController.ERROR_SCORE)
			{
				// 送信
				App.Ranking.sendData();
			}
		}
    }


	private void ShowScore()
	{
		m_TextScore.text = "0";
		m_TextRescued.text = "0";
		m_TextTotal.text = "0";
		m_TextBonus.text = "0";

		StartCoroutine(_ShowScore());
	}

	private IEnumerator _ShowScore()
	{
		// Each counter starts when the previous one's duration ends. The bonus count is followed
		// by an extra 0.3 s pause (a 0.5 s count, then a 0.8 s wait), so the rank fade begins
		// about 2.1 s after the coroutine starts.
		CountUpText(m_TextRescued, Singleton<PlayerController>.I.RescueCount, 0.3f);
		yield return new WaitForSeconds(0.3f);

		CountUpText(m_TextScore, Singleton<PlayerController>.I.CurrentScore, 0.5f);
		yield return new WaitForSeconds(0.5f);

		CountUpText(m_TextBonus, m_ScoreBonus, 0.5f);
		yield return new WaitForSeconds(0.8f);

		CountUpText(m_TextTotal, m_ScoreTotal, 0.5f);
		yield return new WaitForSeconds(0.5f);

		iTween.ValueTo(
		        m_Rank.gameObject,
		        iTween.Hash(
		            "from", Color.clear,
		       		"to", Color.white,
		            "time", 0.3f,
		            "onupdate", (System.Action<Color>)((c) =>
		            {
		                m_Rank.color = c;
		            })
		        )
		    );
	}

	private void CountUpText(UILabel label, float toValue, float duration)
	{
		// Tweens a float from 0 to the target and writes its truncated integer on every update, so
		// the label climbs through whole numbers toward the value.
		iTween.ValueTo(label.gameObject, iTween.Hash("from", 0.0f, "to", toValue, "time", duration, "onupdate", (System.Action<float>)((c) =>
		{
		    label.text = ((int)c).ToString();
		})));
	}

	private void UpdateSaveData()
	{
		// Counted before saving so the achievement check that follows sees this play.
		SaveData.SystemSaveData.PlayCount += 1;
		SaveData.Save();

		CustomSaveData.Save();
	}

	private void UnlockAchievements()
	{
		// After the increment in UpdateSaveData, a count that started at zero is at least 1 here.
		if (SaveData.SystemSaveData.PlayCount >= 1)
		{
			GooglePlayGameService.GetInstance().UnlockAchievement("ACHIEVEMENT_ID_01", 100f);
		}

		//アンロック済みの戦車数を計算
		var countUnlockedTanks = 0;
		
		//アンロック状況を確認
		var isAnyUpgraded = false;		
		
		// A key above 0 whose status is 0 or more counts as an unlocked tank; key 0 is never
		// counted. Any key whose status is above 0 marks an upgrade. Example: {0: 1, 1: 0, 2: -1}
		// gives one unlocked tank and isAnyUpgraded true.
		foreach (var key in CustomSaveData.save_field.unlockStatus.Keys)
		{			
			if (0 < key && 0 <= CustomSaveData.save_field.unlockStatus[key])
			{
				countUnlockedTanks += 1;
			}
			
			if (0 < CustomSaveData.save_field.unlockStatus[key])
			{
				isAnyUpgraded = true;
			}
		}

		if (isAnyUpgraded == true)
		{
			GooglePlayGameService.GetInstance().UnlockAchievement("ACHIEVEMENT_ID_04", 100f);
		}
	
		if (1 <= countUnlockedTanks)
		{
			GooglePlayGameService.GetInstance().UnlockAchievement("ACHIEVEMENT_ID_02", 100f);
		}

		if (3 <= countUnlockedTanks)
		{
			GooglePlayGameService.GetInstance().UnlockAchievement("ACHIEVEMENT_ID_03", 100f);
		}

		//救出数を計算
		if (10 <= CustomSaveData.save_field.totalRescue)
		{
			// Rescue achievements use three cumulative thresholds, 10, 100 and 1000. Each one met
			// is requested on every result screen, not only when it is first crossed.
			GooglePlayGameService.GetInstance().UnlockAchievement("ACHIEVEMENT_ID_05", 100f);
		}

		if (100 <= CustomSaveData.save_field.totalRescue)
		{
			GooglePlayGameService.GetInstance().UnlockAchievement("ACHIEVEMENT_ID_06", 100f);
		}

		if (1000 <= CustomSaveData.save_field.totalRescue)
		{
			GooglePlayGameService.GetInstance().UnlockAchievement("ACHIEVEMENT_ID_07", 100f);
		}

		//kill数を計算
		if (500 <= CustomSaveData.save_field.totalKill)
		{
			// The kill thresholds 500, 2000 and 5000 are checked against the cumulative totalKill
			// in the same way.
			GooglePlayGameService.GetInstance().UnlockAchievement("ACHIEVEMENT_ID_08", 100f);
		}

		if (2000 <= CustomSaveData.save_field.totalKill)
		{
			GooglePlayGameService.GetInstance().UnlockAchievement("ACHIEVEMENT_ID_09", 100f);
		}

		if (5000 <= CustomSaveData.save_field.totalKill)
		{
			GooglePlayGameService.GetInstance().UnlockAchievement("ACHIEVEMENT_ID_10", 100f);
		}
	}
}

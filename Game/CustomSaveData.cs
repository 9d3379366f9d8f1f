/*
 * Holds the game's progress in one static SaveField. Load replaces it with what PlayerPrefs holds,
 * and Save writes it back and flushes. Between those calls other code reads and changes save_field
 * directly. The storage key always starts with Property.SaveVersion().
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ゲーム固有のセーブデータ(ポイント、撃破数、救出数、戦車の解放状況など). PlayerPrefsに保存する.
/// </summary>
public static class CustomSaveData
{
	private static readonly string KEY = "CustomSaveData";
	private const int TANK_NUM = 4;		// 解放状況を持つ戦車の数

	[Serializable]
	public class SaveField
	{
		public int totalPoint = 0;
		public int totalKill = 0;
		public int totalRescue = 0;
		public int totalViewCountTitle = 0;
		public int selectedIndex = 0;
		public Dictionary<int, int> unlockStatus = new Dictionary<int, int>();	// 戦車ごとのレベル. -1はロック
		public bool HasFinishedTutorial = false;

		public SaveField()
		{
			// 最初の戦車だけ解放済み
			for(int i = 0; i < TANK_NUM; ++i)
			{
				unlockStatus[i] = (i == 0) ? 0 : -1;
			}
		}
	}

	public static SaveField save_field = new SaveField();

	public static void Load()
	{
		// When nothing can be read back, ?? gives fresh defaults: tank 0 at level 0 and tanks 1 to
		// 3 locked at -1.
		save_field = SerializeHelper.Deserialize<SaveField>(Property.SaveVersion() + KEY) ?? new SaveField();
	}

	public static void Save()
	{
		SerializeHelper.Serialize(Property.SaveVersion() + KEY, save_field);
		PlayerPrefs.Save();
	}
}

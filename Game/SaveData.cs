/*
 * Keeps system settings in one static SystemData. Load replaces it with what PlayerPrefs holds,
 * and Save writes it back and flushes; callers change SystemSaveData between the two.
 */
using System;
using UnityEngine;

/// <summary>
/// システムのセーブデータ(サウンド設定、ユーザー名、プレイ回数、ランキング送信値). PlayerPrefsに保存する.
/// </summary>
public static class SaveData
{
	private static readonly string KEY = "SystemSaveData";

	[Serializable]
	public class SystemData
	{
		public bool BGEnabled = true;
		public bool SEEnabled = true;
		public string UserName = string.Empty;
		public int PlayCount = 0;
		public bool RegisterFlag = false;
		/// <summary>
		/// Set by GameControllerBase.OnRequestCreateRankingSendData and sent as the point by
		/// RankingController.
		/// </summary>
		public int CurrentRankingPoint = 0;
	}

	public static SystemData SystemSaveData = new SystemData();

	public static void Load()
	{
		// 保存がなければ初期値
		SystemSaveData = SerializeHelper.Deserialize<SystemData>(Property.SaveVersion() + KEY) ?? new SystemData();
	}

	public static void Save()
	{
		SerializeHelper.Serialize(Property.SaveVersion() + KEY, SystemSaveData);
		PlayerPrefs.Save();
	}
}

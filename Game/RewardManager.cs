/*
 * Handles one-time rewards and prompts, each remembered by its own PlayerPrefs key that starts
 * with Property.SaveVersion(). There is an install reward for each listed package, a single review
 * dialog, and a record of the last social post time.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 報酬まわり. おすすめアプリのインストール報酬、レビュー依頼ダイアログ、SNS投稿日の記録.
/// </summary>
public class RewardManager : Singleton<RewardManager>
{
	[SerializeField] private string[] m_RewardPackages = new string[0];	// インストール報酬の対象アプリ
	[SerializeField] private int m_InstallRewardPoint = 100;			// インストール報酬のポイント

	// 対象アプリが入っていれば一度だけポイントを渡す
	public void CheckInstalledPackage()
	{
		foreach(string package in m_RewardPackages)
		{
			string key = Property.SaveVersion() + "INSTALL_REWARD_" + package;
			// HasKey is checked first, so a package already rewarded is not checked again. With
			// m_InstallRewardPoint at 100 and two newly found packages, the total rises by 200.
			if(!PlayerPrefs.HasKey(key) && Native.checkInstallPackage(package))
			{
				PlayerPrefs.SetString(key, package);
				CustomSaveData.save_field.totalPoint += m_InstallRewardPoint;
				// Saves after each reward; CustomSaveData.Save also flushes PlayerPrefs, which
				// writes the marker key set above.
				CustomSaveData.Save();
			}
		}
	}

	// delay秒後にレビュー依頼を一度だけ出す. callbackは毎回呼ぶ(出さなかったときはNONE)
	public void ShowReviewRewardDialog(float delay, string message, OnPushedReviewDialogButton callback)
	{
		StartCoroutine(_ShowReviewRewardDialog(delay, message, callback));
	}

	private IEnumerator _ShowReviewRewardDialog(float delay, string message, OnPushedReviewDialogButton callback)
	{
		yield return new WaitForSeconds(delay);

		string key = Property.SaveVersion() + "REVIEW_DIALOG";
		DIALOG_BUTTON button = DIALOG_BUTTON.NONE;
		if(!PlayerPrefs.HasKey(key))
		{
			// The marker is stored and flushed before the dialog shows, so the dialog counts as
			// shown even if the app stops right after.
			PlayerPrefs.SetString(key, message);
			PlayerPrefs.Save();
			Native.ShowMessage(App.UI.GetGameMessage(Message.Game_msg.GAME_TITLE), message, App.UI.GetCommonMessage(Message.Common_msg.BUTTON_OK));
			// OK is set right after the call, not from any value the dialog returns.
			button = DIALOG_BUTTON.OK;
		}

		if(callback != null)
		{
			callback(button);
		}
	}

	// SNSに投稿した日時を記録する
	public void UpdateSNSPostDate()
	{
		// Stored as local-time text in year/month/day hour:minute:second form; PlayerPrefs is not
		// flushed here.
		PlayerPrefs.SetString(Property.SaveVersion() + "SNS_POST_DATE", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
	}
}

/*
 * Sends the saved user name and ranking point to the ranking API in a coroutine and records
 * whether the reply came without an error. IsSendSuccess is false while a send is running and
 * after a failed one.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// ランキングへの送信. セーブデータのユーザー名とCurrentRankingPointをAPIへ送る.
/// </summary>
public class RankingController : MonoBehaviour
{
	public const int ERROR_SCORE = -1;	// 送信できない値

	private bool m_IsSendSuccess = false;

	public bool IsSendSuccess
	{
		get { return m_IsSendSuccess; }
	}

	public void sendData()
	{
		StartCoroutine(_SendData());
	}

	private IEnumerator _SendData()
	{
		m_IsSendSuccess = false;

		// The name is percent-escaped, so "Ace 42" goes out as "Ace%2042"; the point is sent as
		// plain digits.
		WWW www = new WWW(Property.ApiUrl + "ranking?name=" + Uri.EscapeDataString(SaveData.SystemSaveData.UserName) + "&point=" + SaveData.SystemSaveData.CurrentRankingPoint);
		yield return www;

		// A null or empty error string counts as success.
		m_IsSendSuccess = string.IsNullOrEmpty(www.error);
		www.Dispose();
	}
}

/*
 * Holds the common and game message tables as arrays whose index is the numeric value of the
 * Common_msg and Game_msg enums. UIManager indexes them directly, so each array must keep its rows
 * in enum order and have at least as many rows as the enum.
 */
using System;
using UnityEngine;

/// <summary>
/// メッセージデータ. 共通メッセージ(Common_msg)とゲームメッセージ(Game_msg)の行を、それぞれEnumの順に持つ.
/// </summary>
public class MessageData : DataClassBase
{
	public enum LANGUAGE
	{
		ENGLISH,
	}

	[Serializable]
	public class InnerClass
	{
		[SerializeField]
		private string m_Key = string.Empty;	// Enumの名前(データを読むための目印)
		[SerializeField]
		private string m_English = string.Empty;

		// 今は英語の列だけを持つ
		public string GetMessage(LANGUAGE language)
		{
			// The language argument is ignored; the English text is always returned.
			return m_English;
		}
	}

	[SerializeField]
	private InnerClass[] m_CommonParam = null;
	[SerializeField]
	private InnerClass[] m_GameParam = null;

	public InnerClass[] CommonParam
	{
		get { return m_CommonParam; }
	}

	public InnerClass[] GameParam
	{
		get { return m_GameParam; }
	}
}

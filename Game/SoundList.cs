/*
 * Data table of sounds; each row gives the sound's type, the key it is played by, its asset path
 * and a volume, all exposed through one array.
 */
using System;
using UnityEngine;

/// <summary>
/// サウンド一覧. SoundManagerが起動時に読み込む(AssetPathは"Sound/"以下のパス).
/// </summary>
public class SoundList : DataClassBase
{
	public enum SOUND_TYPE
	{
		BGM,
		SE,
	}

	[Serializable]
	public class InnerClass
	{
		[SerializeField]
		private SOUND_TYPE m_SoundType = SOUND_TYPE.SE;
		[SerializeField]
		private string m_SoundKey = string.Empty;
		[SerializeField]
		private string m_AssetPath = string.Empty;
		[SerializeField]
		private float m_Volume = 1.0f;

		public SOUND_TYPE SoundType
		{
			get { return m_SoundType; }
		}

		public string SoundKey
		{
			get { return m_SoundKey; }
		}

		public string AssetPath
		{
			get { return m_AssetPath; }
		}

		public float Volume
		{
			get { return m_Volume; }
		}
	}

	[SerializeField]
	private InnerClass[] m_Param = null;
	public InnerClass[] Param
	{
		get { return m_Param; }
	}
}

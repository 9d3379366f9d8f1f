/*
 * Serializable clip record with volume 1 and number -1 by default.
 */
using UnityEngine;


[System.Serializable]
public class SoundSetting
{
	public AudioClip Clip;
	public float Volume = 1f;
	public int UniqueNumber = -1;
}

/*
 * Keeps the public list of hostages in the scene. Each Hostage adds itself in Start and removes
 * itself in OnDestroy, and callers iterate the list directly.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// シーン上の人質を管理する(人質が自分で登録する).
/// </summary>
public class HostageController : Singleton<HostageController>
{
	public List<Hostage> Hostages = new List<Hostage>();

	public void AddHostage(Hostage hostage)
	{
		Hostages.Add(hostage);
	}
}

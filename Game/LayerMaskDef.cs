/*
 * Caches layer indices looked up by name, so other code can compare layers without repeated string
 * lookups. Init must run before any field is read, because until then every field is 0, the
 * Default layer.
 */
using UnityEngine;

/// <summary>
/// レイヤー番号の定義. Init()でレイヤー名から番号を引く.
/// </summary>
public static class LayerMaskDef
{
	public static int Player;
	public static int Enemy;
	public static int PlayerBullet;
	public static int EnemyBullet;
	public static int Wall;
	public static int Ground;
	public static int Obstacles;
	public static int DynamicObstacles;
	public static int Hostage;
	public static int CheckPoint;
	public static int Energy;
	public static int UI;

	public static void Init()
	{
		// NameToLayer returns -1 for a name not defined in the project's layers, so a renamed
		// layer shows up here as -1.
		Player				= LayerMask.NameToLayer("Player");
		Enemy				= LayerMask.NameToLayer("Enemy");
		PlayerBullet		= LayerMask.NameToLayer("PlayerBullet");
		EnemyBullet			= LayerMask.NameToLayer("EnemyBullet");
		Wall				= LayerMask.NameToLayer("Wall");
		Ground				= LayerMask.NameToLayer("Ground");
		Obstacles			= LayerMask.NameToLayer("Obstacles");
		DynamicObstacles	= LayerMask.NameToLayer("DynamicObstacles");
		Hostage				= LayerMask.NameToLayer("Hostage");
		CheckPoint			= LayerMask.NameToLayer("CheckPoint");
		Energy				= LayerMask.NameToLayer("Energy");
		UI					= LayerMask.NameToLayer("UI");
	}
}

/*
 * Drops y and maps x and z to a 2D vector, so (3, 5, 7) becomes (3, 7).
 */
using UnityEngine;

/// <summary>
/// Vector3の拡張メソッド
/// </summary>
public static class Vector3Extension
{
	// 地面(XZ平面)の位置を画面(XY平面)の位置にする
	public static Vector2 ConvertXZToVector2XY(this Vector3 v)
	{
		return new Vector2(v.x, v.z);
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GameObjectに対するメソッドと拡張メソッド
/// </summary>
public static class GameObjectExtension
{
	/// <summary>
	///ルートのゲームオブジェクトからのパスを取得
	/// 引数：なし、返し値：指定したゲームオブジェクトからのルートまでのパス文字列
	/// ゲームオブジェクトにたいする拡張メソッド
	/// </summary>
	/// <param name="go">拡張メソッドなので対象ゲームオブジェクト</param>
	/// <returns>返し値：指定したゲームオブジェクトからのルートまでのパス文字列</returns>
	public static string GetPath(this GameObject go)
	{
		List<string> pathArr = new List<string>();
		Transform t = go.transform;
		// The do/while includes the object itself. A child "B" under root "A" gives "/A/B".
		do
		{
			pathArr.Add(t.name);
			t = t.parent;
		}
		while (t != null);
		pathArr.Reverse();
		return "/" + string.Join("/", pathArr.ToArray());
	}

	/// <summary>
	/// 指定したゲームオブジェクトとその下にぶら下がった子(直下ではない)全てのゲームオブジェクトのレイヤーを、第二引数のレイヤー番号で指定
	/// ゲームオブジェクトにたいする拡張メソッド
	/// </summary>
	/// <param name="go">拡張メソッドなので対象ゲームオブジェクト</param>
	/// <param name="layerNumber">指定したいレイヤー番号</param>
	public static void SetLayer(this GameObject go, int layerNumber)
	{
		// 階層以下(子供の子供)の全部に指定したレイヤー番号を設定
		foreach (var item in go.GetComponentsInChildren<Transform>(true))
		{
			item.gameObject.layer = layerNumber;
		}
	}

	/// <summary>
	///指定したゲームオブジェクトとその下にぶら下がった子(直下ではない)全てのゲームオブジェクトのレイヤーを、第二引数のレイヤー名で指定
	/// ゲームオブジェクトにたいする拡張メソッド
	/// </summary>
	/// <param name="go">拡張メソッドなので対象ゲームオブジェクト</param>
	/// <param name="layerName">指定したいレイヤー名</param>
	public static void SetLayer(this GameObject go, string layerName)
	{
		// NameToLayer returns -1 for an unknown name, and that -1 is passed on unchanged.
		int number = LayerMask.NameToLayer(layerName);
		go.SetLayer(number);
	}
	/// <summary>
	/// ゲームオブジェクトに紐づいた親からコンポーネントを取得　GetComponentlnParent<Playerコンポーネント>()
	/// </summary>
	/// <param name="go">拡張メソッドなので対象ゲームオブジェクト</param>
	/// <typeparam name="T">ジェネリック：コンポーネント</typeparam>
	/// <returns>返し値：ジェネリック：コンポーネント</returns>
	public static T GetComponentInParent<T>(this GameObject go) where T : UnityEngine.Component
	{
		// Only the direct parent is checked, not further ancestors. A root object has no parent,
		// so this throws.
		return go.transform.parent.GetComponent<T>();
	}
}

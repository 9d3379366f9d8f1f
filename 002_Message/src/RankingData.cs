using UnityEngine;

public struct RankingData
{
	/// <summary>
	/// Score and track record are kept as strings, so sorting them as text will not give numeric
	/// order.
	/// </summary>
	public int rank;
	public string name;
	public string score;
	public string track_record;
}

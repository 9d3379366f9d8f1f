/*
 * One ranking row: an integer rank, with name, score and record stored as strings.
 */
using UnityEngine;

public struct RankingData
{
	public int rank;
	public string name;
	public string score;
	public string track_record;
}

/*
 * Pairs a board cell index with the time it was picked.
 */
using UnityEngine;

public class Sesese_History {

	public int nCubeIdx;
	public float nCurTime;

	public Sesese_History(int idx, float time)
	{
		nCubeIdx = idx;
		nCurTime = time;
	}
}

/*
 * Holds neighbour flags for a grid cell. DirToDelta turns a direction from 0 to 3 into a grid
 * step, with north as +y.
 */
using System.Collections.Generic;
using UnityEngine;

public class NeighborInfo
{
	
	public bool[] nesw = new bool[4];


	//0 north 1 east 2 south 3 west
	public bool top, bottom;

	public int count, outercount;

	public bool tr, tl, br, bl;

	static Dictionary<int, Vector2Int> dirToDelta = new Dictionary<int, Vector2Int>{
		{0, new Vector2Int(0, 1) },
		{1,	new Vector2Int(1, 0) },
		{2, new Vector2Int(0, -1) },
		{3, new Vector2Int(-1, 0) }
	};

	public static Vector2Int DirToDelta(int dir)
	{
		Vector2Int ret = new Vector2Int(0, 0);
		// Any other direction leaves the default, so the result is (0, 0).
		dirToDelta.TryGetValue(dir, out ret);
		return ret;
	}



}

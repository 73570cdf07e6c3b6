/*
 * Each cliff picks a height from 0 to 3 and random Perlin offsets, then registers itself in the
 * static list that terrain height sampling reads.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class Cliff
{
	public static int max = 5;
	public int height;
	public int xoff;
	public int yoff;
	public static List<Cliff> cliffs = new List<Cliff>();

	public Cliff()
	{
		height = Random.Range(0, 4);
		if (height > max) max = height;
		xoff = Random.Range(0, 100);
		yoff = Random.Range(0, 100);
		cliffs.Add(this);
	}

	public static void SortByHeight()
	{
		cliffs.Sort((a, b) => a.height.CompareTo(b.height));
	}
}

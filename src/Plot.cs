/*
 * Represents a rectangular building site on the world grid. AlwaysBuildTheThing fills an 8-high
 * cube grid and places a Building, passing true with a 70 percent chance.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class Plot
{
	public bool occupied;
	public Building b;
	public int startx, starty, startz;
	public int gx = 8, gy = 8, gz = 8;
	public Cube[,,] cubes;

	public Plot(int stx, int sty, int w, int h)
	{
		startx = stx;
		starty = sty;
		gx = w;
		gy = h;
	}

	public void AlwaysBuildTheThing()
	{
		startz = 0;

		// Cubes are indexed [x, z, y], with height in the middle slot, matching PopulateCubes.
		cubes = new Cube[gx, gz, gy];
		PopulateCubes();

		b = new Building(this, Random.Range(0f, 1f) < 0.7f);

		occupied = true;
	}

	public void PopulateCubes()
	{
		for (int x = 0; x < gx; x++)
		{
			for (int y = 0; y < gy; y++)
			{
				for (int z = 0; z < gz; z++)
				{
					cubes[x, z, y] = new Cube(x, y, z);
				}
			}
		}
	}
}

/*
 * Checks the building steps on their own data: a seeded full plot for walls and doors, and
 * hand-stamped footprints for the two roof styles, inner corners and Surface.Protruding. Roof
 * results are read back as the top piece's id and facing; the asserted pieces show that side 0
 * faces +y, 1 faces +x, 2 faces −y and 3 faces −x.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class BuildingTests
{
	[Fact]
	public void EveryOpenSideLiesInOneWallAndEachGroundWallHasOneDoor()
	{
		Random.InitState(5);
		Plot plot = new Plot(0, 0, 8, 8);
		plot.AlwaysBuildTheThing();

		foreach (Cube c in plot.cubes)
		{
			if (!c.inbuilding) continue;
			for (int i = 0; i < 4; i++)
			{
				int holding = plot.b.walls.Cast<Wall>().Count(w => w.facing == i && w.cubes.Contains(c));
				Assert.Equal(c.vi.nesw[i] ? 1 : 0, holding);
				if (c.vi.nesw[i]) Assert.Contains(c.modules[i], new[] { Module.door, Module.window, Module.blank });
			}
		}
		foreach (Wall w in plot.b.walls)
		{
			bool ground = w.cubes.Cast<Cube>().Any(c => c.z == 0);
			// Flatten picks its door among layer-0 cells, so walls without one get none.
			Assert.Equal(ground ? 1 : 0, w.cubes.Cast<Cube>().Count(c => c.modules[w.facing] == Module.door));
		}
	}

	// A footprint of the test's own on an empty 8 x 8 x 8 plot: cells are (x, y, layer).
	static Building Stamp(params (int x, int y, int z)[] cells)
	{
		Building b = new Building(0);
		b.plot = new Plot(0, 0, 8, 8);
		b.plot.cubes = new Cube[8, 8, 8];
		b.plot.PopulateCubes();
		// A tuple's z is the layer, stored in the middle index of cubes[x, layer, y].
		foreach ((int x, int y, int z) in cells) b.plot.cubes[x, z, y].inbuilding = true;
		b.FillNI();
		return b;
	}

	static (int, int, int)[] Block(int x0, int y0, int w, int l)
	{
		// Cell i goes to column i % w and row i / w, so Block(2, 2, 4, 3) covers x 2 to 5 and y 2
		// to 4 on layer 0.
		return Enumerable.Range(0, w * l).Select(i => (x0 + i % w, y0 + i / w, 0)).ToArray();
	}

	static string Top(Building b, int x, int y)
	{
		SurfO s = b.plot.cubes[x, 0, y].surfos[4];
		return s.id + " " + s.facing;
	}

	[Fact]
	public void HippedAndABeamRoofsCoverABlock()
	{
		Building b = Stamp(Block(2, 2, 4, 3));
		new Roof(b).HippedRoof(new ArrayList(b.plot.cubes.Cast<Cube>().Where(c => c.inbuilding).ToList()));
		// At (2, 2) sides 2 and 3 are open, so Piece's pair test gives roofcorner 2; at (5, 2)
		// sides 1 and 2 give roofcorner 1.
		Assert.Equal(new[] { "roofcorner 2", "roof 2", "roof 2", "roofcorner 1" }, Enumerable.Range(2, 4).Select(x => Top(b, x, 2)));
		Assert.Equal(new[] { "roof 3", "rooftop 0", "rooftop 0", "roof 1" }, Enumerable.Range(2, 4).Select(x => Top(b, x, 3)));
		Assert.Equal(new[] { "roofcorner 3", "roof 0", "roof 0", "roofcorner 0" }, Enumerable.Range(2, 4).Select(x => Top(b, x, 4)));

		b = Stamp(Block(2, 2, 4, 3));
		new Roof(b).ABeam();
		// The x span of 3 beats the y span of 2, so the ridge runs along x and the two outer rows
		// slope to their eaves.
		Assert.All(Enumerable.Range(2, 4), x => Assert.Equal("roof 2", Top(b, x, 2)));
		Assert.All(Enumerable.Range(2, 4), x => Assert.Equal("rooftop 0", Top(b, x, 3)));
		Assert.All(Enumerable.Range(2, 4), x => Assert.Equal("roof 0", Top(b, x, 4)));
		// ABeam fills the cell above, so the corner keeps its own two open sides.
		Assert.Equal(2, b.plot.cubes[2, 0, 2].vi.count);

		b = Stamp(Block(2, 2, 3, 4));
		new Roof(b).ABeam();
		Assert.All(Enumerable.Range(2, 4), y => Assert.Equal("roof 3 rooftop 0 roof 1", Top(b, 2, y) + " " + Top(b, 3, y) + " " + Top(b, 4, y)));
	}

	[Fact]
	public void HippedRoofTurnsAtInnerCorners()
	{
		Building b = Stamp(Block(2, 2, 4, 3).Where(c => c != (5, 4, 0) && c != (2, 2, 0)).ToArray());
		new Roof(b).HippedRoof(new ArrayList(b.plot.cubes.Cast<Cube>().Where(c => c.inbuilding).ToList()));
		// (5, 4) is the only open diagonal of (4, 3) and comes first in Piece's list, hence facing
		// 0; (2, 2) comes third for (3, 3).
		Assert.Equal("roofinner 0", Top(b, 4, 3));
		Assert.Equal("roofinner 2", Top(b, 3, 3));
		Assert.Equal("roofcorner 0", Top(b, 4, 4));
	}

	[Fact]
	public void ProtrudingFloorsOverhangsAndRoofsLowerParts()
	{
		Building b = Stamp((2, 2, 0), (3, 2, 0), (2, 2, 1), (2, 3, 1));
		SurfO ridge = new SurfO("roof", 1);
		b.plot.cubes[2, 1, 2].surfos[4] = ridge;
		Surface.Protruding(b.plot.cubes);

		Assert.Equal("rooftop", b.plot.cubes[3, 0, 2].surfos[4].id);
		Assert.Same(ridge, b.plot.cubes[2, 1, 2].surfos[4]);
		// (2, 3) on layer 1 has nothing below it, so it gets a floor; (2, 2) on layer 1 sits on a
		// cell and gets none.
		Assert.Equal("floor", b.plot.cubes[2, 1, 3].surfos[5].id);
		Assert.Null(b.plot.cubes[2, 0, 2].surfos[4]);
		Assert.Null(b.plot.cubes[2, 1, 2].surfos[5]);
	}
}

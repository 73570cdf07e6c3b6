using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Roof {
	Building b;

	public Roof(Building b) {
		this.b = b;
	}

	public void HippedRoof(ArrayList cubes) {
		foreach (Cube c in cubes) {
			c.FillNIRoof(b.plot.cubes);
			c.surfos[4] = Piece(c.vi);
		}
	}

	/// <summary>
	/// The ridge runs along the footprint's longer side; each cell above an open top slopes
	/// towards the nearer eave, and is filled after the cell downslope of it.
	/// </summary>
	public void ABeam() {
		Cube[,,] cubes = b.plot.cubes;
		int minx = int.MaxValue, miny = int.MaxValue, maxx = -1, maxy = -1;
		List<Cube> tops = new List<Cube>();
		foreach (Cube c in cubes) {
			if (!c.inbuilding) continue;
			minx = Mathf.Min(minx, c.x); maxx = Mathf.Max(maxx, c.x);
			miny = Mathf.Min(miny, c.y); maxy = Mathf.Max(maxy, c.y);
			if (c.vi.top) tops.Add(c);
		}
		bool alongx = maxx - minx >= maxy - miny;
		int Eave(Cube c) {
			return alongx ? Mathf.Min(c.y - miny, maxy - c.y) : Mathf.Min(c.x - minx, maxx - c.x);
		}
		tops.Sort((p, q) => Eave(p).CompareTo(Eave(q)));
		foreach (Cube c in tops) {
			int facing = alongx ? (c.y - miny < maxy - c.y ? 2 : 0) : (c.x - minx < maxx - c.x ? 3 : 1);
			Cube above = cubes[c.x, c.z + 1, c.y];
			above.FillNIABeam(facing, cubes);
			c.surfos[4] = Piece(above.vi);
		}
	}

	/// <summary>
	/// One open side slopes towards it, two adjacent ones make a corner, a lone open diagonal an
	/// inner corner; anything else is flat.
	/// </summary>
	static SurfO Piece(NeighborInfo vi) {
		bool[] diagonals = { vi.tr, vi.br, vi.bl, vi.tl };
		for (int s = 0; s < 4; s++) {
			if (vi.count == 1 && vi.nesw[s]) return new SurfO("roof", s);
			if (vi.count == 2 && vi.nesw[s] && vi.nesw[(s + 1) % 4]) return new SurfO("roofcorner", s);
			if (vi.count == 0 && diagonals[s]) return new SurfO("roofinner", s);
		}
		return new SurfO("rooftop", 0);
	}
}

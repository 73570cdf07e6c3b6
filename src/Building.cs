/*
 * Builds a random building on a plot's cube grid, which is indexed as [x, height, y]. Make unions
 * seven random boxes into cubes flagged inbuilding, then computes each building cube's neighbor
 * info. It then roofs either the highest horizontal surfaces (hipped) or the whole building
 * (ABeam). Finally it flood-fills the exposed side faces into Wall objects. The steps share the
 * plot's cubes and the walls and surfaces lists, and each step reads what the previous one wrote,
 * so their order is fixed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Building {
	public Plot plot;
	public BRect[] bRects;
	public Roof roof;
	public Color wallcol, roofcol, framecol;

	public ArrayList walls = new ArrayList();
	/// <summary>
	/// Holds List&lt;Cube&gt; groups built by SplitSurfaces, each a connected run of cubes on one
	/// layer whose top or bottom is exposed.
	/// </summary>
	public ArrayList surfaces = new ArrayList();

	/// <summary>
	/// Only picks colors; plot stays null and no boxes, roof or walls are built.
	/// </summary>
	public Building(int yo) {
		SetColors();
	}
	public Building(Plot p, bool abeam) {
		plot = p;
		Make();
		SetColors();
	}
	/// <summary>
	/// Bounds test in grid order (x, height, y) against plot.gx, plot.gy and plot.gz; negative
	/// coordinates are also out.
	/// </summary>
	private bool OutOfRange(int x, int h, int y) {
		if (x >= plot.gx || y >= plot.gy || h >= plot.gz) {
			return true;
		} else if (x < 0 || y < 0 || h < 0) {
			return true;
		} else return false;
	}
	private void SetColors() {
		float a, b, c, d;


		// Wall color: a grey base of 0.2 to 0.8 on every channel, plus red up to 0.75, green at
		// most red and blue at most green, so red ≥ green ≥ blue. The roof color below follows the
		// same pattern with a darker base.
		a = Random.Range(.2f, .8f);
		b = Random.Range(0f,.5f) * 1.5f;
		c = Random.Range(0f, b);
		d = c * Random.Range(0f, 1f);
		wallcol = new Color(b + a, c + a, d + a);

		a = Random.Range(0f,.2f);
		b = Random.Range(0f,.5f) * 1.2f;
		d = Random.Range(0f,.1f);
		c = b * Random.Range(0f,.5f);
		roofcol = new Color(b + a, c + a, d + a);
	}
	private void Make() {
		// Cubes must be marked inbuilding before FillNI computes vi, because the roof and wall
		// steps read that vi.
		GenerateRects();
		RectToCubes();
		FillNI();
		
		roof = new Roof(this);

		// Roughly seven in ten buildings get a hipped roof over their highest surfaces; the rest
		// get ABeam.
		if(Random.Range(0f,1f) < .7) {
			//hipped
			SplitSurfaces();

			ArrayList cubes = new ArrayList();

			List<List<Cube>> topSurfaces = new List<List<Cube>>();
			// Never below 0; a surface lies on one layer, so lc[0] stands for all of it.
			int greatestHeight = 0;
			foreach(List<Cube> lc in surfaces) {
				if(lc[0].z > greatestHeight) {
				greatestHeight = lc[0].z;
				}
			}
			foreach(List<Cube> lc in surfaces) {
				if(lc[0].z == greatestHeight) {
					topSurfaces.Add(lc);
				}
			}

			// The highest surfaces are merged into one cube list for the roof and are taken out of
			// surfaces.
			foreach(List<Cube> lc in topSurfaces) {
				foreach(Cube c in lc) {
					cubes.Add(c);
				}
				surfaces.Remove(lc);
			}
			roof.HippedRoof(cubes);
		} else {
			roof.ABeam();
		}
		Surface.Protruding(plot.cubes);
		UnwrapExterior();
	}
	private void GenerateRects() {
		bRects = new BRect[7];

		for (int i = 0; i < bRects.Length; i++) {
			// Width and length are each 2 to 4, since the int Random.Range excludes its upper
			// bound.
			Vector2Int whl = new Vector2Int(Random.Range(2,5), Random.Range(2,5));
			int cx = Random.Range(Mathf.RoundToInt(whl.x/2f), plot.gx - Mathf.RoundToInt(whl.x/2f));
			int cz = Random.Range(Mathf.RoundToInt(whl.y/2f), plot.gy - Mathf.RoundToInt(whl.y/2f));
			// Example: gz = 10 and l = 3 allow 1 to 7; a draw of 7 becomes 5, and the box's top
			// layer is 5/2 = 2.
			int cy = Random.Range(1, plot.gz - Mathf.RoundToInt(whl.y/2f));
			if (cy > 2) cy -= 2;
			bRects[i] = new BRect(new Vector3Int(cx, cy/2, cz), whl,0);
		}
	}
	private void RectToCubes() {
		for (int r = 0; r < bRects.Length; r++) {
			BRect rect = bRects[r];
			for (int x = 0; x < rect.w; x++) {
				for (int y = 0; y < rect.l; y++) {
					// Footprint starts half a size before the center; with cx = 3 and w = 3, tx
					// runs from 2 to 4.
					int tx = x + rect.cx - rect.w/2;
					int ty = y + rect.cy - rect.l/2;
					// Fills each column from the top layer h down to startHeight inclusive; cells
					// off the grid are skipped, so a box can be clipped at the edges.
					for (int h = rect.h; h >= rect.startHeight; h--) {
						if (!OutOfRange(tx, h, ty)) plot.cubes[tx, h, ty].inbuilding = rect.addsub;
					}
				}
			}
		}
	}
	public void UnwrapExterior() {
		Cube curCube;

		Cube[,,] cubes = plot.cubes;
		int l = cubes.GetLength(0);
		int h = cubes.GetLength(1);
		int w = cubes.GetLength(2);
		
		for (int x = 0; x < l; x++) {
			for (int y = 0; y < h; y++) {
				for (int z = 0; z < w; z++) {
					curCube = cubes[x,y,z];
					if (!curCube.inbuilding) continue;
					// vi.count is the number of exposed sides, so zero means this cube has no wall
					// face.
					if(curCube.vi.count == 0) continue;
					for (int i = 0; i < 4; i++) {
						bool append = curCube.modules[i] == null && curCube.vi.nesw[i];
						if (append) {
							Wall wa = new Wall(this);
							// FillWall takes (x, height, y), so the cube's z, its height, goes
							// second.
							FillWall(curCube.x, curCube.z, curCube.y, i, wa);
							
							wa.facing = i;
							wa.Flatten();
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Flood fill that gathers every connected cube face with the same exposed facing into one
	/// wall.
	/// </summary>
	void FillWall(int x, int h, int y, int facing, Wall w) {
		if (OutOfRange(x, h, y)) return;
		Cube invesCube = plot.cubes[x, h, y];
		if (!invesCube.inbuilding) return;
		if (invesCube.modules[facing] == null && invesCube.vi.nesw[facing]) {
			// Module.empty marks the face as taken, so neither this fill nor UnwrapExterior starts
			// on it again.
			invesCube.modules[facing] = Module.empty;
			w.cubes.Add(invesCube);
		} else return;
	
		
		// Faces 1 (east) and 3 (west) lie in a plane of fixed x and spread along y; faces 0 and 2
		// spread along x. Every facing also spreads up and down.
		if (facing % 2 == 1) {
			FillWall(x, h, y + 1, facing, w); FillWall(x, h, y - 1, facing, w);
		} else {
			FillWall(x + 1, h, y, facing, w); FillWall(x - 1, h, y, facing, w);
		}
		FillWall(x, h + 1, y, facing, w);
		FillWall(x, h - 1, y, facing, w);
	}
	public void FillNI() {
		Cube curCube;

		Cube[,,] cubes = plot.cubes;
		
		int l = cubes.GetLength(0);
		int h = cubes.GetLength(1);
		int w = cubes.GetLength(2);
		
		for (int x = 0; x < l; x++) {
			for (int y = 0; y < h; y++) {
				for (int z = 0; z < w; z++) {
					curCube = cubes[x,y,z];
					// Only building cubes get vi; cubes outside the building keep whatever vi they
					// had.
					if (!curCube.inbuilding) continue;
					curCube.FillNINormal(plot.cubes);
				}
			}
		}

	}

	private void SplitSurfaces() {
		Dictionary<Cube, bool> charted = new Dictionary<Cube, bool>();
		Cube curCube;

		Cube[,,] cubes = plot.cubes;
		
		int l = cubes.GetLength(0);
		int h = cubes.GetLength(1);
		int w = cubes.GetLength(2);
		for (int x = 0; x < l; x++) {
			for (int y = 0; y < h; y++) {
				for (int z = 0; z < w; z++) {
					curCube = cubes[x,y,z];
					// Value false means the cube is not yet assigned to a surface.
					if (!curCube.inbuilding) continue;
					if (curCube.vi.top || curCube.vi.bottom)
					charted.Add(curCube, false);
				}
			}
		}

		// Keys are copied first so the loop does not enumerate the dictionary that FillSurface
		// writes to.
		List<Cube> td = new List<Cube>(charted.Keys);

		foreach(Cube c in td) {
			bool b = true;
			charted.TryGetValue(c, out b);

			if(b) continue;

			List<Cube> s = new List<Cube>();
			surfaces.Add(s);
			FillSurface(c.x, c.y, c.z, s, charted);
		}
	}
	/// <summary>
	/// Spreads over the four horizontal neighbors on layer h, joining only cubes listed in cfs and
	/// not yet visited.
	/// </summary>
	void FillSurface(int x, int y, int h, List<Cube> s, Dictionary<Cube, bool> cfs) {
		if (OutOfRange(x, h, y)) return;
		Cube invesCube = plot.cubes[x, h, y];
		bool b = true;
		if(!cfs.TryGetValue(invesCube, out b)) return;
		if(b) return;

		cfs[invesCube] = true;
		s.Add(invesCube);

		FillSurface(x + 1, y, h, s, cfs);
		FillSurface(x - 1, y, h, s, cfs);
		FillSurface(x, y + 1, h, s, cfs);
		FillSurface(x, y - 1, h, s, cfs);
	}

}

/*
 * A grid cell at x, y with z as its height; neighbors are read as cubes[x, z, y]. Each FillNI
 * method rebuilds vi from the grid. FillNINormal records exposed sides, where the grid edge or a
 * non-building neighbor counts, and exposed top and bottom. FillNIRoof adds the exposed diagonal
 * corners. FillNIABeam marks one facing, or a corner when the cell ahead already faces another
 * way.
 */
using UnityEngine;

public class Cube {
	
	public bool inbuilding;
	public int x, y, z;
	
	public NeighborInfo vi;
	/// <summary>
	/// One entry per side in nesw order (0 north, 1 east, 2 south, 3 west); null means no wall has
	/// claimed that face.
	/// </summary>
	public Module[] modules = new Module[4];
	public SurfO[] surfos = new SurfO[6];

	public int roomID = 100;
	public Cube(int x, int y, int z) {
		this.x = x; this.y = y; this.z = z;
	}
	
	/// <summary>
	/// Looks at the cell in direction facing. If that cell has vi, and its facing is neither
	/// opposite nor unset, this cube becomes a corner with count 0; otherwise only nesw[facing] is
	/// set.
	/// </summary>
	public void FillNIABeam(int facing, Cube[,,] cubes) {
		int gx = cubes.GetLength(0);
		int gy = cubes.GetLength(2);
		bool becomesCorner = false;
		vi = new NeighborInfo();
		Vector2Int d = NeighborInfo.DirToDelta(facing);
		if (x + d.x < 0 || y + d.y < 0 || x + d.x > gx - 1 || y + d.y > gy - 1) {
			//we've overflew the matrix
		} else {
			if (cubes[x + d.x, z, y + d.y].vi != null) {
				//gather info about the cube that got us
				int oppoFacing = -100; //invalid value
				for (int k = 0; k < 4; k++) {
					// The last true side wins: if the cell ahead has nesw[1] and nesw[2] set,
					// oppoFacing is 2.
					if (cubes[x + d.x, z, y + d.y].vi.nesw[k]) oppoFacing = k;
				}
				// Opposite facings differ by 2. Example: facing 0 with oppoFacing 1 sets tr, the
				// north-east corner.
				if (Mathf.Abs(facing - oppoFacing) != 2 && oppoFacing != -100) {
					//now we append our cube
					becomesCorner = true;
					vi.count = 0;
					vi.outercount = 1; //only row ahead is occupied, any other spawn with 0
					bool frNT = oppoFacing == 0 || facing == 0;
					bool frET = oppoFacing == 1 || facing == 1;
					bool frST = oppoFacing == 2 || facing == 2;
					bool frWT = oppoFacing == 3 || facing == 3;
					vi.tr = frNT && frET;
					vi.tl = frNT && frWT;
					vi.br = frST && frET;
					vi.bl = frST && frWT;
				}
			}
		}
		if (!becomesCorner) {
			vi.nesw[facing] = true;
			vi.count = 1;
		}

	}
	/// <summary>
	/// Same side, top and bottom logic as FillNINormal, plus the diagonal corners counted in
	/// outercount.
	/// </summary>
	public void FillNIRoof(Cube[,,] cubes) {
		vi = new NeighborInfo();
		int gx = cubes.GetLength(0);
		int gy = cubes.GetLength(2);
		bool west = x > 0;
		bool south = y > 0;
		bool east = x < gx - 1;
		bool north = y < gy - 1; //b c unity top begins at 0,0

		// A grid edge counts as an exposed side, so count includes it.
		if (!east) {
			vi.nesw[1] = true;
			vi.count++;
		}
		if (!north) {
			vi.nesw[0] = true;
			vi.count++;
		}
		if (!west) {
			vi.nesw[3] = true;
			vi.count++;
		}
		if (!south) {
			vi.nesw[2] = true;
			vi.count++;
		}

		if (west) CheckNeighbor(cubes, -1, 0, 3); 
		if (south) CheckNeighbor(cubes, 0, -1, 2);
		if (east) CheckNeighbor(cubes, 1, 0, 1);
		if (north) CheckNeighbor(cubes, 0, 1, 0);

		int yCount = cubes.GetLength(1);

		if (z < yCount - 1 && !cubes[x, z + 1, y].inbuilding) {
			vi.top = true;
		}
		if (z != 0 && !cubes[x, z - 1, y].inbuilding) {
			vi.bottom = true;
		}

		// A diagonal is tested only when both axes stay inside the grid, so corners off the grid
		// are never counted, unlike sides.
		if (east) { if (north && !cubes[x + 1, z, y + 1].inbuilding) {
					vi.tr = true; vi.outercount++;
				} }
		if (west) { if (south && !cubes[x - 1, z, y - 1].inbuilding) {
					vi.bl = true; vi.outercount++;
				} }
		if (west) { if (north && !cubes[x - 1, z, y + 1].inbuilding) {
					vi.tl = true; vi.outercount++;
				} }
		if (east) { if (south && !cubes[x + 1, z, y - 1].inbuilding) {
					vi.br = true; vi.outercount++;
				} }
	}
	/// <summary>
	/// The caller must make sure the neighbor lies inside the grid; callers check this with the
	/// direction flags.
	/// </summary>
	private void CheckNeighbor(Cube[,,] cubes, int dx, int dy, int facing) {
		if (!cubes[x + dx, z, y + dy].inbuilding) {
			vi.nesw[facing] = true;
			vi.count++;
		}
	}
	public void FillNINormal(Cube[,,] cubes) {
		vi = new NeighborInfo();
		int gx = cubes.GetLength(0);
		int gy = cubes.GetLength(2);
		bool west = x > 0;
		bool south = y > 0;
		bool east = x < gx - 1;
		bool north = y < gy - 1; //b c unity top begins at 0,0

		if (!east) {
			vi.nesw[1] = true;
			vi.count++;
		}
		if (!north) {
			vi.nesw[0] = true;
			vi.count++;
		}
		if (!west) {
			vi.nesw[3] = true;
			vi.count++;
		}
		if (!south) {
			vi.nesw[2] = true;
			vi.count++;
		}

		if (west) CheckNeighbor(cubes, -1, 0, 3); 
		if (south) CheckNeighbor(cubes, 0, -1, 2);
		if (east) CheckNeighbor(cubes, 1, 0, 1);
		if (north) CheckNeighbor(cubes, 0, 1, 0);

		int yCount = cubes.GetLength(1);

		// A cube on the highest layer is never marked top, and one on layer 0 is never marked
		// bottom.
		if (z < yCount - 1 && !cubes[x, z + 1, y].inbuilding) {
			vi.top = true;
		}
		if (z != 0 && !cubes[x, z - 1, y].inbuilding) {
			vi.bottom = true;
		}
	}

	public string ConstructKey() {
		// Key in grid order x, height, y: a cube with x = 2, y = 5 and z = 1 gives "c 2 1 5".
		return "c " + x.ToString() + " " + z.ToString() + " " + y.ToString();
	}

}

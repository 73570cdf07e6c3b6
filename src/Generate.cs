/*
 * On its Start, lays out the town once: the static hill and cliff steps run first, then each of
 * worldx × worldy plots gets a building whose pieces are instantiated under a new object, given a
 * base and merged by material. The ground mesh is built last, once every building exists. A plot
 * cell's y becomes world z and its layer z becomes world y.
 */
using UnityEngine;

/// <summary>
/// Starts the town: terrain, one building on each 8 x 8 plot, then the ground mesh.
/// </summary>
public class Generate : MonoBehaviour
{
	/// <summary>
	/// With 4 × 4 plots of 8 cells each, the buildings cover x and z from 0 to 32.
	/// </summary>
	public static int worldx = 4, worldy = 4;
	public Material basemat;

	void Start()
	{
		HillTop.PopulateHills();
		Cliff.SortByHeight();
		HillTop.FindHighestHill();

		Transform quad = ModelManager.Get("quad").transform;
		for (int x = 0; x < worldx; x++)
		{
			for (int y = 0; y < worldy; y++)
			{
				Plot p = new Plot(x * 8, y * 8, 8, 8);
				p.AlwaysBuildTheThing();
				GameObject ob = new GameObject("building");
				ob.transform.parent = transform;
				PrintBuilding(p.b, ob.transform);
				MeshMod.PrintBase(p.b, ob, quad, basemat);
				MeshMod.CombineByMat(ob.transform, p.b);
				// Parts are placed at the plot's own cell coordinates.
				ob.transform.position = new Vector3(p.startx, 0, p.starty);
			}
		}

		GetComponent<GroundMaker>().MakeGroundMesh();
	}

	static void PrintBuilding(Building b, Transform parent)
	{
		foreach (Cube c in b.plot.cubes)
		{
			for (int i = 0; i < 4; i++)
			{
				if (c.modules[i] == null) continue;
				// Turning forward by 90° × i puts the module on face i, half a cell from the
				// centre: i = 0 gives +z, i = 1 gives +x.
				Vector3 side = Quaternion.Euler(Vector3.up * 90 * i) * Vector3.forward * 0.5f;
				Place(c.modules[i].id, new Vector3(c.x, c.z + 0.5f, c.y) + side, i, parent);
			}
			// The top piece sits one layer up, at c.z + 1, and the bottom piece at c.z.
			if (c.surfos[4] != null) Place(c.surfos[4].id, new Vector3(c.x, c.z + 1, c.y), c.surfos[4].facing, parent);
			if (c.surfos[5] != null) Place(c.surfos[5].id, new Vector3(c.x, c.z, c.y), c.surfos[5].facing, parent);
		}
	}

	static void Place(string id, Vector3 position, int facing, Transform parent)
	{
		Transform t = Instantiate(ModelManager.Get(id)).transform;
		t.position = position;
		// Keeps the prefab's own tilt.
		t.eulerAngles += Vector3.up * 90 * facing;
		t.parent = parent;
	}
}

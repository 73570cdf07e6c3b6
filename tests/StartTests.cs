/*
 * Tests that the town scene and the mesh helpers build what they should. `LoadScene` should
 * produce 16 buildings, each with its own wall and roof colour, on a 4×4 grid. `PrintBase` should
 * lay a foundation strip under each wall's ground cubes, and `CombineByMat` should merge parts
 * into one object per material. Each test resets the scene or the `Random` seed first, because
 * this state is static and shared between tests.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The code keeps static state (hills, cliffs, the prefab table, Random, the scene).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
	[Fact]
	public void SceneBuildsSixteenColouredBuildingsAndTheGround()
	{
		Random.InitState(1);
		Program.LoadScene();
		MonoBehaviour.RunFrames(2);

		Transform town = Program.world.transform;
		Assert.Equal(16, town.childCount);
		List<Color> walls = new List<Color>(), roofs = new List<Color>();
		for (int i = 0; i < town.childCount; i++)
		{
			Transform building = town.GetChild(i);
			// Integer division lays the buildings out in rows of four, 8 units apart; for example,
			// i = 5 gives x = 5/4*8 = 8 and z = 5%4*8 = 8.
			Assert.Equal(new Vector3(i / 4 * 8, 0, i % 4 * 8), building.position);
			MeshRenderer[] groups = building.GetComponentsInChildren<MeshRenderer>();
			// `Single` fails unless exactly one renderer in the building has "wall" in its name,
			// so the parts must already be merged into one wall group.
			walls.Add(groups.Single(g => g.gameObject.name.Contains("wall")).material.color);
			roofs.Add(groups.Single(g => g.gameObject.name.Contains("roof")).material.color);
		}
		Assert.DoesNotContain(Color.white, walls.Concat(roofs));
		// `Distinct` counts of 16 mean no two buildings share a wall colour, or a roof colour.
		Assert.Equal(16, walls.Distinct().Count());
		Assert.Equal(16, roofs.Distinct().Count());

		GameObject ground = GameObject.Find("ground");
		// `Assert.Same` needs the collider to use the very mesh object the filter shows, not an
		// equal copy.
		Assert.Same(ground.GetComponent<MeshFilter>().mesh, ground.GetComponent<MeshCollider>().sharedMesh);
	}

	[Fact]
	public void PrintBaseLaysAJitteredFoundationUnderEachGroundFace()
	{
		GameObject.scene.Clear();
		Random.InitState(3);
		new GameObject("models").AddComponent<ModelManager>();
		Plot plot = new Plot(0, 0, 8, 8);
		plot.AlwaysBuildTheThing();
		GameObject ob = new GameObject("building");
		MeshMod.PrintBase(plot.b, ob, ModelManager.Get("quad").transform, new Material("base"));

		Assert.Equal(plot.b.walls.Count, ob.transform.childCount);
		for (int k = 0; k < plot.b.walls.Count; k++)
		{
			Wall w = (Wall)plot.b.walls[k];
			// Turning forward by a quarter turn per facing step gives half a cube outward. For
			// example, facing 1 points to +x. `along` is the next quarter turn, so it runs
			// parallel to the wall.
			Vector3 outward = Quaternion.Euler(Vector3.up * 90 * w.facing) * Vector3.forward * 0.5f;
			Vector3 along = Quaternion.Euler(Vector3.up * 90 * (w.facing + 1)) * Vector3.forward * 0.5f;
			Vector3[] ver = ob.transform.GetChild(k).GetComponent<MeshFilter>().mesh.vertices;
			// Only cubes at ground level (z == 0) get a foundation face, and each face adds four
			// vertices.
			List<Cube> faces = w.cubes.Cast<Cube>().Where(c => c.z == 0).ToList();
			Assert.Equal(4 * faces.Count, ver.Length);
			foreach (Cube c in faces)
			{
				// The top edge of a face sits at y = -0.5, pushed half a unit outward, and ends at
				// ±along.
				Vector3 top = new Vector3(c.x, -0.5f, c.y) + outward;
				Assert.Contains(ver, v => Near(v, top + along));
				Assert.Contains(ver, v => Near(v, top - along));
			}
			// Half the vertices must lie below y = -1.
			Vector3[] lower = ver.Where(v => v.y < -1).ToArray();
			Assert.Equal(ver.Length / 2, lower.Length);
			// No lower vertex may sit straight under an upper one, so the bottom corners must be
			// shifted sideways.
			Assert.DoesNotContain(lower, v => ver.Any(u => u.y > -1 && Near(u, new Vector3(v.x, u.y, v.z))));
		}
	}

	[Fact]
	public void CombineByMatMergesPartsOfOneMaterialAndColoursThem()
	{
		GameObject.scene.Clear();
		new GameObject("models").AddComponent<ModelManager>();
		Building b = new Building(0);
		GameObject ob = new GameObject("building");
		foreach (string id in new[] { "blank", "floor", "window", "roof", "roofcorner" })
			Object.Instantiate(ModelManager.Get(id)).transform.parent = ob.transform;

		MeshMod.CombineByMat(ob.transform, b);

		Dictionary<string, int> groups = new Dictionary<string, int>();
		for (int i = 0; i < ob.transform.childCount; i++)
		{
			GameObject g = ob.transform.GetChild(i).gameObject;
			groups[g.name] = g.GetComponent<MeshFilter>().mesh.vertices.Length;
			Assert.Equal(0, g.transform.childCount);
			if (g.name.Contains("wall")) Assert.Equal(b.wallcol, g.GetComponent<MeshRenderer>().material.color);
			if (g.name.Contains("roof")) Assert.Equal(b.roofcol, g.GetComponent<MeshRenderer>().material.color);
		}
		// Five parts collapse into three groups, with these names and vertex counts.
		Assert.Equal(new Dictionary<string, int> { { "wall (Instance)", 8 }, { "screen (Instance)", 4 }, { "roof (Instance)", 8 } }, groups);
	}

	static bool Near(Vector3 a, Vector3 b)
	{
		// Manhattan distance under 1e-3 absorbs float rounding from the rotations.
		return Mathf.Abs(a.x - b.x) + Mathf.Abs(a.y - b.y) + Mathf.Abs(a.z - b.z) < 1e-3f;
	}
}

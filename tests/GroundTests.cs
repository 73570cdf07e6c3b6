/*
 * Checks the ground maker against one hand-placed hill with no cliffs, then normal smoothing on a
 * two-quad fold with a 70° limit, and the UV projection chosen per triangle.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GroundTests
{
	[Fact]
	public void GroundMeshLiesOverTheTownAndFollowsTheHillsOutside()
	{
		GameObject.scene.Clear();
		// Hills, cliffs and the scene are static, so each is cleared to keep other tests' data
		// out.
		HillTop.hills.Clear();
		Cliff.cliffs.Clear();
		HillTop.hills.Add(new HillTop(-30, 16, 20, 60));
		GameObject town = new GameObject("town");
		town.AddComponent<ModelManager>();
		GroundMaker maker = town.AddComponent<GroundMaker>();
		maker.slopemat = new Material("slope");
		maker.MakeGroundMesh();

		GameObject ground = GameObject.Find("ground");
		Mesh mesh = ground.GetComponent<MeshFilter>().mesh;
		Vector3[] ver = mesh.vertices;
		Vector3[] normals = mesh.normals;
		// 66 × 66 tiles of four vertices each, 17424 in all.
		Assert.Equal(66 * 66 * 4, ver.Length);
		for (int i = 0; i < ver.Length; i++)
		{
			Vector3 v = ver[i];
			// Inside the 32 × 32 town the ground is flat at −0.3; outside it stays up to 0.25
			// above the hill height.
			if (v.x > 0 && v.x < 32 && v.z > 0 && v.z < 32) Assert.Equal(-0.3f, v.y, 4);
			else Assert.InRange(v.y - HillTop.GetHeight(v.x, v.z), -1e-4f, 0.2501f);
		}
		// Tiles that reach the border slope; those well inside stay flat.
		Assert.Contains(normals, n => n.y < 0.95f);
		Assert.All(Enumerable.Range(0, ver.Length).Where(i => ver[i].x > 1 && ver[i].x < 31 && ver[i].z > 1 && ver[i].z < 31), i => Assert.True(normals[i].y > 0.999f));
		Assert.Same(mesh, ground.GetComponent<MeshCollider>().sharedMesh);
		Assert.Same(MeshMod.slopealpha, maker.slopemat.GetTexture("_Texture3"));
	}

	// Two quads with their own vertices, meeting along the z axis; the second one's far edge at far.
	static Mesh Fold(Vector3 far)
	{
		Mesh mesh = new Mesh();
		Vector3 deep = Vector3.forward;
		mesh.vertices = new[] { new Vector3(-1, 0, 0), new Vector3(), deep + new Vector3(-1, 0, 0), deep, new Vector3(), far, deep, deep + far };
		mesh.triangles = new[] { 0, 2, 1, 2, 3, 1, 4, 6, 5, 6, 7, 5 };
		Unwrapper.RecalculateNormals(mesh, 70);
		return mesh;
	}

	[Fact]
	public void RecalculateNormalsSmoothsShallowFoldsAndKeepsSharpEdgesHard()
	{
		Vector3[] shallow = Fold(new Vector3(1, 0.3f, 0)).normals;
		// Vertices 1 and 4 share the origin, where two flat triangles and one tilted by atan 0.3 ≈
		// 16.7° meet; all lie within 70°, so both get the same sum, leaning about 5.5°.
		Assert.True(Vector3.Angle(shallow[1], shallow[4]) < 0.01f);
		Assert.InRange(Vector3.Angle(shallow[1], Vector3.up), 5, 12);
		Assert.True(Vector3.Angle(shallow[0], Vector3.up) < 0.01f);

		Vector3[] sharp = Fold(Vector3.up).normals;
		// The vertical quad is 90° from the flat one, over the 70° limit, so each side keeps its
		// own face normal.
		Assert.True(Vector3.Angle(sharp[1], Vector3.up) < 0.01f);
		Assert.True(Vector3.Angle(sharp[4], new Vector3(-1, 0, 0)) < 0.01f);
	}

	[Fact]
	public void UnwrapProjectsAlongEachTrianglesMainAxis()
	{
		MeshFilter mf = new GameObject("parts").AddComponent<MeshFilter>();
		mf.mesh = new Mesh();
		mf.mesh.vertices = new[] { new Vector3(1, 2, 3), new Vector3(2, 2, 3), new Vector3(1, 2, 4), new Vector3(5, 0, 6), new Vector3(5, 1, 6), new Vector3(5, 0, 7) };
		mf.mesh.triangles = new[] { 0, 2, 1, 3, 5, 4 };
		Unwrapper.Unwrap(mf);

		Vector2[] uv = mf.mesh.uv;
		// The first triangle lies in y = 2 and maps to (x, z); the second lies in x = 5 and maps
		// to (z, y).
		Assert.Equal(new[] { 1f, 3f, 2f, 3f, 1f, 4f, 6f, 0f, 6f, 1f, 7f, 0f }, uv.SelectMany(u => new[] { u.x, u.y }));
	}
}

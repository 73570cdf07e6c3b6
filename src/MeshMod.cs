/*
 * Gathers the mesh work used to build terrain and buildings. Combine merges meshes into a target
 * in world space and destroys the sources, and the other routines build on it. Ground code calls
 * SlopeAlpha, combines its quads, then calls Raise, whose UVs map the full ground extent onto the
 * slope texture. PrintBase adds foundation strips under a building's walls. CombineByMat regroups
 * a building's children by material name, then tints and unwraps each group. Everything that reads
 * height goes through HillTop.GetHeight, so hills must be populated first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Unity.Collections;
using UnityEngine;
using UnityEngine.Rendering;

public class MeshMod : MonoBehaviour
{
	public Transform plane;
	public static Texture2D slopealpha;

	public static void SlopeAlpha()
	{
		// The texture has one pixel per world unit, including the groundedge margin, matching the
		// range that Raise maps its UVs across.
		slopealpha = new Texture2D(Generate.worldx * 8 + GroundMaker.groundedge * 2, Generate.worldy * 8 + GroundMaker.groundedge * 2, TextureFormat.ARGB32, false);
		for (int x = -GroundMaker.groundedge; x < Generate.worldx * 8 + GroundMaker.groundedge; x++)
		{
			for (int y = -GroundMaker.groundedge; y < Generate.worldy * 8 + GroundMaker.groundedge; y++)
			{
				float height = HillTop.GetHeight(x, y);
				float total = 0;
				// Samples six points on a unit circle, 60 degrees apart, and averages their height
				// differences, each capped at 1.
				for (int i = 0; i < 6; i++)
				{
					float px = 1 * Mathf.Cos(i * Mathf.PI / 3);
					float py = 1 * Mathf.Sin(i * Mathf.PI / 3);
					float ph = HillTop.GetHeight(x + px, y + py);
					float local_total = Mathf.Abs(ph - height);
					if (local_total > 1f) local_total = 1;
					total += local_total;
				}

				total /= 6;
				// Only steep spots show: an average of 0.4 gives white times 0.8, alpha included,
				// while 0.3 or less is fully clear.
				if (total > 0.3)
					slopealpha.SetPixel(x + GroundMaker.groundedge, y + GroundMaker.groundedge, Color.white * total * 2);
				else slopealpha.SetPixel(x + GroundMaker.groundedge, y + GroundMaker.groundedge, Color.clear);
			}
		}

		// Pixels set above stay on the CPU until Apply uploads them.
		slopealpha.Apply();
	}

	public static void PrintBase(Building b, GameObject pob, Transform quad, Material mat)
	{
		foreach (Wall w in b.walls)
		{
			GameObject masterobj = new GameObject("base");
			masterobj.AddComponent<MeshFilter>();
			masterobj.AddComponent<MeshRenderer>().material = mat;
			// Each step of facing turns the quads by 90 degrees, and xoff shifts them half a unit
			// along that facing.
			Vector3 rot = new Vector3(0, 90 * w.facing, 0);
			Vector3 xoff = Quaternion.Euler(rot) * Vector3.forward * 0.5f;
			for (int k = 0; k < w.cubes.Count; k++)
			{
				Cube c = (Cube)w.cubes[k];
				if (c.z != 0) continue;
				// Only the ground-level cubes of the wall get a column of startz + 1 quads
				// reaching below the plot. With startz 0 that is a single quad at y = -1.
				for (int y = 0; y < b.plot.startz + 1; y++)
				{
					Transform po = Instantiate(quad);
					po.position = new Vector3(c.x, y - b.plot.startz - 1, c.y) + xoff;
					po.eulerAngles = rot;
					po.parent = masterobj.transform;
				}
			}

			MeshMod.Combine(masterobj.GetComponentsInChildren<MeshFilter>(), masterobj);

			Mesh msh = masterobj.GetComponent<MeshFilter>().mesh;
			Vector3[] ver = msh.vertices;
			msh.vertices = ver;
			msh.RecalculateBounds();
			Vector2[] tiles = msh.uv;
			if (w.facing == 1 || w.facing == 3)
			{
				for (int i = 0; i < ver.Length; i++)
				{
					Vector3 v = ver[i];
					// Only vertices lower than -0.5 are jittered, by up to 0.3 in x and z, so the
					// top edge stays in place.
					if (v.y < -0.5f)
					{
						v += Vector3.right * (Mathf.PerlinNoise(v.x + v.z, v.y) - 0.5f) * 0.6f;
						v += Vector3.forward * (Mathf.PerlinNoise(v.x + v.z + 1f, v.y + 1f) - 0.5f) * 0.6f;
					}

					ver[i] = v;

					// Walls with facing 1 or 3 are turned 90 or 270 degrees and lie in the z-y
					// plane, so their UVs come from z and y. The other walls use x and y.
					tiles[i] = new Vector2(v.z, v.y);
				}
			}
			else
			{
				for (int i = 0; i < ver.Length; i++)
				{
					Vector3 v = ver[i];
					if (v.y < -0.5f)
					{
						v += Vector3.right * (Mathf.PerlinNoise(v.x + v.z, v.y) - 0.5f) * 0.6f;
						v += Vector3.forward * (Mathf.PerlinNoise(v.x + v.z + 1f, v.y + 1f) - 0.5f) * 0.6f;
					}

					ver[i] = v;

					tiles[i] = new Vector2(v.x, v.y);
				}
			}


			msh.uv = tiles;
			msh.vertices = ver;
			msh.RecalculateBounds();

			// The combined mesh is in world space, so this half-unit lift moves the whole strip
			// up.
			masterobj.transform.position += Vector3.up * 0.5f;
			masterobj.transform.parent = pob.transform;
		}
	}

	public static void CombineByMat(Transform t, Building b)
	{
		List<String> mats = new List<string>();
		List<GameObject> groups = new List<GameObject>();
		ArrayList subs = new ArrayList();
		GetAllChildren(t, subs);

		// The first pass makes one empty group object per distinct material name, named after that
		// material so the second pass can match by name.
		foreach (Transform c in subs)
		{
			MeshRenderer mr_child = c.GetComponent<MeshRenderer>();
			if (mr_child == null) continue;
			if (!mats.Contains(mr_child.material.name))
			{
				mats.Add(mr_child.material.name);
				GameObject gro = new GameObject(mr_child.material.name);
				gro.AddComponent<MeshFilter>();
				gro.AddComponent<MeshRenderer>();
				gro.GetComponent<MeshRenderer>().material = mr_child.material;
				groups.Add(gro);
			}
		}

		for (int i = 0; i < groups.Count; i++)
		{
			GameObject gr = groups[i];
			for (int j = 0; j < subs.Count; j++)
			{
				Transform spot = (Transform)subs[j];
				MeshRenderer mr_child = spot.GetComponent<MeshRenderer>();
				if (mr_child == null) continue;

				if (mr_child.material.name == gr.name)
				{
					// A wood group with over 100 children spawns a fresh group of the same name
					// and stops scanning. Because groups grows, the outer loop reaches the new
					// group later, and it takes the remaining wood pieces.
					if (mr_child.material.name.Contains("wood") && gr.transform.childCount > 100)
					{
						GameObject gro = new GameObject(mr_child.material.name);
						gro.AddComponent<MeshFilter>();
						gro.AddComponent<MeshRenderer>();
						gro.GetComponent<MeshRenderer>().material = mr_child.material;
						groups.Add(gro);
						break;
					}

					mr_child.transform.parent = gr.transform;
					// Removing the moved transform shifts the list, so j-- keeps the next item
					// from being skipped.
					subs.Remove(spot);
					j--;
				}
			}
		}

		foreach (GameObject obj in groups)
		{
			Combine(obj.GetComponentsInChildren<MeshFilter>(), obj);
			obj.transform.parent = t;
			if (obj.name.Contains("wall"))
			{
				obj.GetComponent<MeshRenderer>().material.color = b.wallcol;
			}

			if (obj.name.Contains("frame"))
			{
				obj.GetComponent<MeshRenderer>().material.color = b.framecol;
			}

			if (obj.name.Contains("roof"))
			{
				obj.GetComponent<MeshRenderer>().material.color = b.roofcol;
				// Roof normals are rebuilt with an angle of 70, the same value Raise uses for the
				// ground.
				Unwrapper.RecalculateNormals(obj.GetComponent<MeshFilter>().mesh, 70);
			}

			if (!obj.name.Contains("screen") && !obj.name.Contains("deco"))
			{
				Unwrapper.Unwrap(obj.GetComponent<MeshFilter>());
			}
		}
	}

	public static void GetAllChildren(Transform t, ArrayList a)
	{
		// Appends the transforms below t, skipping t itself, then recurses into each one.
		foreach (Transform child in t.GetComponentsInChildren<Transform>())
		{
			if (child == t) continue;
			a.Add(child);
			GetAllChildren(child, a);
		}
	}

	public static void Combine(MeshFilter[] meshFilters, GameObject newgo)
	{
		CombineInstance[] combine = new CombineInstance[meshFilters.Length];
		for (int i = 0; i < meshFilters.Length; i++)
		{
			combine[i].mesh = meshFilters[i].sharedMesh;
			// Each source keeps its world placement, so the merged mesh lives in world
			// coordinates.
			combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
		}

		newgo.GetComponent<MeshFilter>().mesh = new Mesh();
		newgo.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
		foreach (MeshFilter mf in meshFilters)
		{
			// GetComponentsInChildren includes newgo's own MeshFilter, so newgo is excluded while
			// the sources are destroyed.
			if (mf.transform != newgo.transform)
				Destroy(mf.gameObject);
		}

		newgo.isStatic = true;
	}

	public static void Raise(MeshFilter mf)
	{
		Mesh mesh = mf.mesh;

		Vector3[] ver = mesh.vertices;
		mesh.vertices = ver;
		mesh.RecalculateBounds();

		Vector2[] tiles = mesh.uv;
		for (int i = 0; i < ver.Length; i++)
		{
			// UVs map the whole ground, margin included, onto 0..1. With groundedge 50 and worldx
			// 4 the width is 132, so x = -50 maps to 0 and x = 82 maps to 1.
			tiles[i] = new Vector2((ver[i].x + GroundMaker.groundedge) / (Generate.worldx * 8 + GroundMaker.groundedge * 2), (ver[i].z + GroundMaker.groundedge) / (Generate.worldy * 8 + GroundMaker.groundedge * 2));
			// Vertices strictly inside the world stay flat. The rest take the terrain height plus
			// up to 0.25 of fine noise.
			if (ver[i].x > 0 && ver[i].x < Generate.worldx * 8 && ver[i].z > 0 && ver[i].z < Generate.worldy * 8)
				continue;
			float x = ver[i].x;
			float y = ver[i].z;
			float height = HillTop.GetHeight(x, y) + Mathf.PerlinNoise(x * 0.5f, y * 0.5f) * 0.25f;
			ver[i] = new Vector3(x, height, y);
		}

		mesh.uv = tiles;
		mesh.vertices = ver;

		Unwrapper.RecalculateNormals(mesh, 70);
		mesh.RecalculateBounds();
	}
}

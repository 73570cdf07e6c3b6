using System.Collections.Generic;
using UnityEngine;

public class Unwrapper {
	/// <summary>
	/// Smooths each vertex over the triangles at its position that bend less than angle degrees
	/// from its own; sharper edges stay hard.
	/// </summary>
	public static void RecalculateNormals(Mesh mesh, float angle) {
		Vector3[] ver = mesh.vertices;
		int[] tris = mesh.triangles;
		Vector3[] faces = new Vector3[tris.Length / 3];
		Dictionary<(float, float, float), List<int>> at = new Dictionary<(float, float, float), List<int>>();
		for (int i = 0; i < tris.Length; i++) {
			Vector3 v = ver[tris[i]];
			if (i % 3 == 0) faces[i / 3] = Face(ver, tris, i);
			if (!at.TryGetValue((v.x, v.y, v.z), out List<int> list)) at[(v.x, v.y, v.z)] = list = new List<int>();
			list.Add(i / 3);
		}

		Vector3[] normals = new Vector3[ver.Length];
		for (int i = 0; i < tris.Length; i++) {
			Vector3 v = ver[tris[i]];
			Vector3 sum = new Vector3();
			foreach (int t in at[(v.x, v.y, v.z)]) {
				if (Vector3.Angle(faces[i / 3], faces[t]) < angle) sum += faces[t];
			}
			normals[tris[i]] = sum.normalized;
		}
		mesh.normals = normals;
	}

	/// <summary>
	/// World-aligned UVs, projected along each triangle's main axis.
	/// </summary>
	public static void Unwrap(MeshFilter mf) {
		Mesh mesh = mf.mesh;
		Vector3[] ver = mesh.vertices;
		int[] tris = mesh.triangles;
		Vector2[] uv = new Vector2[ver.Length];
		for (int i = 0; i < tris.Length; i += 3) {
			Vector3 n = Face(ver, tris, i);
			float ax = Mathf.Abs(n.x), ay = Mathf.Abs(n.y), az = Mathf.Abs(n.z);
			for (int k = i; k < i + 3; k++) {
				Vector3 v = ver[tris[k]];
				if (ax >= ay && ax >= az) uv[tris[k]] = new Vector2(v.z, v.y);
				else if (ay >= az) uv[tris[k]] = new Vector2(v.x, v.z);
				else uv[tris[k]] = new Vector2(v.x, v.y);
			}
		}
		mesh.uv = uv;
	}

	// The normal of the triangle whose corners start at tris[i].
	static Vector3 Face(Vector3[] ver, int[] tris, int i) {
		return Vector3.Cross(ver[tris[i + 1]] - ver[tris[i]], ver[tris[i + 2]] - ver[tris[i]]).normalized;
	}
}

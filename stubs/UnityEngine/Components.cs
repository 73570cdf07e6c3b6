// Stand-in for the Unity engine (not the engine): meshes, materials, textures, light, physics and input, without drawing or collisions.
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace Unity.Collections {
	public enum Allocator { Temp }
}

namespace UnityEngine.Rendering {
	public enum ShadowCastingMode { On, TwoSided }
}

namespace UnityEngine {
	public class Mesh : Object {
		Vector3[] verts = new Vector3[0], norms = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		int[] tris = new int[0];

		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])norms.Clone(); } set { norms = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
		public int[] triangles { get { return (int[])tris.Clone(); } set { tris = (int[])value.Clone(); } }

		// The built-in quad: 1 x 1 in x and y, facing -z.
		internal static Mesh Quad() {
			Vector3 back = new Vector3(0, 0, -1);
			return new Mesh {
				verts = new[] { new Vector3(-.5f, -.5f, 0), new Vector3(.5f, -.5f, 0), new Vector3(-.5f, .5f, 0), new Vector3(.5f, .5f, 0) },
				norms = new[] { back, back, back, back },
				uvs = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) },
				tris = new[] { 0, 2, 1, 2, 3, 1 }
			};
		}

		public void CombineMeshes(CombineInstance[] combine) {
			List<Vector3> v = new List<Vector3>(), n = new List<Vector3>();
			List<Vector2> u = new List<Vector2>();
			List<int> t = new List<int>();
			foreach (CombineInstance c in combine.Where(c => c.mesh != null)) {
				int offset = v.Count;
				t.AddRange(c.mesh.tris.Select(i => i + offset));
				v.AddRange(c.mesh.verts.Select(p => Vector3.Of(N.Vector3.Transform(p.Num, c.transform.m))));
				n.AddRange(c.mesh.norms.Select(p => Vector3.Of(N.Vector3.TransformNormal(p.Num, c.transform.m)).normalized));
				u.AddRange(c.mesh.uvs);
			}
			verts = v.ToArray(); norms = n.ToArray(); uvs = u.ToArray(); tris = t.ToArray();
		}

		// Nothing here reads the bounds.
		public void RecalculateBounds() { }
	}

	public struct CombineInstance {
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class MeshCollider : Component {
		public Mesh sharedMesh;
	}

	public class MeshRenderer : Component {
		public Rendering.ShadowCastingMode shadowCastingMode;
		public Material sharedMaterial;
		bool own;

		// The first read gives the renderer its own copy of a shared material.
		public Material material {
			get {
				if (!own && sharedMaterial != null) sharedMaterial = new Material(sharedMaterial.name + " (Instance)") { color = sharedMaterial.color };
				own = true;
				return sharedMaterial;
			}
			set { sharedMaterial = value; own = true; }
		}
	}

	public class Material : Object {
		public Color color = Color.white;
		Dictionary<string, object> props = new Dictionary<string, object>();

		// The host's way to make a material; the engine makes them from a shader.
		public Material(string name) { this.name = name; }
		public void SetFloat(string prop, float f) { props[prop] = f; }
		public void SetColor(string prop, Color c) { props[prop] = c; }
		public void SetTexture(string prop, Texture2D t) { props[prop] = t; }
		public void EnableKeyword(string keyword) { props[keyword] = true; }
		public float GetFloat(string prop) { return (float)props[prop]; }
		public Color GetColor(string prop) { return (Color)props[prop]; }
		public Texture2D GetTexture(string prop) { return (Texture2D)props[prop]; }
	}

	public enum TextureFormat { ARGB32 }

	public class Texture2D : Object {
		public int width, height;
		Color[] pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipChain) {
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
		public void SetPixel(int x, int y, Color c) { pixels[Index(x, y)] = c; }
		// Repeat wrapping: coordinates outside the texture come round from the other side.
		public Color GetPixel(int x, int y) { return pixels[Index(x, y)]; }
		int Index(int x, int y) { return ((y % height + height) % height) * width + (x % width + width) % width; }
		// Uploads to the graphics card, which this stand-in has not.
		public void Apply() { }
	}

	public class Light : Component {
		public float intensity = 1;
	}

	public static class RenderSettings {
		public static Color ambientSkyColor, ambientEquatorColor, ambientGroundColor, fogColor;
	}

	public enum ForceMode { Force, VelocityChange }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1;
		public bool freezeRotation, useGravity = true;
		Vector3 pending;

		// Forces wait for the physics step after FixedUpdate; a force acts over that step of 0.02 s.
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) {
			pending += mode == ForceMode.VelocityChange ? force : force * (0.02f / mass);
		}

		internal void Step() {
			velocity += pending;
			pending = new Vector3();
		}
	}

	// The keyboard is a device: the host sets the values that the game reads.
	public static class Input {
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static HashSet<string> buttons = new HashSet<string>();
		public static float GetAxis(string axis) { return axes.GetValueOrDefault(axis); }
		public static bool GetButton(string button) { return buttons.Contains(button); }
	}
}

// Stand-in for the Unity engine (not the engine): the scene's objects, their hierarchy and the prefabs under Resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		public static T Instantiate<T>(T original) where T : Object {
			if (original is Component c) {
				GameObject copy = c.gameObject.Clone();
				return (T)(Object)copy.components[c.gameObject.components.IndexOf(c)];
			}
			return (T)(Object)((GameObject)(Object)original).Clone();
		}

		/// <summary>
		/// Takes only a whole game object and removes it and its children from the scene at once;
		/// Unity also destroys components and waits until the end of the frame.
		/// </summary>
		public static void Destroy(Object o) {
			GameObject g = o as GameObject;
			g.transform.parent = null;
			foreach (Transform t in g.GetComponentsInChildren<Transform>()) GameObject.scene.Remove(t.gameObject);
		}
	}

	public class GameObject : Object {
		// The live scene; the host clears it to load a new one.
		public static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public bool isStatic;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		/// <summary>
		/// Searches every object in the list, with no notion of inactive objects or of '/' paths,
		/// both of which Unity's Find handles.
		/// </summary>
		public static GameObject Find(string name) { return scene.Find(g => g.name == name); }

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			Attach(c);
			(c as MonoBehaviour)?.Call("Awake");
			return c;
		}

		void Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>() where T : Component {
			List<T> found = new List<T>(components.OfType<T>());
			foreach (Transform child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return found.ToArray();
		}

		internal GameObject Clone() {
			// The copy keeps the original's name, where Unity appends "(Clone)", and its
			// behaviours get no Awake call, where Unity calls Awake on instantiated active
			// objects.
			GameObject g = new GameObject(name);
			g.isStatic = isStatic;
			g.transform.position = transform.position;
			g.transform.eulerAngles = transform.eulerAngles;
			g.transform.localScale = transform.localScale;
			foreach (Component c in components.Skip(1)) g.Attach(c.Copy());
			foreach (Transform child in transform.children) child.gameObject.Clone().transform.parent = g.transform;
			return g;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
		internal Component Copy() { return (Component)MemberwiseClone(); }
		// The host sends a contact's messages, such as OnCollisionStay, this way.
		public void SendMessage(string method) {
			foreach (MonoBehaviour b in gameObject.components.OfType<MonoBehaviour>()) b.Call(method);
		}
	}

	// Parents are never turned or scaled here, so a world position is the parent's plus the local offset.
	public class Transform : Component {
		Vector3 local;
		Transform up;
		internal List<Transform> children = new List<Transform>();
		public Vector3 eulerAngles;
		public Vector3 localScale = Vector3.one;

		public Vector3 position {
			get { return up == null ? local : up.position + local; }
			set { local = up == null ? value : value - up.position; }
		}

		public Transform parent {
			get { return up; }
			set {
				Vector3 world = position;
				up?.children.Remove(this);
				up = value;
				up?.children.Add(this);
				position = world;
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }

		public Matrix4x4 localToWorldMatrix {
			get {
				Quaternion r = Quaternion.Euler(eulerAngles);
				return new Matrix4x4 { m = System.Numerics.Matrix4x4.CreateScale(localScale.Num) * System.Numerics.Matrix4x4.CreateFromQuaternion(r.q) * System.Numerics.Matrix4x4.CreateTranslation(position.Num) };
			}
		}

		public Vector3 TransformDirection(Vector3 d) { return Quaternion.Euler(eulerAngles) * d; }
	}

	public class MonoBehaviour : Component {
		bool started;

		internal void Call(string method) {
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
		}

		// The host's frame loop: Start once for each live behaviour, then FixedUpdate and Update each frame.
		public static void RunFrames(int frames) {
			for (int f = 0; f < frames; f++) {
				List<MonoBehaviour> live = GameObject.scene.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
				foreach (MonoBehaviour b in live.Where(b => !b.started)) {
					b.started = true;
					b.Call("Start");
				}
				foreach (MonoBehaviour b in live) b.Call("FixedUpdate");
				foreach (Rigidbody r in GameObject.scene.SelectMany(g => g.components).OfType<Rigidbody>()) r.Step();
				foreach (MonoBehaviour b in live) b.Call("Update");
			}
		}
	}

	// Reads the placeholders' subset of the text prefab format: names, the rotation, the built-in quad, the material.
	public static class Resources {
		public static Object[] LoadAll(string path) {
			List<Object> loaded = new List<Object>();
			foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", path), "*.prefab")) {
				GameObject g = new GameObject(null);
				GameObject.scene.Remove(g);
				string doc = "";
				foreach (string line in File.ReadLines(file)) {
					string[] kv = line.Trim().Split(": ", 2);
					if (!line.StartsWith(" ") && line.EndsWith(":")) doc = line.TrimEnd(':');
					if (line == "MeshRenderer:") g.AddComponent<MeshRenderer>();
					if (kv[0] == "m_Name" && doc == "GameObject") g.name = kv[1];
					if (kv[0] == "m_Name" && doc == "Material") g.GetComponent<MeshRenderer>().sharedMaterial = new Material(kv[1]);
					if (kv[0] == "m_Mesh" && kv[1].Contains("fileID: 10210")) g.AddComponent<MeshFilter>().sharedMesh = Mesh.Quad();
					if (kv[0] == "m_LocalRotation") {
						float[] q = kv[1].Trim('{', '}').Split(',').Select(p => float.Parse(p.Split(':')[1], CultureInfo.InvariantCulture)).ToArray();
						g.transform.eulerAngles = Euler(q[0], q[1], q[2], q[3]);
					}
				}
				loaded.Add(g);
			}
			return loaded.ToArray();
		}

		// Z, X, Y angles of a rotation; at X = ±90 the turn about Z is folded into Y.
		static Vector3 Euler(float x, float y, float z, float w) {
			float sx = Mathf.Clamp(-2 * (y * z - w * x), -1, 1);
			float ay, az = 0;
			if (Math.Abs(sx) > 0.9999f) ay = MathF.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
			else {
				ay = MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				az = MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
			}
			return new Vector3(MathF.Asin(sx), ay, az) * (180 / Mathf.PI);
		}
	}
}

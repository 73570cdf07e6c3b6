// The host's part: loads the scene that the engine would load, runs its frames and prints what came out.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Static so that Main can read the objects back after the frames have run.
	/// </summary>
	public static GameObject world, sun, player;

	/// <summary>
	/// The scene list is cleared first so a second load starts empty. Fields such as basemat and
	/// slopemat are set after AddComponent returns, so Awake cannot see them, but Start, which runs
	/// on the first frame, can.
	/// </summary>
	public static void LoadScene()
	{
		GameObject.scene.Clear();
		world = new GameObject("world");
		world.AddComponent<ModelManager>();
		world.AddComponent<GroundMaker>().slopemat = new Material("slope");
		world.AddComponent<Generate>().basemat = new Material("base");

		sun = new GameObject("sun");
		sun.AddComponent<Light>();
		DayNight dayNight = sun.AddComponent<DayNight>();
		dayNight.sky = new Material("sky");
		dayNight.skycol = new Texture2D(1, 16, TextureFormat.ARGB32, false);
		dayNight.horizcol = new Texture2D(1, 16, TextureFormat.ARGB32, false);

		player = new GameObject("player");
		player.AddComponent<Rigidbody>();
		player.AddComponent<RigidBodycontroler>();
		// Set once before the frames run, so each frame's GetAxis reads 1 unless something changes
		// it.
		Input.axes["Vertical"] = 1;
	}

	public static void Main()
	{
		LoadScene();
		// On the first frame Start runs on each behaviour, which builds the town and ground; all
		// ten frames then run FixedUpdate, the physics step and Update.
		MonoBehaviour.RunFrames(10);

		for (int i = 0; i < world.transform.childCount; i++)
		{
			Transform building = world.transform.GetChild(i);
			Console.Write("building at " + Show(building.position) + ":");
			for (int j = 0; j < building.childCount; j++)
			{
				Transform group = building.GetChild(j);
				Console.Write(" " + group.gameObject.name + " " + group.GetComponent<MeshFilter>().mesh.vertices.Length);
			}
			Console.WriteLine();
		}

		// Find returns the first scene object with that name, so a missing ground ends in a null
		// reference here.
		Vector3[] ground = GameObject.Find("ground").GetComponent<MeshFilter>().mesh.vertices;
		Console.WriteLine("ground: " + ground.Length + " vertices, height " + ground.Min(v => v.y).ToString("F2") + " to " + ground.Max(v => v.y).ToString("F2"));
		Console.WriteLine("sun: intensity " + sun.GetComponent<Light>().intensity.ToString("F3") + ", angles " + Show(sun.transform.eulerAngles));
		Console.WriteLine("player: velocity " + Show(player.GetComponent<Rigidbody>().velocity));
	}

	static string Show(Vector3 v)
	{
		return "(" + v.x.ToString("F2") + ", " + v.y.ToString("F2") + ", " + v.z.ToString("F2") + ")";
	}
}

/*
 * Builds the terrain as one mesh. Quads 2 units wide tile the world plus a margin of groundedge on
 * every side, MeshMod.Combine merges them, and MeshMod.Raise then lifts the vertices outside the
 * world to the terrain height. MeshMod.SlopeAlpha runs first so its steepness texture exists when
 * it is bound to the slope material at the end.
 */
using UnityEngine;

public class GroundMaker : MonoBehaviour
{
	public static int groundedge = 50;
	public Transform groundob;
	public Material slopemat;

	public void MakeGroundMesh()
	{
		groundob = ModelManager.Get("quad").transform;

		MeshMod.SlopeAlpha();

		GameObject masterobj = new GameObject("ground");
		masterobj.AddComponent<MeshFilter>();
		masterobj.AddComponent<MeshRenderer>().material = slopemat;
		masterobj.AddComponent<MeshCollider>();
		masterobj.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.TwoSided;
		// With groundedge 50 and worldx 4, x runs from -50 to 80 in steps of 2, which is 66
		// columns.
		for (int x = -groundedge; x < Generate.worldx * 8 + groundedge; x += 2)
		{
			for (int y = -groundedge; y < Generate.worldy * 8 + groundedge; y += 2)
			{
				Transform obj = Instantiate(groundob);
				obj.position = new Vector3(x, -0.3f, y);
				obj.localScale = Vector3.one * 2;
				obj.parent = masterobj.transform;
				// Quads inside the world keep their default rotation, since Raise leaves those
				// vertices flat anyway.
				if (x > 0 && x < Generate.worldx * 8 && y > 0 && y < Generate.worldy * 8)
					continue;
				float hup = HillTop.GetHeight(x + 1, y + 1);
				float hdown = HillTop.GetHeight(x - 1, y - 1);
				float hleft = HillTop.GetHeight(x - 1, y + 1);
				float hright = HillTop.GetHeight(x + 1, y - 1);
				float horz = Mathf.Abs(hup - hdown);
				float vert = Mathf.Abs(hleft - hright);
				// Turns the quad when heights differ more along one diagonal than along the other.
				if (horz > vert)
				{
					obj.eulerAngles += Vector3.up * 90;
				}
			}
		}

		MeshMod.Combine(masterobj.GetComponentsInChildren<MeshFilter>(), masterobj);
		MeshMod.Raise(masterobj.GetComponent<MeshFilter>());
		masterobj.GetComponent<MeshCollider>().sharedMesh = masterobj.GetComponent<MeshFilter>().mesh;
		slopemat.SetTexture("_Texture3", MeshMod.slopealpha);
		slopemat.EnableKeyword("_GLOSSYREFLECTIONS_OFF");
		slopemat.SetFloat("_GlossyReflections", 0);
	}


	// Update is called once per frame
	void Update()
	{

	}
}

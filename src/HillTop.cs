/*
 * Defines the terrain height field that the ground and slope code sample. It sums cosine-shaped
 * hills, overrides them in places with Perlin-noise cliff plateaus, and sinks the terrain beyond
 * 40 units from the world centre. PopulateHills must fill the static hills and Cliff.cliffs lists
 * before GetHeight is called, or only the sinking term applies.
 */
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class HillTop
{
	private static int xoff = Random.Range(0, 100);
	private static int yoff = Random.Range(0, 100);
	public float x;
	public float y;
	public float z;
	public float r;
	public static ArrayList hills = new ArrayList();
	public static HillTop highesthill = new HillTop();

	public HillTop(float x1, float y1, float z1, float r1)
	{
		x = x1;
		y = y1;
		z = z1;
		r = r1;
	}


	public HillTop()
	{
		int doright = Random.Range(0, 2);
		if (doright == 0) x = Random.Range(100, 200);
		else x = Random.Range(-100, -200);
		int doup = Random.Range(0, 2);
		if (doup == 0) y = Random.Range(100, 200);
		else y = Random.Range(-100, -200);
		// The radius is 100 to 199, so the peak z is 20 to 39.8.
		r = Random.Range(100, 200);
		z = r * 0.2f;
	}

	public static void FindHighestHill()
	{
		highesthill.r = 0;
		for (int i = 0; i < hills.Count; i++)
		{
			HillTop h = (HillTop)hills[i];
			if (h.r > highesthill.r) highesthill = h;
		}
	}


	/// <summary>
	/// Height falls from z0 at the centre to zero at the radius along a cosine curve. At half the
	/// radius u is 0.5, mu2 is 0.5 and the result is z0 / 2.
	/// </summary>
	public static float Interpolate(Vector3 v, float x0, float y0, float z0, float radius)
	{
		float x = v.x;
		float y = v.y;
		float dist = Mathf.Sqrt(Mathf.Pow(x0 - x, 2) + Mathf.Pow(y0 - y, 2));
		float u = dist / radius;
		if (u > 1) u = 1;
		if (u < 0) u = 0;
		return CosineInterpolate(z0, 0, u);
	}


	static float CosineInterpolate(float y1, float y2, float mu)
	{
		float mu2 = (1 - Mathf.Cos(mu * Mathf.PI)) / 2;
		return (y1 * (1 - mu2) + y2 * mu2);
	}


	public static void PopulateHills()
	{
		int amount = Random.Range(1, 4);
		for (int i = 0; i < amount; i++)
		{
			HillTop ht = new HillTop();
			hills.Add(ht);
		}

		int cliffAmount = 1;
		for (int i = 0; i < cliffAmount; i++)
		{
			// The constructor adds the cliff to Cliff.cliffs.
			new Cliff();
		}
	}

	public static float GetHeight(float x, float y)
	{
		float height = 0;
		for (int i = 0; i < hills.Count; i++)
		{
			HillTop hill = (HillTop)hills[i];
			height += Interpolate(new Vector3(x, y, 0), hill.x, hill.y, hill.z, hill.r);
		}

		for (int i = Cliff.cliffs.Count - 1; i >= 0; i--)
		{
			Cliff c = Cliff.cliffs[i];
			float noise = Mathf.PerlinNoise(x * 0.03f + c.xoff, y * 0.03f + c.yoff);
			// With noise 0.6 and cliff height 3, hi is 3 + 3 - 5 = 1. A cliff only applies where
			// the summed hill height is below its own height.
			float hi = (5 * noise) + (c.height - 5);
			if (height < c.height && noise > 0.4f)
				height = hi;
		}

		float dist = Vector2.Distance(new Vector2(x, y) ,new Vector2( Generate.worldx * 4, Generate.worldy * 4));
		// At 60 units from the centre the height drops by 10.
		if (dist > 40)
		{
			height -= (dist- 40) * 0.5f;
		}

		return height;
	}
}

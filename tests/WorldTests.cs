/*
 * Tests the terrain, the sun and the player. Terrain height comes from hills and cliffs, and the
 * sun drives lighting and sky colour. The player's `Rigidbody` is moved by input, and the prefab
 * table looks models up by name. The static hill and cliff lists are cleared before use so earlier
 * tests can't change the heights.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests
{
	[Fact]
	public void HillsRiseToTheirPeakAndTheLandFallsAwayFromTown()
	{
		// A hill of height 20 and radius 10 peaks at its centre whatever the third coordinate. It
		// falls to 0 ten units away along either axis.
		Assert.Equal(20f, HillTop.Interpolate(new Vector3(5, 7, 99), 5, 7, 20, 10), 3);
		Assert.Equal(0f, HillTop.Interpolate(new Vector3(15, 7, 0), 5, 7, 20, 10), 3);
		Assert.Equal(0f, HillTop.Interpolate(new Vector3(5, 30, 0), 5, 7, 20, 10), 3);

		HillTop.hills.Clear();
		Cliff.cliffs.Clear();
		// With no hills or cliffs, the ground stays at 0 forty units east of town and drops to -5
		// fifty units south.
		Assert.Equal(0f, HillTop.GetHeight(16 + 40, 16), 3);
		Assert.Equal(-5f, HillTop.GetHeight(16, 16 - 50), 3);

		HillTop.hills.Add(new HillTop(16, 16, 6, 100));
		Assert.Equal(6f, HillTop.GetHeight(16, 16), 3);
	}

	[Fact]
	public void ACliffReplacesLowerGroundWhereItsNoisePassesPointFour()
	{
		HillTop.hills.Clear();
		Cliff.cliffs.Clear();
		Cliff cliff = new Cliff();
		cliff.height = 3;
		// Zero offsets make the cliff's noise match `PerlinNoise(x*0.03, y*0.03)`, recomputed
		// here.
		cliff.xoff = cliff.yoff = 0;
		int raised = 0;
		for (int x = -12; x < 44; x += 4)
		{
			for (int y = -12; y < 44; y += 4)
			{
				float noise = Mathf.PerlinNoise(x * 0.03f, y * 0.03f);
				if (noise > 0.4f) raised++;
				// Above the 0.4 threshold the height is 5*noise - 2, so noise 0.6 gives 1. At
				// exactly 0.4 it gives 0, which keeps the step between the two regions continuous.
				Assert.Equal(noise > 0.4f ? 5 * noise - 2 : 0, HillTop.GetHeight(x, y), 3);
			}
		}
		// Of the 14×14 samples, at least one must be raised and at least one flat, so the
		// threshold is really tested.
		Assert.InRange(raised, 1, 14 * 14 - 1);

		HillTop.hills.Add(new HillTop(0, 15, 50, 200));
		// Near its peak the hill's height wins over the cliff.
		Assert.True(HillTop.GetHeight(0, 15) > 49);

		// The constructor registers each new cliff, giving three in the list to sort in ascending
		// order.
		new Cliff().height = 2;
		new Cliff().height = 0;
		Cliff.SortByHeight();
		Assert.Equal(new[] { 0, 2, 3 }, Cliff.cliffs.Select(c => c.height));
	}

	[Fact]
	public void TheSunTurnsAndLightsTheSkyFromTheRowsOfItsTextures()
	{
		GameObject.scene.Clear();
		GameObject sun = new GameObject("sun");
		Light light = sun.AddComponent<Light>();
		DayNight dayNight = sun.AddComponent<DayNight>();
		dayNight.sky = new Material("sky");
		dayNight.skycol = new Texture2D(1, 16, TextureFormat.ARGB32, false);
		dayNight.horizcol = new Texture2D(1, 16, TextureFormat.ARGB32, false);
		for (int row = 0; row < 16; row++)
		{
			dayNight.skycol.SetPixel(0, row, new Color(row / 16f, 0, 0));
			dayNight.horizcol.SetPixel(0, row, new Color(0, row / 16f, 0));
		}

		// After 200 frames, one more frame shows the per-frame step.
		MonoBehaviour.RunFrames(200);
		float before = dayNight.sky.GetFloat("_TOD");
		MonoBehaviour.RunFrames(1);
		float progress = dayNight.sky.GetFloat("_TOD");

		// At 90°, sin is 1, so intensity is 1.3 and each frame adds 0.15 to the time of day.
		float sin = Mathf.Sin(Mathf.PI * before / 180);
		Assert.Equal(0.6f * sin + 0.7f, light.intensity, 4);
		Assert.Equal(before + 0.25f - 0.1f * sin, progress, 4);
		Assert.Equal(before, sun.transform.eulerAngles.x, 4);
		// The colour row comes from progress and truncates toward zero. For example, progress 90
		// gives 16 + (int)(-4) = 12, so the sky red is 0.75 and the ground green is 12/32, half
		// the horizon row.
		int wrapped = 16 + (int)(-16 * progress / 360);
		Assert.True(wrapped < 16);
		Assert.Equal(wrapped / 16f, RenderSettings.ambientSkyColor.r, 4);
		Assert.Equal(wrapped / 32f, RenderSettings.ambientGroundColor.g, 4);
		Assert.Equal(RenderSettings.ambientSkyColor, dayNight.sky.GetColor("_FogColor"));
	}

	static Rigidbody Player(float turn)
	{
		// The scene and input tables are static, so each player starts with no leftover objects,
		// axes or buttons.
		GameObject.scene.Clear();
		Input.axes.Clear();
		Input.buttons.Clear();
		GameObject player = new GameObject("player");
		player.transform.eulerAngles = new Vector3(0, turn, 0);
		Rigidbody body = player.AddComponent<Rigidbody>();
		player.AddComponent<RigidBodycontroler>().maxVelocityChange = 3;
		return body;
	}

	[Fact]
	public void ThePlayerWalksAlongItsFacingAndJumps()
	{
		Rigidbody body = Player(90);
		// Gravity is off; the controller subtracts 0.2 per frame itself.
		Assert.False(body.useGravity);
		Input.axes["Vertical"] = 1;
		MonoBehaviour.RunFrames(1);
		// Facing 90° turns forward into +x. Speed then rises by at most `maxVelocityChange` (3)
		// per frame, reaching 3 and then 6.
		Assert.Equal(3f, body.velocity.x, 4);
		Assert.Equal(0f, body.velocity.z, 4);
		Assert.Equal(-0.2f, body.velocity.y, 4);
		MonoBehaviour.RunFrames(1);
		Assert.Equal(6f, body.velocity.x, 4);
		Assert.Equal(-0.4f, body.velocity.y, 4);

		body = Player(0);
		Input.buttons.Add("Jump");
		MonoBehaviour.RunFrames(1);
		// Jump does nothing until a collision marks the player as grounded.
		Assert.Equal(-0.2f, body.velocity.y, 4);
		body.SendMessage("OnCollisionStay");
		MonoBehaviour.RunFrames(2);
		// The jump gives sqrt(2*2*10) ≈ 6.32, less two frames of 0.2 fall.
		Assert.Equal(Mathf.Sqrt(2 * 2 * 10) - 0.4f, body.velocity.y, 4);

		body = Player(0);
		// With `canJump` false, even a grounded player doesn't jump.
		body.GetComponent<RigidBodycontroler>().canJump = false;
		Input.buttons.Add("Jump");
		body.SendMessage("OnCollisionStay");
		MonoBehaviour.RunFrames(1);
		Assert.Equal(-0.2f, body.velocity.y, 4);
	}

	[Fact]
	public void ThePrefabTableHoldsTheArtByName()
	{
		new GameObject("models").AddComponent<ModelManager>();
		GameObject quad = ModelManager.Get("quad");
		Assert.Equal("quad", quad.name);
		// The quad prefab comes rotated 90° about x, and an unknown name returns null rather than
		// throwing.
		Assert.Equal(90f, quad.transform.eulerAngles.x, 3);
		Assert.NotNull(quad.GetComponent<MeshFilter>().sharedMesh);
		Assert.Null(ModelManager.Get("tower"));
	}
}

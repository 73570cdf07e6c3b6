public class Surface {
	/// <summary>
	/// Open tops that no roof covers get a flat roof; open bottoms get a floor.
	/// </summary>
	public static void Protruding(Cube[,,] cubes) {
		foreach (Cube c in cubes) {
			if (!c.inbuilding) continue;
			if (c.vi.top && c.surfos[4] == null) c.surfos[4] = new SurfO("rooftop", 0);
			if (c.vi.bottom) c.surfos[5] = new SurfO("floor", 0);
		}
	}
}

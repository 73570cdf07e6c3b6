using System.Collections;
using UnityEngine;

public class Wall {
	public ArrayList cubes = new ArrayList();
	public int facing;

	public Wall(Building b) {
		b.walls.Add(this);
	}

	/// <summary>
	/// Gives each claimed face its module: one door on layer 0, windows and blanks elsewhere.
	/// </summary>
	public void Flatten() {
		ArrayList ground = new ArrayList();
		foreach (Cube c in cubes) {
			if (c.z == 0) ground.Add(c);
		}
		Cube door = ground.Count > 0 ? (Cube)ground[Random.Range(0, ground.Count)] : null;
		foreach (Cube c in cubes) {
			if (c == door) c.modules[facing] = Module.door;
			else c.modules[facing] = Random.Range(0, 2) == 0 ? Module.window : Module.blank;
		}
	}
}

/*
 * Named 1-by-1 wall modules shared as static instances; FillWall stores Module.empty in a cube
 * face to claim it for a wall.
 */
using UnityEngine;

public class Module {
	public int h, w;
	public string id;

	public Module(int w, int h, string id) {
		this.w = w;
		this.h = h;
		this.id = id;
	}

	public static Module occupied = new Module(1, 1, "occupied");

	public static Module empty = new Module(1, 1, "empty");
	
	public static Module blank = new Module(1, 1, "blank");

	public static Module door = new Module(1, 1, "door");

	public static Module window = new Module(1, 1, "window");
}

/*
 * A box on the cube grid: its center, a footprint w by l, and a height range from startHeight up
 * to h.
 */
using UnityEngine;

public class BRect {
	public int cx, cy, h, w, l;

	public int startHeight;

	public bool addsub = true;

	public BRect(Vector3Int center, Vector2Int dim, int startHeight) {
		cx = center.x; cy = center.z; h = center.y;
		w = dim.x;
		l = dim.y;
		this.startHeight = startHeight;
	}
}

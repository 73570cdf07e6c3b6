/// <summary>
/// A piece on a cube's top or bottom face: the prefab's name and its quarter turns about y.
/// </summary>
public class SurfO {
	public string id;
	public int facing;

	public SurfO(string id, int facing) {
		this.id = id;
		this.facing = facing;
	}
}

/*
 * Awake loads every asset under the Resources folder All into a name-keyed table, and Get returns
 * the prefab for a name, or null when the name is unknown.
 */
using System.Collections.Generic;
using UnityEngine;

public class ModelManager : MonoBehaviour
{
	private static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();


	// Use this for initialization
	void Awake()
	{
		prefabs.Clear();
		Object[] obs = Resources.LoadAll("All");
		foreach (Object o in obs)
		{
			prefabs.Add(o.name, (GameObject)o);
		}
	}

	public static GameObject Get(string name)
	{
		GameObject ret = null;
		prefabs.TryGetValue(name, out ret);
		return ret;
	}
}

using UnityEngine;

public class Spawner {

	/// <summary>
	/// Makes a copy of prefab at position and rotation and returns it.
	/// </summary>
	public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		return Object.Instantiate(prefab, position, rotation) as GameObject;
	}
}

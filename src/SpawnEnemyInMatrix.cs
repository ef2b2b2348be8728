/*
 * Spawns a random enemy prefab at spawnPosition's x and the player's z. EndTurn calls it at the
 * end of each enemy turn.
 */
using UnityEngine;

public class SpawnEnemyInMatrix : MonoBehaviour {
	public static SpawnEnemyInMatrix Instance;
	public GameObject[] enemies;

	public Transform spawnPosition;

	private ObjectPlayer player;

	// Use this for initialization
	void Start () {
		Instance = this;
		player = GameObject.FindGameObjectWithTag ("Player").GetComponent<ObjectPlayer> ();
	}

	public void Spawn()
	{
		int random = Random.Range (0, enemies.Length);
		// y stays 0.
		Vector3 pos = new Vector3 ();
		pos.x = spawnPosition.position.x;
		pos.z = player.transform.position.z;
		Instantiate (enemies [random], pos, Quaternion.identity);
	}
}

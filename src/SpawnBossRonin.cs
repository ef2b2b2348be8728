/*
 * Spawns the boss as a child at spawnTran when a player enters, but only while no child exists.
 * Once any boss has died, a respawn also has to wait out timeToRest after the previous spawn.
 */
using UnityEngine;

public class SpawnBossRonin : MonoBehaviour
{
	public Transform spawnTran;
	public GameObject boss;
	bool isActive;

	public static bool isBossDie;

	public float timeToRest = 100f;

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag ("Player")) {

			if (!isBossDie) {
				Spawn ();
			} else {
				if (!isActive) {
					Spawn ();
				}
			}
		} 
	}

	void Reset()
	{
		isActive = false;
	}

	void Spawn()
	{
		if (transform.childCount == 0) {
			isActive = true;
			GameObject Boss;
			Boss = Instantiate (boss, spawnTran.position, Quaternion.identity) as GameObject;
			Boss.transform.parent = transform;

			Invoke ("Reset", timeToRest);
		}
	}
}

/*
 * When the player enters while isBoss3Die is false, spawns the boss at spawnTran 3 seconds later
 * as a child. It also activates the first child. Each entry schedules a spawn, which is skipped at
 * five or more children.
 */
using UnityEngine;

public class SpawnBoss3 : MonoBehaviour {


	public Transform spawnTran;
	private bool isActive;
	public float timeToRest=100;
	public GameObject boss;

	public static bool isBoss3Die=false;

	void OnTriggerEnter(Collider other)
	{
		if((other.CompareTag("Player")) && (!isBoss3Die))
		{
			Invoke ("Spawn", 3f);
		}
	}

	void Reset()
	{
		isActive = false;
	}
		
	void Spawn()
	{
		if(transform.childCount < 5)
		{
			GameObject en = Instantiate (boss, spawnTran.position, Quaternion.identity) as GameObject;
			en.transform.parent = transform;
			transform.GetChild(0).gameObject.SetActive(true);
			Invoke ("Reset", timeToRest);
		}
	}
}

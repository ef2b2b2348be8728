/*
 * Runs an arena of enemy turns. When the player enters an idle arena, it locks the main gate and
 * tries to spawn the next turn every 5 seconds. A turn spawns only once every enemy parented under
 * this object is gone, so childCount serves as the wave-clear check. After the last turn it tells
 * the player to teleport back and stops repeating. Entry stays blocked until Reset runs timeToRest
 * seconds later, or until TurrnOff is called.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SpawnArenaSauNha : MonoBehaviour {

    public static SpawnArenaSauNha instance;
    bool isActive;
    int turnCount;
    public int questid;

    [Serializable]
	public class ArenaTurn
	{
		public GroupEnemies[] groupEnemies;
	}

	[Serializable]
	public class GroupEnemies
	{
		public GameObject prefab;
		public int quantity;
	}

	[Serializable]
	public class EnemyTurn
	{
		public ArenaTurn[] turn;
	}
	
	public ArenaTurn[] listTurn;
	public float timeToRest=600;

	// Use this for initialization
	void Start () {
		instance = this;
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player") && !isActive)
		{
            MainGateBase.instance.isLock = true;
            isActive = true;
            InvokeRepeating("SpawnArena", 0, 5f);
			Invoke ("Reset", timeToRest);
		}
	}
    void OnDestroy()
    {
		CancelInvoke ("SpawnArena");
    }
    public void TurrnOff()
    {
        MainGateBase.instance.isLock = false;
        CancelInvoke("SpawnArena");
        isActive = false;
        turnCount = 0;
    }

	void Reset()
	{
		isActive = false;
	}

	void SpawnArena()
	{
		if(turnCount < listTurn.Length)
		{
			if(transform.childCount < 1)
			{
				// Only listTurn[turnCount] spawns; every group contributes quantity copies of its
				// prefab.
				for (int i = 0; i < listTurn.Length; i++) {
					if (i == turnCount)
					{
						for (int j = 0; j < listTurn [i].groupEnemies.Length; j++) {
							if (listTurn [i].groupEnemies [j].quantity > 0) {
								for (int k = 0; k < listTurn [i].groupEnemies [j].quantity; k++) {
									GameObject enemy = Instantiate (listTurn [i].groupEnemies [j].prefab, transform.position, Quaternion.identity) as GameObject;
									enemy.transform.parent = transform;
								}
							}
						}
					}
				}

                // Turn index 8, the ninth turn, credits arena quest 14 when it spawns, not when it
                // is cleared.
                if(turnCount == 8)
                {
                    DataQuestConver.instance.ProcessQuest(14, 1);
                }
				turnCount++;
			}

		} else {
			ShowText.instance.AddText("请传送回去");
			CancelInvoke ("SpawnArena");
        }
	}
}

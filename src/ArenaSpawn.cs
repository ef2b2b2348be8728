/*
 * Runs an arena as a series of enemy waves. Player entry starts SpawnArena every 10 seconds and
 * schedules Reset after timeToRest seconds. Leaving cancels the repeat but leaves isActive set
 * until Reset runs. Each wave's enemies are parented to this object, so a new wave spawns only
 * once every child is gone.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArenaSpawn : MonoBehaviour
{
    private int turnCount ;

    public ArenaTurn[] listTurn;

    public float timeToRest = 100;

    public Text txtTurn;

    private bool isActive;

    void OnDestroy()
    {
        CancelInvoke("SpawnArena");
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !isActive)
        {
            isActive = true;
            InvokeRepeating("SpawnArena", 0, 10);
            Invoke("Reset", timeToRest);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            CancelInvoke("SpawnArena");
        }
    }

    void Reset()
    {
        isActive = false;
    }

    void SpawnArena()
    {
        if (turnCount < listTurn.Length)
        {
            // A tick that finds children still alive spawns nothing and does not advance
            // turnCount. For example, with three turns, turn 1 spawns only on the first tick after
            // every turn 0 enemy has been destroyed.
            if (transform.childCount == 0)
            {
                for (int i = 0; i < listTurn.Length; i++)
                {
                    if (i == turnCount)
                    {
                        for (int j = 0; j < listTurn[i].groupEnemies.Length; j++)
                        {
                            if(listTurn[i].groupEnemies[j].quantity > 0)
                            {
                                for (int k = 0; k < listTurn[i].groupEnemies[j].quantity; k++)
                                {
                                    GameObject enemy = Instantiate(listTurn[i].groupEnemies[j].prefab, transform.position, Quaternion.identity) as GameObject;
                                    enemy.transform.parent = transform;
                                }
                            }
                        }
                    }
                }
                // turnCount is kept across activations, so re-entering after Reset continues from
                // the next unspawned turn.
                turnCount++;
            }
        }
        else
        {
            CancelInvoke("SpawnArena");
        }
    }

    [System.Serializable]
    public class ArenaTurn
    {
        public GroupEnemies[] groupEnemies;
    }

    [System.Serializable]
    public class GroupEnemies
    {
        public GameObject prefab;
        public int quantity;
    }

    [System.Serializable]
    public class EnemyTurn
    {
        public ArenaTurn[] turn;
    }
}

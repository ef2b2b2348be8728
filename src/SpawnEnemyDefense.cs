/*
 * Runs the wave-defense quest: Spawn repeats SpawnArena every two seconds, and each spawned enemy
 * is parented here beside a first child named 城堡. Each tick spawns the next turn when at most one
 * enemy remains. Once every turn is out and only 城堡 is left, the tick reports success; when no
 * child remains or the first child is not 城堡, it calls Fail. Both outcomes stop the repeat.
 */
using UnityEngine;

public class SpawnEnemyDefense : MonoBehaviour {

    public static SpawnEnemyDefense instance;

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

    public ArenaTurn[] listTurn;

    public static bool isActive;
    int turnCount = 0;
    public int questid;
    public float timeToRest = 100;

    // Use this for initialization
    void Start () {
        // Assigned in Start, so QuestConverManager.Yes reaches Spawn only after this object has
        // started; the last spawner to start holds it.
        instance = this;
    }

    public void Spawn()
    {
        // Restarts the turn count; the first tick runs at once.
        turnCount = 0;
        InvokeRepeating("SpawnArena", 0, 2f);
    }


    void OnTriggerEnter(Collider other)
    {
       
    }

    void OnDestroy()
    {
        // Stops the repeating tick when the spawner is destroyed.
        CancelInvoke("SpawnArena");
    }

	void SpawnArena()
    {
        // childCount is 城堡 plus the spawned enemies still present, since each spawned enemy is
        // made a child.
        if (transform.childCount > 0)
        {
            if (transform.GetChild(0).name == "城堡")
            {
                if (turnCount < listTurn.Length)
                {
                    // Fewer than 3 children means at most one enemy remains. Example with 2 turns:
                    // the first tick spawns turn 0, and turn 1 spawns once those enemies drop to
                    // one. After that turnCount is 2, and success waits for only 城堡 to remain.
                    if (transform.childCount < 3)
                    {
                        for (int z = 0; z < listTurn.Length; z++)
                        {
                            if (z == turnCount)
                            {
                                // Only the turn at index turnCount is spawned, group by group.
                                for (int j = 0; j < listTurn[z].groupEnemies.Length; j++)
                                {
                                    // Groups with a quantity of zero or less spawn nothing.
                                    if (listTurn[z].groupEnemies[j].quantity > 0)
                                    {
                                        for (int i = 0; i < listTurn[z].groupEnemies[j].quantity; i++)
                                        {
                                            GameObject enemy = Instantiate(listTurn[z].groupEnemies[j].prefab, transform.position, Quaternion.identity) as GameObject;
                                            enemy.transform.parent = transform;
                                        }                         
                                    }
                                }
                            }
                        }
                        turnCount++;
                    }
                }
                else if (transform.childCount == 1 && transform.GetChild(0).name == "城堡")
                {
                    if(questid != 0)
                    {
                        ShowText.instance.AddText("任务完成");
                    }
                    // Reports one unit of progress on questid whether or not the message was
                    // shown.
                    DataQuestConver.instance.ProcessQuest(questid, 1);
                    CancelInvoke("SpawnArena");
                }
                else if (transform.childCount == 1)
                {
                    Fail();
                    CancelInvoke("SpawnArena");
                }
            }
            else
            {
                Fail();
                CancelInvoke("SpawnArena");
            }

            
        }
        else
        {
            Fail();
            CancelInvoke("SpawnArena");
        }
    }
    /// <summary>
    /// Closes this spawner's quest (questid) as finished with no reward and frees an active-quest
    /// slot.
    /// </summary>
    void Fail()
    {
        ShowText.instance.AddText("任务失败");
        DataQuestConver.instance.NextResetDefend();
        DataQuestConver.instance.GetQuest(questid).step = 3;
        DataQuestConver.instance.GetQuest(questid).finish = true;
        PlayerPrefs.SetInt("P_I_NumberQuest", PlayerPrefs.GetInt("P_I_NumberQuest") - 1);
        DataQuestConver.instance.DisplayQuest();
    }
    
    
    
}

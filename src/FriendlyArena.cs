/*
 * Keeps a friendly AI child supplied with the list of nearby enemies. After a 6-second delay it
 * spawns the AI as a child, then refills that AI's listEnemies with every "Enemy"-tagged object
 * closer than maxDistance.
 */
using UnityEngine;

public class FriendlyArena : MonoBehaviour
{
    public GameObject friendlyAI;
    public float maxDistance = 50;

    void Start()
    {
        FindEnemyByDistance();
    }

    public void SpawnFriendly()
    {
        Invoke("Spawn", 6f);
    }

    private void Spawn()
    {
        GameObject friendlyObj = Instantiate(friendlyAI, transform.position, Quaternion.identity) as GameObject;
        friendlyObj.transform.parent = transform;
        FindEnemyByDistance();
    }

    /// <summary>
    /// Also called from outside after enemies spawn. Without children it does nothing. Otherwise it
    /// clears the first FriendlyAiStand found on this object or its children and refills it, using
    /// a strict &lt; maxDistance check.
    /// </summary>
    public void FindEnemyByDistance()
    {
        if (transform.childCount > 0)
        {
            FriendlyAiStand friendlyAi = gameObject.GetComponentInChildren<FriendlyAiStand>();
            friendlyAi.listEnemies.Clear();
            GameObject[] listEnemy = GameObject.FindGameObjectsWithTag("Enemy");
            for (int i = 0; i < listEnemy.Length; i++)
            {
                if (Vector3.Distance(listEnemy[i].transform.position, transform.position) < maxDistance)
                {
                    friendlyAi.listEnemies.Add(listEnemy[i]);
                }
            }
        }
    }
}

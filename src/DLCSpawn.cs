/*
 * When a Player first enters this trigger, spawns a random enemy every 0.1 seconds as a child of
 * this object until it holds quanityToSpawn + 6 children. isActive stops later entries from
 * starting it again.
 */
using UnityEngine;

public class DLCSpawn : MonoBehaviour {

    int count;
    public GameObject[] enemies;
    public Transform[] posToSpawn;
    public int quanityToSpawn = 1;
    bool isActive;
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (!isActive)
            {
                isActive = true;
                InvokeRepeating("Spawn", 0f, 0.1f);
            }            
        }
    }

    void Spawn()
    {
        if(transform.childCount < quanityToSpawn + 6)
        {
            count++;
            int i = Random.Range(0,enemies.Length);
            // count rises before it is used, so with quanityToSpawn 3 the spawn points go 1, 2, 0,
            // 1. quanityToSpawn must be at least 1 and no larger than posToSpawn's length.
            GameObject enemy = Instantiate(enemies[i], posToSpawn[count % quanityToSpawn].position, Quaternion.identity) as GameObject;
            enemy.transform.parent = transform;
        }
        else
        {
            CancelInvoke("Spawn");
        }
       
    }
}

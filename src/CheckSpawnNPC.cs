using UnityEngine;

public class CheckSpawnNPC : MonoBehaviour {

    public GameObject npc;
    public int level;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Level gating compares against the shared current level.
            if(StaticClass.currentLevel >= level)
            {
                Spawn();
            }
        }
    }

    void Spawn()
    {
        // This checks children of this object, but the spawned NPC is not parented here, so repeat
        // entries can spawn more.
        if (transform.childCount == 0)
        {
            Instantiate(npc, transform.position, Quaternion.identity);
        }
    }
}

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
        // The NPC is parented here, so repeat entries spawn no more while it lives.
        if (transform.childCount == 0)
        {
            (Instantiate(npc, transform.position, Quaternion.identity) as GameObject).transform.parent = transform;
        }
    }
}

/*
 * When the player enters, spawns a batch of up to quanityToSpawn random enemies, one every
 * delaySpawn seconds. It then blocks new batches until Reset runs, timeToReset seconds after that
 * entry.
 */
using UnityEngine;

public class SpawnEnemyDefenseBase : MonoBehaviour
{
    int count;

    public GameObject[] enemies;

    bool isActive;


    [Range(0.05f, 5f)]
    public float delaySpawn = 0.2f;
    public int quanityToSpawn = 1;
    public int timeToReset;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !isActive)
        {
            isActive = true;
            InvokeRepeating("Spawn", 0, delaySpawn);
            Invoke("Reset", timeToReset);
        }
    }

    void Reset()
    {
        isActive = false;
    }

    void Spawn()
    {
        if (count < quanityToSpawn)
        {
            count += 1;
            int ranPre = Random.Range(0, enemies.Length);
            // The integer Range yields -2 to 1 and is applied to both x and z, so each enemy sits
            // on a diagonal through this point.
            int ranPos = Random.Range(-2, 2);
            Vector3 posEnemy = new Vector3();
            posEnemy.x = transform.position.x + ranPos;
            posEnemy.z = transform.position.z + ranPos;
            posEnemy.y = transform.position.y;
            Instantiate(enemies[ranPre], posEnemy, Quaternion.identity);
        }
        else
        {
            CancelInvoke("Spawn");
            count = 0;
        }

    }
}

/*
 * When the player enters, spawns up to quanityToSpawn random enemy prefabs, one every delaySpawn
 * seconds. It stops early once StaticClass.currentEnemy reaches maxCurrentEnemy.
 */
using UnityEngine;

public class SpawnEnemy : MonoBehaviour
{
    [Range(0.05f, 5f)]
    public float delaySpawn = 0.2f;
    public int quanityToSpawn = 1;

    public GameObject[] enemies;

    [Range(0, 100)]
    public int percentOfActive = 70;

    int count;

    // Use this for initialization
    void Start()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            InvokeRepeating("Spawn", 0, delaySpawn);
        }
    }

    void Spawn()
    {
        // Stopping clears count, so the next entry starts a full new batch.
        if (count < quanityToSpawn && StaticClass.currentEnemy < StaticClass.maxCurrentEnemy)
        {
            count += 1;
            int ranPre = Random.Range(0, enemies.Length);
            // The integer Range gives -2 to 1, and the same value shifts both x and z, so enemies
            // land on a diagonal such as (-2, -2) or (1, 1) from this point.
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

/*
 * When the player enters the trigger, spawns a batch of random enemies near this point, one per
 * delaySpawn seconds. After activation the trigger ignores the player for 300 seconds, then it can
 * fire again.
 */
using UnityEngine;

public class SpawnEnemyReset : MonoBehaviour
{
    public GameObject[] enemies;
    public int quanityToSpawn = 1;
    private int count;
    [Range(0.05f, 5f)]
    public float delaySpawn = 0.2f;
    bool isActive;
    // Use this for initialization
    void Start()
    {

    }

    void DeActive()
    {
        isActive = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (!isActive)
            {
                // isActive blocks re-entry until DeActive runs 300 s later.
                isActive = true; Invoke("DeActive", 300f);
                InvokeRepeating("Spawn", 0f, delaySpawn);
            }
        }
    }

    void Spawn()
    {
        // Spawning stops, and count resets for the next activation, once quanityToSpawn enemies
        // have spawned or the global StaticClass enemy cap is reached.
        if (count < quanityToSpawn && StaticClass.currentEnemy < StaticClass.maxCurrentEnemy)
        {
            count++;
            int ranEnemies = Random.Range(0, enemies.Length);
            // The integer Random.Range gives -2..1, and the same offset is added to both x and z.
            int ranPos = Random.Range(-2, 2);
            Vector3 pos = new Vector3();
            pos.x = transform.position.x + ranPos;
            pos.z = transform.position.z + ranPos;
            pos.y = transform.position.y;
            Instantiate(enemies[ranEnemies], pos, Quaternion.identity);
        }
        else
        {
            CancelInvoke("Spawn");
            count = 0;
        }
    }
}

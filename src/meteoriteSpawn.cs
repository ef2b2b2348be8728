/*
 * When the player enters the trigger, with chance percentOfActive, spawns a batch of random
 * enemies around the player's position at delaySpawn-second intervals. Each successful activation
 * halves the chance, so later entries fire less and less often.
 */
using UnityEngine;

public class meteoriteSpawn : MonoBehaviour
{
    public GameObject[] enemies;
    public int quanityToSpawn = 1;
    private int count;
    [Range(0, 100)]
    public int percentOfActive = 70;
    [Range(0.05f, 5f)]
    public float delaySpawn = 0.2f;
    private Transform playerPositon;
    // Use this for initialization
    void Start()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && Utils.RandomPercent(percentOfActive))
        {
            playerPositon = other.transform;
            InvokeRepeating("Spawn", 0f, delaySpawn);
            // Integer halving runs 70 → 35 → 17 → 8 … and reaches 0 after enough activations.
            percentOfActive = percentOfActive / 2;
        }
    }

    void Spawn()
    {
        // Stops when the quota or the global enemy cap is reached and resets count for the next
        // activation.
        if (count < quanityToSpawn && StaticClass.currentEnemy < StaticClass.maxCurrentEnemy)
        {
            count++;
            int ranEnemies = Random.Range(0, enemies.Length);
            // Offsets are -5..4, and the same offset moves both x and z from the player's current
            // position. Height comes from this spawner.
            int ranPos = Random.Range(-5, 5);
            Vector3 pos = new Vector3();
            pos.x = playerPositon.position.x + ranPos;
            pos.z = playerPositon.position.z + ranPos;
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

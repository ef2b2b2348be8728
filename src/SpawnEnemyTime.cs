/*
 * Spawns quantity enemies from this point at timeSpawnEnemy-second intervals, making every
 * bossTime-th one a boss. After each spawn it asks the sibling FriendlyArena to refresh its enemy
 * list.
 */
using UnityEngine;

public class SpawnEnemyTime : MonoBehaviour
{
    public GameObject[] ennemySpawn, bossSpawn;
    public float timeSpawnEnemy = 1;
    public int bossTime = 5;
    public int quantity = 10;
    private int currentQuantity;
    private FriendlyArena scriptFriendlyArena;
    // Use this for initialization
    void Start()
    {
        // Requires the FriendlyArena to sit on the parent's first child.
        scriptFriendlyArena = transform.parent.GetChild(0)
            .GetComponent<FriendlyArena>();
        ActiveSpawn();
    }

    public void ActiveSpawn()
    {
        InvokeRepeating("Spawn", 0f, timeSpawnEnemy);
    }

    void Spawn()
    {
        if (currentQuantity < quantity)
        {
            currentQuantity++;
            // With bossTime 5, spawns 5 and 10 are bosses. bossTime must not be 0, since % by zero
            // throws.
            if (currentQuantity % bossTime != 0)
            {
                int rand = Random.Range(0, ennemySpawn.Length);
                // Spawns are placed at y = 0, whatever this object's height.
                Instantiate(ennemySpawn[rand],
                    new Vector3(transform.position.x, 0, transform.position.z),
                    Quaternion.identity);
            }
            else
            {
                int rand = Random.Range(0, bossSpawn.Length);
                Instantiate(bossSpawn[rand],
                    new Vector3(transform.position.x, 0, transform.position.z),
                    Quaternion.identity);
            }
            scriptFriendlyArena.FindEnemyByDistance();
        }
        else
        {
            // The counter is not reset, so calling ActiveSpawn again only cancels the repeat on
            // its first tick.
            CancelInvoke("Spawn");
        }
    }
}

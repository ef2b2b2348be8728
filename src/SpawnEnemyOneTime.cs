/*
 * Spawns a single batch of up to quanityToSpawn random enemies, one every delaySpawn seconds, the
 * first time the player enters. It shows txtTutorial through ShowTutorial on every entry.
 */
using UnityEngine;

public class SpawnEnemyOneTime : MonoBehaviour
{
    private int count;

    public GameObject[] enemies;

    public int quanityToSpawn = 1;

    [Range(0.05f, 5f)]
    public float delaySpawn = 0.2f;

    private bool isActive;

    public string txtTutorial;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if(txtTutorial != null)
            {
                ShowTutorial.instance.AddText(txtTutorial);
            }
            // isActive is never cleared here, so later entries only repeat the tutorial text.
            if (!isActive)
            {
                isActive = true;
                InvokeRepeating("Spawn", 0, delaySpawn);
            }
        }
    }


    void Spawn()
    {
        if (count < quanityToSpawn)
        {
            count += 1;
            int ranPre = Random.Range(0, enemies.Length);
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
            // count is zeroed here, but the isActive lock keeps another batch from starting.
            count = 0;
        }

    }
}

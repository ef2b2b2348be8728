/*
 * Child trigger that tells its parent SorcererEnemy when a "Player" or "友军" collider enters or
 * leaves, and where that collider stood.
 */
using UnityEngine;

public class SorcererTriggerAttack : MonoBehaviour
{
    private SorcererEnemy sorcerer_enemy;

    void Awake()
    {
        // The parent object must carry a SorcererEnemy.
        sorcerer_enemy = gameObject.transform.parent.gameObject.GetComponent<SorcererEnemy>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player") || other.gameObject.CompareTag("友军"))
        {
            sorcerer_enemy.is_attack = true;
            sorcerer_enemy.bodyTarget = new Vector3(other.transform.position.x, 2f, other.transform.position.z);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player") || other.gameObject.CompareTag("友军"))
        {
            sorcerer_enemy.is_attack = false;
            // The exit position is also stored, so any later aim uses the last seen spot.
            sorcerer_enemy.bodyTarget = new Vector3(other.transform.position.x, 2f, other.transform.position.z);
        }
    }
}

/*
 * Passes targets entering a child trigger to the parent RavenEnemy. Objects tagged Player or with
 * the second listed tag turn is_attack on while inside, and set bodyTarget to their position at
 * height 1.
 */
using UnityEngine;

public class RavenTriggerAttack : MonoBehaviour
{
    private RavenEnemy raven_enemy;

    private void Awake()
    {
        // The RavenEnemy must sit on the direct parent object.
        raven_enemy = gameObject.transform.parent.gameObject.GetComponent<RavenEnemy>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player") || other.gameObject.CompareTag("友军"))
        {
            raven_enemy.is_attack = true;
            raven_enemy.bodyTarget = new Vector3(other.transform.position.x, 1, other.transform.position.z);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player") || other.gameObject.CompareTag("友军"))
        {
            raven_enemy.is_attack = false;
            // On exit, the last seen position stays as bodyTarget.
            raven_enemy.bodyTarget = new Vector3(other.transform.position.x, 1, other.transform.position.z);
        }
    }
}

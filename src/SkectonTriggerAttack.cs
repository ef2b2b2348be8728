/*
 * Passes contacts on a child trigger to the parent Enemy. Objects tagged Player or with the second
 * tag set isAttack and turn the enemy toward them; objects with the third tag set
 * is_attack_construction.
 */
using UnityEngine;

public class SkectonTriggerAttack : MonoBehaviour
{
    private Enemy enemy;

    private void Awake()
    {
        enemy = gameObject.transform.parent.gameObject.GetComponent<Enemy>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") || other.CompareTag("友军"))
        {
            enemy.isAttack = true;
            enemy.Flip(other.transform.position);
        }
        if (other.CompareTag("建造"))
        {
            enemy.is_attack_construction = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Leaving clears only isAttack; is_attack_construction is not reset here.
        if (other.CompareTag("Player") || other.CompareTag("友军"))
        {
            enemy.isAttack = false;
        }
    }
}

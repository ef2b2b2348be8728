/*
 * Passes contact with Enemy-tagged colliders to the FriendlyMelee on the parent: entering sets the
 * aim point and starts an attack, and leaving stops it.
 */
using UnityEngine;

public class TriggerFriendlyMelee : MonoBehaviour
{
    private FriendlyMelee friendly_melee;

    void Awake()
    {
        friendly_melee = gameObject.transform.parent.gameObject.GetComponent<FriendlyMelee>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Enemy"))
        {
            // The enemy's x and z are kept but the height is fixed at 1.
            friendly_melee.bodyTarget = new Vector3(other.transform.position.x, 1, other.transform.position.z);
            friendly_melee.is_attack = true;

        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Enemy"))
        {
            friendly_melee.is_attack = false;
        }
    }
}

/*
 * Relays a trigger volume to the parent FriendlyArcher, which must exist on the parent at Awake.
 * An Enemy-tagged collider entering sets the archer's aim point at its x and z with height 1 and
 * starts attacking. Any Enemy-tagged collider leaving stops attacking, even if another is still
 * inside.
 */
using UnityEngine;

public class TriggerFriendlyArcher : MonoBehaviour
{
    private FriendlyArcher friendly_archer;

    private void Awake()
    {
        friendly_archer = gameObject.transform.parent.gameObject.GetComponent<FriendlyArcher>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Enemy"))
        {
            friendly_archer.bodyTarget = new Vector3(other.transform.position.x, 1, other.transform.position.z);
            friendly_archer.is_attack = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Enemy"))
        {
            friendly_archer.is_attack = false;
        }
    }
}

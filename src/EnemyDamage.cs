/*
 * Hurts a Player, 友军 or BuildingSystem object that enters this trigger by sending TakeDamage, and
 * can also push it away and stun it.
 */
using UnityEngine;

public class EnemyDamage : MonoBehaviour {

	public int damage = 1;
    public bool isAddForce;
    public int forceAmount;
    public bool isStun;
    public float stunTime;
    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player") || other.CompareTag("友军")   || other.CompareTag("BuildingSystem"))
        {
            // The player's TakeDamage takes an int; the allies' and buildings' take a float.
            other.gameObject.SendMessage("TakeDamage", other.CompareTag("Player") ? (object)damage : (float)damage , SendMessageOptions.DontRequireReceiver);
            if(isAddForce)
            {
            
                // The direction runs from this object to the hit one and is normalized, so
                // forceAmount alone sets the push; the hit object needs a Rigidbody.
                Vector3 bulletDir = other.transform.position - transform.position;
          other.GetComponent<Rigidbody>().AddForce(Vector3.Normalize(bulletDir) * forceAmount);
            }
            if(isStun)
            {
                // ChangeStun receives stunTime as a float.
                other.gameObject.SendMessage("ChangeStun" , stunTime ,SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}

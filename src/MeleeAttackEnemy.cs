/*
 * Deals damage from a trigger hitbox. An Enemy-tagged collider gets the player's current damage in
 * a message named after type_action, plus an optional particle, knockback and self-destruction. 建造
 * colliders get a Hurt message, and Environment colliders only show the particle.
 */
using UnityEngine;

public class MeleeAttackEnemy : MonoBehaviour
{
    public GameObject hit_particle;
    public enum types { Hurt, Ice, Stun, Slow, Pet }
    public types type_action;
    public bool is_add_force;
    public int force = 50000;
    public float time_add_force;

    /// <summary>
    /// Index 0 holds time_action_skill and index 1 the rolled damage; the same array is sent with
    /// every message.
    /// </summary>
    float[] time_damage;
    public bool destroy_this;

    private PlayerControlller playerScript;
    public float time_action_skill = 4;
    public float damage = 5;

    void Start()
    {
        playerScript = GetComponentInParent<PlayerControlller>();

        time_damage = new float[2];
        time_damage[0] = time_action_skill;

        // Knockback works only during the first time_add_force seconds after spawn.
        Invoke("OffAddForce", time_add_force);
    }

    void OnTriggerEnter(Collider hit)
    {
        if (hit.gameObject.CompareTag("Enemy"))
        {
            // Damage is refreshed from the player on each enemy hit, which overwrites the public
            // value.
            damage = playerScript.damage;
            TypeAction(hit, type_action.ToString());

            // Hit_particle
            if (hit_particle)
            {
                Instantiate(hit_particle, transform.position, Quaternion.FromToRotation(Vector3.up, Vector3.zero));
            }
            // Force
            if (is_add_force)
            {
                Vector3 direction = (transform.position - hit.transform.position);
                // The direction points from the enemy to the hitbox, so -force pushes the enemy
                // away. Example: hitbox at x=1 and enemy at x=0 give (-50000,0,0).
                hit.gameObject.GetComponent<Rigidbody>().AddForce(direction.normalized * -force);
            }
            // Destroy
            if (destroy_this)
            {
                Destroy(gameObject);
            }
        }

        if (hit.gameObject.CompareTag("建造"))
        {
            // Hit_particle
            if (hit_particle)
            {
                Instantiate(hit_particle, transform.position, Quaternion.FromToRotation(Vector3.up, Vector3.zero));
            }
            // Uses whatever damage value is current, and that value is only refreshed from the
            // player by an enemy hit.
            time_damage[1] = damage + Random.Range(0, 6);
            hit.gameObject.SendMessage("Hurt", time_damage, SendMessageOptions.DontRequireReceiver);
        }

        if (hit.gameObject.CompareTag("Environment"))
        {
            // Hit_particle
            if (hit_particle)
            {
                Instantiate(hit_particle, transform.position, Quaternion.FromToRotation(Vector3.up, Vector3.zero));
            }
        }
    }

    void TypeAction(Collider hit, string type)
    {
        // Integer Random.Range excludes its upper bound, so 0 to 5 is added. Example: damage 5
        // gives 5 to 10.
        time_damage[1] = damage + Random.Range(0, 6);
        hit.gameObject.SendMessage(type, time_damage, SendMessageOptions.DontRequireReceiver);
    }

    void OffAddForce()
    {
        is_add_force = false;
    }
}

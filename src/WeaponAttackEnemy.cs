/*
 * Applies a weapon hit to whatever it touches, by tag. On an Enemy it sends a message named after
 * type_action, and optionally HurtBoss1. It spawns a hit particle, pushes the enemy back while the
 * force window lasts, and can destroy itself. On a 建造-tagged object it sends Hurt; on Environment
 * it only spawns the particle.
 */
using UnityEngine;

public class WeaponAttackEnemy : MonoBehaviour
{
	public enum types
	{
		Hurt,
		Ice,
		Stun,
		Slow,
        Pet,
    }

	public GameObject hit_particle;

    //Physical
    public bool is_add_force = false;
    public float time_add_force;
    public float time_action_skill = 4;
	public float damage = 5;
	public int force = 50000;
    public bool destroy_this = false;

    //Skill
    public bool isHurtBoss = false;
	public types type_action;

	/// <summary>
	/// Passed with every message: index 0 holds time_action_skill as read in Awake, and index 1
	/// holds the damage rolled for the latest hit.
	/// </summary>
	private float[] time_damage;

	void Awake ()
	{
		time_damage = new float[2];
		time_damage [0] = time_action_skill;

        // After time_add_force seconds the knockback turns off, so only hits in that first window
        // push enemies.
        Invoke("OffAddForce", time_add_force);
    }

    void OnTriggerEnter (Collider hit)
    {
        if (hit.gameObject.CompareTag("Enemy"))
        {
            TypeAction(hit, type_action.ToString());

            if (isHurtBoss)
            {
                hit.gameObject.SendMessage("HurtBoss1", time_damage, SendMessageOptions.DontRequireReceiver);
            }
            if (hit_particle)
            {
                Instantiate(hit_particle, transform.position, Quaternion.FromToRotation(Vector3.up, Vector3.zero));
            }
            if (is_add_force)
            {
                Vector3 force_add = transform.position - hit.transform.position;
                // force_add points from the enemy to the weapon, so the negative multiplier pushes
                // the enemy directly away from it.
                hit.gameObject.GetComponent<Rigidbody>().AddForce(force_add.normalized * -force);
            }
            if (destroy_this)
            {
                Destroy(this.gameObject);
            }
        }
        if (hit.gameObject.CompareTag("建造"))
        {
            if (hit_particle)
            {
                Instantiate(hit_particle, transform.position, Quaternion.FromToRotation(Vector3.up, Vector3.zero));
            }
            time_damage[1] = damage + Random.Range(0, 6);
            hit.gameObject.SendMessage("Hurt", time_damage, SendMessageOptions.DontRequireReceiver);
            if (destroy_this)
            {
                Destroy(this.gameObject);
            }
        }
        if (hit.gameObject.CompareTag("Environment"))
        {
            if (hit_particle)
            {
                Instantiate(hit_particle, transform.position, Quaternion.FromToRotation(Vector3.up, Vector3.zero));
            }
        }
    }

    void TypeAction(Collider hit, string type)
    {
        if (type == "Pet")
        {
            time_damage[1] = PlayerPrefs.GetInt("P_I_Damage_Pet") + Random.Range(0, 3);
        }
        else
        {
            // The integer Range excludes its maximum, so damage 5 becomes 5 to 10. Pet damage is
            // the stored P_I_Damage_Pet plus 0 to 2.
            time_damage[1] = damage + Random.Range(0, 6);
        }
        hit.gameObject.SendMessage(type, time_damage, SendMessageOptions.DontRequireReceiver);
    }

    void OffAddForce()
    {
        is_add_force = false;
    }
}

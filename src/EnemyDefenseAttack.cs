/*
 * Same tag-based damage trigger as the plain enemy attack, with two differences: the damage array
 * is built in Start rather than Awake, and objects tagged DefenseSystem also receive a Hurt
 * message.
 */
using UnityEngine;

public class EnemyDefenseAttack : MonoBehaviour {

	private float[] time_damage;
	public float time_action_skill = 4f;
	public float damage = 10f;
	public enum types {Hurt,Ice,Stun,Slow,Fire};
	public types type_action;
	public GameObject hit_particle;

	public bool destroy_this;
	// Use this for initialization
	void Start () {
		time_damage = new float[2];
		time_damage[0] = time_action_skill;
		time_damage[1] = damage;
	}

	void OnTriggerEnter(Collider hit){

        if (hit.gameObject.CompareTag("Player") || hit.gameObject.CompareTag("友军") || hit.gameObject.CompareTag("护卫"))
        {
            // Player-like tags get the message named by type_action; every other damaged tag gets
            // Hurt.
            TypeAction(hit, type_action.ToString());

            if (hit_particle)
            {
                Instantiate(hit_particle, transform.position, Quaternion.FromToRotation(Vector3.up, Vector3.zero));
            }

            if (destroy_this)
            {
                Destroy(gameObject);
            }
        }

		if(hit.gameObject.CompareTag("建造")){
			
			if(hit_particle){
				Instantiate(hit_particle, transform.position, Quaternion.FromToRotation(Vector3.up, Vector3.zero));
			}
			hit.gameObject.SendMessage("Hurt", time_damage, SendMessageOptions.DontRequireReceiver);

			if(destroy_this) {
				Destroy (gameObject);
			}
		}

		if(hit.gameObject.CompareTag("BuildingSystem")){
			
			if(hit_particle){
				Instantiate(hit_particle, transform.position, Quaternion.FromToRotation(Vector3.up, Vector3.zero));
			}
			hit.gameObject.SendMessage("Hurt", time_damage, SendMessageOptions.DontRequireReceiver);
		}
        // Like BuildingSystem, a DefenseSystem hit sends Hurt with the same array and does not
        // destroy the attacker.
        if (hit.gameObject.CompareTag("DefenseSystem"))
        {

            if (hit_particle)
            {
                Instantiate(hit_particle, transform.position, Quaternion.FromToRotation(Vector3.up, Vector3.zero));
            }
            hit.gameObject.SendMessage("Hurt", time_damage, SendMessageOptions.DontRequireReceiver);
        }

		// Environment contact deals no damage; it only spawns the particle and, when destroy_this
		// is set, removes the attack.
		if (hit.gameObject.CompareTag ("Environment")) {
			
			if(hit_particle){
				Instantiate(hit_particle, transform.position, Quaternion.FromToRotation(Vector3.up, Vector3.zero));
			}

			if(destroy_this) {
				Destroy (gameObject);
			}
		}
	}

	/// <summary>
	/// DontRequireReceiver means a target without a matching method, such as one lacking Ice, is
	/// silently skipped.
	/// </summary>
	void TypeAction(Collider hit, string type){
		hit.gameObject.SendMessage(type, time_damage, SendMessageOptions.DontRequireReceiver);
	}

		
}

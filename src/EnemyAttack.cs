/*
 * Enemy attack trigger: on contact it picks a message by tag and sends a two-element array, index
 * 0 the skill time and index 1 the damage.
 */
using UnityEngine;

public class EnemyAttack : MonoBehaviour {

	private float[] time_damage;
	public float time_action_skill = 4f;
	public float damage = 10f;
	public enum types {Hurt,Ice,Stun,Slow,Fire};
	public types type_action;
	public GameObject hit_particle;

	public bool destroy_this;
	// Use this for initialization
	void Awake () {
		// Built once in Awake, so later changes to time_action_skill or damage are not picked up.
		time_damage = new float[2];
		time_damage[0] = time_action_skill;
		time_damage[1] = damage;
	}

	void OnTriggerEnter(Collider hit){

		if( hit.gameObject.CompareTag("Player") || hit.gameObject.CompareTag("友军")  || hit.gameObject.CompareTag("护卫")){
			// The message name is the enum value's text, so a Stun attack calls Stun on the
			// target; a target without that method is skipped.
			TypeAction(hit, type_action.ToString());

			if(hit_particle){
				Instantiate(hit_particle, transform.position, Quaternion.FromToRotation(Vector3.up, Vector3.zero));
			}

			if(destroy_this) {
				Destroy (gameObject);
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

		// BuildingSystem targets are hurt, but the attacker is not destroyed here.
		if(hit.gameObject.CompareTag("BuildingSystem")){
			
			if(hit_particle){
				Instantiate(hit_particle, transform.position, Quaternion.FromToRotation(Vector3.up, Vector3.zero));
			}
			hit.gameObject.SendMessage("Hurt", time_damage, SendMessageOptions.DontRequireReceiver);
		}

		// Environment contact deals no damage; it only spawns the particle and may remove the
		// attack.
		if (hit.gameObject.CompareTag ("Environment")) {
			
			if(hit_particle){
				Instantiate(hit_particle, transform.position, Quaternion.FromToRotation(Vector3.up, Vector3.zero));
			}

			if(destroy_this) {
				Destroy (gameObject);
			}
		}
	}

	void TypeAction(Collider hit, string type){
		hit.gameObject.SendMessage(type, time_damage, SendMessageOptions.DontRequireReceiver);
	}

		
}

/*
 * On player contact, calls ChangeSlow(0.2f) on the player's controller and destroys the trap, so
 * it fires once.
 */
using UnityEngine;

public class ItemTrapBoss : MonoBehaviour {

	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player"))
		{
			other.gameObject.GetComponent<PlayerControlller>().ChangeSlow(0.2f);
			Destroy(gameObject);
		}

	}
}

/*
 * Health pickup that both the player and enemies can claim. An enemy entering schedules a 30-point
 * heal for the final boss 2 seconds later. The player must stay inside more than 2 seconds to gain
 * 10 health. In both cases the pickup is then destroyed. Each entry by either tag decrements
 * StaticClass.itemHealthBoss.
 */
using UnityEngine;

public class ItemHealthBoss : MonoBehaviour {
	public GameObject point_health;
	public GameObject fx_health;
	public int health=10;
	int healthBoss;
	float stayTime;

	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player") || other.CompareTag("Enemy"))
		{
			StaticClass.itemHealthBoss--;
			if(other.CompareTag("Player"))
			{
				// Entering resets the timer, so leaving and coming back restarts the 2-second
				// wait.
				health=10;
				stayTime=0;
			}


			if(other.CompareTag("Enemy"))
			{
				healthBoss=30;
				Invoke("AddHeathBoss",2f);
			}

		}
	}
	
	void AddHeathBoss()
	{
		FinalBoss.Instance.health += healthBoss;
		ShowPointHealth(healthBoss);
		Destroy (gameObject);
	}

	void OnTriggerStay(Collider other)
	{
		if (other.CompareTag ("Player")) {
			stayTime += Time.deltaTime;
			if (stayTime > 2) {
				other.gameObject.GetComponent<PlayerControlller> ().health += health;
				other.gameObject.GetComponent<PlayerControlller> ().UpdateBarLevel ();
				Instantiate (fx_health, transform.position, Quaternion.identity);
				ShowPointHealth(health);
				Destroy (gameObject);

			}
		}
	}

	void ShowPointHealth(float health)
	{
		GameObject pHealth = Instantiate (point_health, transform.position, Quaternion.identity) as GameObject;
		// The healed amount is carried as the z scale of the spawned marker.
		pHealth.transform.localScale = new Vector3 (1f, 1f, health);
	}


}

/*
 * On first player contact, spawns one or two crows with random yaw and destroys itself.
 */
using UnityEngine;

public class SpawnCrow : MonoBehaviour 
{

	public GameObject crow;

	void OnTriggerEnter(Collider other)
	{
        if (other.CompareTag("Player"))
        {
            // Range(0, 3) yields 0, 1 or 2, so one crow comes only on 2 (one in three) and two
            // otherwise.
            if(Random.Range(0, 3) > 1)
            { 
                Spawn();
            }
            else
            {
                Spawn();
                Spawn();
            }
            Destroy(gameObject);
        }


	}

	void Spawn()
	{
		Instantiate (crow, gameObject.transform.position, Quaternion.Euler(0, Random.Range(0,180), 0));
	}
}

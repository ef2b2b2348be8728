/*
 * Shows the butterflies held as this object's first child while the player is inside the trigger,
 * and hides them on exit.
 */
using UnityEngine;

public class SpawnButterflies : MonoBehaviour 
{
	GameObject butterflies;

	void Start()
	{
		butterflies = gameObject.transform.GetChild (0).gameObject;
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag ("Player")) {

			butterflies.SetActive (true);
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.CompareTag ("Player")) {
			butterflies.SetActive (false);
		}
	}
}

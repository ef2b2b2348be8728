/*
 * Turns fireObject on every 15 seconds, first after 15, and off 10 seconds after each start, so it
 * burns for 10 of every 15 seconds.
 */
using UnityEngine;

public class FireRepeating : MonoBehaviour {

	public GameObject fireObject;
	// Use this for initialization
	void Start () {
		InvokeRepeating ("TurnOnFire", 15, 15);
	}
		
	void TurnOnFire()
	{
		fireObject.SetActive(true);
		Invoke ("TurnOffFire", 10f);
	}

	void TurnOffFire()
	{
		fireObject.SetActive(false);
	}
}

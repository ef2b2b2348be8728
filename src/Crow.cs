/*
 * Makes a crow fly off the first time the player enters its trigger. It picks a random point far
 * to one side and above, plays the flap animation and moves its first child toward that point at
 * 12 units a second. It also plays a random clip if there are any and destroys itself 8 seconds
 * later. Only the child model moves, and is_first stops later entries from restarting the flight.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Crow : MonoBehaviour {

	Animation anim;
	Vector3 position_random;
	GameObject Crow_GO;
	bool is_fly;
	Vector3 m_MoveVelocity;
	bool is_first;
	public AudioClip[] random_hurt;
	AudioSource audios;
	// Use this for initialization
	void Start () {
		audios = GetComponent<AudioSource>();
		Crow_GO = gameObject.transform.GetChild (0).gameObject;
		anim = Crow_GO.GetComponent<Animation> ();


	}
	
	// Update is called once per frame
	void Update () {
		if(is_fly)
		{
			//move to
			Crow_GO.transform.position = Vector3.MoveTowards (Crow_GO.transform.position, position_random, 12 * Time.deltaTime);
		}
	}

	void PlayAudio()
	{
		if (random_hurt.Length > 0) {
			int j = UnityEngine.Random.Range (0, random_hurt.Length);
			audios.PlayOneShot (random_hurt [j], StaticClass.volume_sound_effect_current);
		}
	}

	void OnTriggerEnter(Collider other) {
		if (other.CompareTag("Player") && !is_first) {
			is_first = true;
			PositionRandom ();
			anim.Play ("CrowFlap");
			is_fly = true;
            //look
            Crow_GO.transform.LookAt(position_random);
            Destroy (gameObject, 8f);
			PlayAudio ();
		}
	}

	void PositionRandom()
	{
		int offsetX = 0;
		// Integer Range excludes its maximum, so this is a coin flip; offsetX lands in -80..-61 or
		// 60..79.
		if (UnityEngine.Random.Range (0, 2) == 1) {
			offsetX = UnityEngine.Random.Range (-80, -60);
		} else {
			offsetX = UnityEngine.Random.Range (60, 80);
		}

		position_random = new Vector3(gameObject.transform.position.x + offsetX,  gameObject.transform.position.y + UnityEngine.Random.Range (15, 35),  
			gameObject.transform.position.z + UnityEngine.Random.Range (-60,60));
	}
}

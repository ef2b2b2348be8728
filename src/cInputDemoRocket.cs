/*
 * Steers a level rocket toward the "Player"-tagged object and removes it after 5 seconds or once
 * that target is gone; on touching the player, it destroys both and leaves an explosion.
 */
using UnityEngine;

public class cInputDemoRocket : MonoBehaviour {

	public GameObject explosionPrefab;

	GameObject target;

	float _startTime;
	float _speed;

	// Use this for initialization
	void Start () {
		_startTime = Time.time;
		target = GameObject.FindWithTag("Player");
		gameObject.name = "导弹";

		Destroy(gameObject, 5f);
	}

	void OnTriggerEnter (Collider col) {
		if (col.tag == "Player") {
			Destroy(gameObject);
			Destroy(target.gameObject);
			Instantiate(explosionPrefab, target.transform.position, Quaternion.identity);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (target) {
			// Speed starts at 6 and grows with time since launch, so 2 seconds in it is 8.
			_speed = Mathf.Clamp(_speed, Time.time - _startTime + 6f, 10f);
			transform.LookAt(target.transform);
			transform.Translate(Vector3.forward * _speed * Time.deltaTime);
			transform.eulerAngles = new Vector3(0f, transform.eulerAngles.y, 0f);
		}
		else {
			Destroy(gameObject);
		}
	}
}

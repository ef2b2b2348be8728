using UnityEngine;

public class AnimalMove : MonoBehaviour {
	public float speed = 1;
	public float distanceDestroy = 30f;
	Vector3 randomPosition;
	GameObject centerScreen;

	// Use this for initialization
	void Start () {
		RandomPosition ();
		// A new target within 15 units on x and z is picked every 4 seconds. Height is kept, and
		// each target is relative to the current position.
		InvokeRepeating ("RandomPosition" ,0, 4f);
	}
		
	// Update is called once per frame
	void Update () {
		// Lerp with speed times deltaTime eases straight toward the target and slows as it nears.
		gameObject.transform.position = Vector3.Lerp (transform.position, randomPosition, speed * Time.deltaTime);
		transform.LookAt (randomPosition);
	}

	void RandomPosition()
	{
		randomPosition = new Vector3 (transform.position.x + Random.Range (-15f, 15f), transform.position.y, transform.position.z+ Random.Range (-15f, 15f));
	}
}

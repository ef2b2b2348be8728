using UnityEngine;

public class DestroyAfterSecond : MonoBehaviour {

	public float time_destroy = 2;
	// Use this for initialization
	void Start () {
		Destroy(gameObject,time_destroy);
	}
}

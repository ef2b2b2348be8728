using UnityEngine;

public class Skill6Boom : MonoBehaviour {

	// Use this for initialization
	public GameObject skill;
	/// <summary>
	/// The spawned skill uses world-aligned rotation, whatever this object's rotation is.
	/// </summary>
	void Start () {
		Instantiate(skill,gameObject.transform.position,(Quaternion.Euler(0,0,0)));
	}
}

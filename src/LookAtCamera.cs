/*
 * Once in Start, sets this object's local rotation to the parent's world Euler angles with every
 * component negated. Later parent rotation is not followed.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour {

	GameObject pa;

	// Use this for initialization
	void Start () {
		pa = gameObject.transform.parent.gameObject;
		gameObject.transform.localRotation = Quaternion.Euler(-pa.transform.eulerAngles.x,-pa.transform.eulerAngles.y,-pa.transform.eulerAngles.z);
	}
}

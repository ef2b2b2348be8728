/*
 * Copies the parent's local scale onto this object once in Awake, so a child under a parent with
 * negative x scale takes the same sign.
 */
using UnityEngine;

public class Flip_crystal_fall_fx : MonoBehaviour {

    GameObject par;
	// Use this for initialization
	void Awake () {
        par = gameObject.transform.parent.gameObject;
        transform.localScale = new Vector3(par.transform.localScale.x, par.transform.localScale.y, par.transform.localScale.z);
	}


}

/*
 * Each frame sets the local rotation to the negated Euler angles of the parent, adding a half turn
 * about y whenever the parent's x scale is anything but exactly 1.
 */
using UnityEngine;

public class LookAtCameraFlip : MonoBehaviour {

    Transform pa;

	// Use this for initialization
	void Start () {

        pa = transform.parent.transform;
      	
	}
	
	// Update is called once per frame
	void Update () {
       
        if(pa.localScale.x == 1)
        {
            transform.localRotation = Quaternion.Euler(-pa.eulerAngles.x, -pa.eulerAngles.y, -pa.eulerAngles.z);
        } 
        else 
        {
            transform.localRotation = Quaternion.Euler(-pa.eulerAngles.x, -pa.eulerAngles.y +180, -pa.eulerAngles.z);
        }

    }
}

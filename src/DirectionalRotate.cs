/*
 * Slowly turns this object about X, 0.002 degrees per physics step.
 */
using UnityEngine;

public class DirectionalRotate : MonoBehaviour 
{
	Vector3 rot = new Vector3(30.0f,30.0f,30.0f);

	void FixedUpdate()
	{
		rot.x += 0.002f;
		transform.rotation = Quaternion.Euler(rot);
	}
}

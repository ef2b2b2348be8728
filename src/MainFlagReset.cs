/*
 * After time seconds, spawns mainFlag at this position and destroys this object.
 */
using UnityEngine;

public class MainFlagReset : MonoBehaviour {

	public GameObject mainFlag;
	public int time = 60;

	void Start () 
	{
		Invoke("Active",time);
	}
	
	void Active()
	{
		Instantiate(mainFlag,transform.position,Quaternion.identity);
		Destroy(gameObject);
	}
}

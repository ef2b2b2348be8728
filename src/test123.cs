using UnityEngine;

public class test123 : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetButtonDown("X_Attack"))
        {
            Debug.Log("attack");
        }
	}
}

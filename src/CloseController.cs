using UnityEngine;

public class CloseController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetButtonDown("Cancel"))
        {
            gameObject.SetActive(false);
        }
	}
}

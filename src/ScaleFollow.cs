using UnityEngine;

public class ScaleFollow : MonoBehaviour {
	private GameObject parent ;
	// Use this for initialization
	void Start () {
		// Requires a parent; a root object throws here.
		parent = this.gameObject.transform.parent.gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		// Counter-flips the child when the parent is mirrored so text stays readable.
		if (parent.transform.localScale.x <0){
			this.gameObject.transform.localScale = new Vector3(-1f, 1f, 1f);
		}else{ 
			this.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}
}

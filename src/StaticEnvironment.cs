using UnityEngine;

/// <summary>
/// Has no behaviour. It only works as a marker component.
/// </summary>
public class StaticEnvironment : MonoBehaviour {

	// Use this for initialization
	void Start () {
      
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

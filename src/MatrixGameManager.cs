/*
 * An empty component: Start and Update do nothing.
 */
using UnityEngine;

public class MatrixGameManager : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}
}

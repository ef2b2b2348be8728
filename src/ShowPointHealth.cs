/*
 * Damage popup text: shows the z scale set by the spawner and enlarges and yellows values over
 * health_big.
 */
using UnityEngine;

public class ShowPointHealth : MonoBehaviour {

	public int health_big = 30;

	public TextMesh point_txt;

	// Use this for initialization
	void Start () {
		point_txt.text = gameObject.transform.localScale.z.ToString ();

		if((int)gameObject.transform.localScale.z > health_big){
			point_txt.characterSize = 0.65f;
			point_txt.color = Color.yellow;
		}

	}
		
}

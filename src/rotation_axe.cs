/*
 * Spins this object about its own up axis by angle degrees every frame, reversed when its x scale
 * is negative at Start.
 */
using UnityEngine;

public class rotation_axe : MonoBehaviour {

    public float angle = 45f;
    bool isLeft;
	// Use this for initialization
	void Start () {
        if (gameObject.transform.localScale.x < 0)
        {
            isLeft = true;
        }
	}
    void Update()
    {
        if (!isLeft)
        {
            // The step is not scaled by Time.deltaTime, so spin speed follows frame rate: 45
            // degrees at 60 frames per second is 2700 degrees per second.
            transform.RotateAround(transform.position, transform.up,angle);
        }
        else
        {
            transform.RotateAround(transform.position, transform.up,-angle);    
        }
        
    }
	
}

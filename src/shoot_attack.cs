/*
 * Moves a projectile along its local x axis at speed units per second and destroys it after
 * time_destroy seconds. Its facing is read once in Start, from the parent's x scale when arrow_3
 * is set and from its own otherwise.
 */
using UnityEngine;

public class shoot_attack : MonoBehaviour {

    bool isLeft;
    public bool arrow_3;
    public float speed = 10, time_destroy = 3;
	// Use this for initialization
	void Start () {
        if (arrow_3)
        {
            if (gameObject.transform.parent.gameObject.transform.localScale.x < 0)
            {
                isLeft = true;
            }
        }
        else
        {
            if (gameObject.transform.localScale.x < 0)
            {
                isLeft = true;
            }
        }
        
		Destroy(gameObject,time_destroy);
	}

    void Update()
    {
        // Translate in self space follows rotation but not scale, so a mirrored projectile needs
        // its direction flipped by hand.
        if (isLeft)
        {
            transform.Translate(-Vector3.right * Time.deltaTime * speed, Space.Self);    
        }
        else
        {
            transform.Translate(Vector3.right * Time.deltaTime * speed, Space.Self); 
        }
        
    }

}

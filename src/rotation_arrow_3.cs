/*
 * Once in Start, when this object's x scale is negative, sets the world rotation of child 0's
 * first child to Y -20 degrees and of child 2's first child to Y +20 degrees. The object needs at
 * least three children, and children 0 and 2 each need a child.
 */
using UnityEngine;

public class rotation_arrow_3 : MonoBehaviour {

    bool isLeft;
	// Use this for initialization
	void Start () {

        if (gameObject.transform.localScale.x < 0)
        {
            isLeft = true;
        }
        if (isLeft)
        {
            gameObject.transform.GetChild(0).GetChild(0).gameObject.transform.rotation = Quaternion.Euler(0, -20, 0);
            gameObject.transform.GetChild(2).GetChild(0).gameObject.transform.rotation = Quaternion.Euler(0, 20, 0);
        }
	}
	
	
}

/*
 * In Awake, mirrors this object to local scale (-1, 1, 1) when its grandparent's x scale is
 * exactly -1; otherwise its scale is left unchanged. A grandparent must exist.
 */
using UnityEngine;

public class RockScale : MonoBehaviour {

    public RockScale()
    {
        
    }

	// Use this for initialization
	void Awake () {
        if (gameObject.transform.parent.parent.localScale.x == -1)
        {
            gameObject.transform.localScale = new Vector3(-1,1,1);
        }
	}	
}

/*
 * Spins this object about its local down axis at rotationSpeed degrees per second.
 */
using UnityEngine;

public class SkillRotate : MonoBehaviour {
       
    public GameObject target;

    
    public float rotationSpeed =4f;

    
	void Start () {
       
    }
    void Update()
    {
        transform.Rotate(Vector3.down * Time.deltaTime * rotationSpeed);
    }
}

/*
 * Fires a one-time slow effect when the first Enemy enters its trigger or four seconds after
 * Awake, whichever comes first. is_first lets Slow run only once, turning off the collider,
 * showing slow_fx and hiding img_slow.
 */
using UnityEngine;

public class Trap_Archer : MonoBehaviour {

    public GameObject img_slow, slow_fx;
    BoxCollider box_collider;
    bool is_first;
	// Use this for initialization
	void Awake () {
        box_collider = GetComponent<BoxCollider>();
        Invoke("Slow", 4f);
	}
	
	void OnTriggerEnter(Collider hit)
    {
        if (hit.gameObject.CompareTag("Enemy"))
        {
            Slow();
        }
    }

    void Slow()
    {
        if (!is_first)
        {
            is_first = true;
            box_collider.enabled = false;
            slow_fx.SetActive(true);
            img_slow.SetActive(false);
        }
    }

}

/*
 * Tilts the object 35 degrees on x at start; Shoot fires the animator's shootup trigger.
 */
using UnityEngine;

public class ArcherShootUp : MonoBehaviour
{
    private Animator anim;

    void Start()
    {
        transform.rotation = Quaternion.Euler(35, 0, 0);
        anim = GetComponent<Animator>();
    }

    public void Shoot()
    {
        anim.SetTrigger("shootup");
    }
}

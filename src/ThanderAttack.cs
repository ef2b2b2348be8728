/*
 * Matches a particle system's start rotation to whether the parent is flipped.
 */
using UnityEngine;

public class ThanderAttack : MonoBehaviour {

    public GameObject parent;
    public ParticleSystem par;
    float rotation_par;
    void Awake()
    {
        // The original rotation is cached once, so each enable sets the sign from it instead of
        // negating an already negated value.
        rotation_par = par.startRotation;
    }
    void OnEnable()
    {
        if (parent.transform.localScale.x < 0)
        {
            par.startRotation = -rotation_par;
        }
        else
        {
            par.startRotation = rotation_par;            
        }
    }
}

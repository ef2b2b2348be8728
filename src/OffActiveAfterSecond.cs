/*
 * Each enable schedules this object to deactivate itself time_off_active seconds later through
 * Invoke, which counts scaled game time.
 */
using UnityEngine;

public class OffActiveAfterSecond : MonoBehaviour {

    public float time_off_active;

    void OnEnable()
    {
        Invoke("OffActive", time_off_active);
    }
    void OffActive()
    {
        gameObject.SetActive(false);
    }
}

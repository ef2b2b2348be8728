/*
 * Runs a timed field-of-view drift on the main camera: while the timer set by TriggerZoom is above
 * zero, each physics step adds 5% of amount to the field of view.
 */
using UnityEngine;

public class ChangeFieldCamera : MonoBehaviour
{
    public static ChangeFieldCamera instance;
    private float timer;
    private float amount;
    void Start()
    {
        instance = this;
    }
    void FixedUpdate()
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime;
            Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, Camera.main.fieldOfView + amount, 0.05f);
        }
    }
    // trigger zoom effect
    public void TriggerZoom(float _amount, float _timer)
    {
        amount = _amount;
        timer = _timer;
    }
}

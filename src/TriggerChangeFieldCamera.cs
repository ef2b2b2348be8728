/*
 * On the first Player entry only, widens the camera's field of view for one second, then narrows
 * it by the same amount three seconds later.
 */
using UnityEngine;

public class TriggerChangeFieldCamera : MonoBehaviour
{
    private bool isActive;
    void Start()
    {
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !isActive)
        {
            isActive = true;
            ChangeFieldCamera.instance.TriggerZoom(15, 1f);
            Invoke("ReturnField", 3f);
        }
    }
    void ReturnField()
    {
        ChangeFieldCamera.instance.TriggerZoom(-15,1f);
    }
}

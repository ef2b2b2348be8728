/*
 * Toggles a teleport dropdown with E or joystick button 2, but only while the player stands in
 * this trigger. The dropdown is shown and hidden by scaling it between 1 and 0, and leaving the
 * trigger always closes it.
 */
using UnityEngine;

public class SelectPosition : MonoBehaviour
{

    public GameObject dropdownTele;
    bool isOpen, isStay = false;
    void Update()
    {
        // A key press outside the trigger is ignored, so isOpen only changes while isStay is true.
        if ((Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.JoystickButton2)))
        {
            if (isStay)
            {
                if (!isOpen)
                {
                    isOpen = true;
                    dropdownTele.transform.localScale = new Vector3(1f, 1f, 1f);
                }
                else
                {
                    isOpen = false;
                    dropdownTele.transform.localScale = Vector3.zero;
                }
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isStay = true;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isOpen = false;
            isStay = false;
            dropdownTele.transform.localScale = Vector3.zero;
        }
    }
}

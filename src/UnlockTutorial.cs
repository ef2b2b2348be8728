/*
 * Shows the assigned button when the player enters this trigger.
 */
using UnityEngine;

public class UnlockTutorial : MonoBehaviour
{
    private string name;
    public GameObject btnTele;
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            btnTele.SetActive(true);
        }
    }
}

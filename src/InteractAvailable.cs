/*
 * Shows the spriteHelp object while the player is inside this trigger and hides it again when the
 * player leaves.
 */
using UnityEngine;

public class InteractAvailable : MonoBehaviour {

    public GameObject spriteHelp;

    private void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Player")) {
            spriteHelp.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider other) {
        if (other.CompareTag("Player")) {
            spriteHelp.SetActive(false);
        }
    }
}

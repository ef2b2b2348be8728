/*
 * Sets StaticClass.isChangeMusic while a Player is inside this trigger, and MusicBackgroundSwitch
 * reads it each frame to pick fight or peace music. Any Player leaving clears the flag.
 */
using UnityEngine;

public class TriggerChangeMusic : MonoBehaviour {

	void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            StaticClass.isChangeMusic = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            StaticClass.isChangeMusic = false;
        }
    }
}

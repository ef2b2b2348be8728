/*
 * The first time the player enters, plays the clip, marks story id as unlocked in PlayerPrefs,
 * shows a notice, then hides the object and destroys it five seconds later.
 */
using UnityEngine;

public class ActiveStoryById : MonoBehaviour {

    private bool isActive;
    public int id;

    public AudioSource clip;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !isActive)
        {
            clip.Play();
            PlayerPrefs.SetInt("P_I_Story"+id, 1);
            ShowText.instance.AddText("回声已解锁");
            isActive = true;
            gameObject.transform.localScale = Vector3.zero;
            Destroy(gameObject, 5);
        }
    }
}

/*
 * Plays one pickup sound in Awake, chosen by the CreateItem component on the parent:
 * gold_pick_clip when its id is 1, audio_clip for any other id.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class sound_item_inven : MonoBehaviour {

    public AudioClip audio_clip;
    public AudioClip gold_pick_clip;
    AudioSource audios;
    CreateItem item;
	// Use this for initialization
	void Awake () {
        audios = GetComponent<AudioSource>();
        // The parent must carry CreateItem. It is read only once, so later id changes do not pick
        // a new sound.
        item = gameObject.transform.parent.GetComponent<CreateItem>();
        if (item.id == 1)
        {
            PlayAudio(gold_pick_clip);
        }
        else
        {
            PlayAudio(audio_clip);
        }
	}

    public void PlayAudio(AudioClip clip)
    {
        audios.PlayOneShot(clip, StaticClass.volume_sound_effect_current);
    }
}

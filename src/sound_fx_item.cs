/*
 * Plays a one-shot clip on the required AudioSource at the effect volume from StaticClass. This
 * happens through PlayAudio, or right away in Awake when auto_play_clip is set.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class sound_fx_item : MonoBehaviour {

	// Use this for initialization
    public AudioClip audio_clip;
    AudioSource audios;
    public bool auto_play_clip;
    void Awake()
    {
        audios = GetComponent<AudioSource>();
        if (auto_play_clip)
        {
            PlayAudio(audio_clip);
        }
    }

    public void PlayAudio(AudioClip clip)
    {
        audios.PlayOneShot(clip, StaticClass.volume_sound_effect_current);
    }
}

using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class sound_fx_enemy : MonoBehaviour {

	AudioSource audios;

	void Awake()
	{
		audios = GetComponent<AudioSource>();
	}

	/// <summary>
	/// Volume follows the current sound-effect setting.
	/// </summary>
	public void PlayAudio(AudioClip clip)
	{
		audios.PlayOneShot(clip, StaticClass.volume_sound_effect_current);
	}
}

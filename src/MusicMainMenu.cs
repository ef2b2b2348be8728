/*
 * Starts music_bg in Start. Whenever StaticClass.isChangeVolumeMusic is raised, it copies the
 * saved music volume into the AudioSource and clears the flag.
 */
using UnityEngine;

public class MusicMainMenu : MonoBehaviour {
	public AudioClip music_bg;
	AudioSource audios;
	void Start () {
		audios = GetComponent<AudioSource>();
		audios.clip = music_bg;
		audios.Play();
	}

	void Update()
	{
		if(StaticClass.isChangeVolumeMusic)
		{
			audios.volume = StaticClass.volume_sound_music_current;
			StaticClass.isChangeVolumeMusic = false;
		}
	}
}

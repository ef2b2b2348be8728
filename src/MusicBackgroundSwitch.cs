/*
 * Plays background music through one AudioSource and cross-fades between a peace playlist and a
 * fight playlist, driven by static flags set elsewhere. StaticClass.isChangeMusic picks the mode
 * each frame, and StaticClass.isChangeVolumeMusic asks for the stored music volume to be
 * reapplied. audio1Volume tracks the peace side and audio2Volume the fight side. Both share one
 * source, so whichever side is fading is written to its volume. track1Playing and track2Playing
 * record which playlist is loaded, so each mode change swaps the clip only once.
 */
using UnityEngine;

public class MusicBackgroundSwitch : MonoBehaviour {

    public AudioClip[] peace_music, fight_music, story_music;

    AudioSource audios;
    public float audioVolumeMax = 1.0f;
    public float audio1Volume = 1.0f;
    public float audio2Volume = 0.0f;
    public bool track1Playing = true;
    public bool track2Playing = false;
    float timePlay;
    int count;
    // Use this for initialization
    void Start() {

        audios = GetComponent<AudioSource>();        

        int i = Random.Range(0, peace_music.Length);
        audios.clip = peace_music[i];
        audios.Play();

        float sound_music = StaticClass.volume_sound_music_current;        
        audioVolumeMax = sound_music;
        audio1Volume = sound_music;
        // Raising the flag makes the first Update apply the stored volume to the source.
        StaticClass.isChangeVolumeMusic = true;
    }

    void Update()
    {        
        if (StaticClass.isChangeVolumeMusic)
        {
            float sound_music = StaticClass.volume_sound_music_current;
            audios.volume = sound_music;
            audioVolumeMax = sound_music;
            // The playing track's volume is reset, so its fade does not run again.
            if (track2Playing) audio2Volume = sound_music; else audio1Volume = sound_music;
            StaticClass.isChangeVolumeMusic = false;
        }
        if (StaticClass.isChangeMusic)
        {            
            // In fight mode, peace volume drops 0.6 per second; from 1.0 it reaches 0.1 after
            // about 1.5 s. Then a random fight clip is loaded once and fadeIn1 raises
            // audio2Volume.
            fadeOut1();
            if (audio1Volume <= 0.1)
            {

                // If the player re-enters while a fight clip is still fading out, track2Playing is
                // still true, so the same clip keeps playing and fades back up.
                if (!track2Playing)
                {
                    timePlay = 0;
                    int i = Random.Range(0, fight_music.Length);
                    track1Playing = false;
                    track2Playing = true;
                    audios.clip = fight_music[i];
                    audios.Play();
                }
                fadeIn1();
            }
            timePlay += Time.deltaTime;
            // Once elapsed time passes the clip length, another random fight clip starts, which
            // may be the same one.
            if (timePlay > audios.clip.length)
            {
                int i = Random.Range(0, fight_music.Length);
                audios.clip = fight_music[i];
                audios.Play();
                timePlay = 0;
            }
        }
	    else
	    {
	        // Peace mode fades out at 0.4 per second, slower than fight mode. It then loads a
	        // random peace clip once and fades audio1Volume up.
	        fadeOut2();
	        if (audio2Volume <= 0.1)
	        {
	            if (!track1Playing)
	            {		            
	                int i = Random.Range(0, peace_music.Length);
	                track1Playing = true;
	                track2Playing = false;
	                audios.clip = peace_music[i];
	                audios.Play();
                    timePlay = 0;
	            }
	            fadeIn2();
	        }
	        timePlay += Time.deltaTime;
	        if (timePlay > audios.clip.length)
	        {
	            // timePlay is not reset on the frames in between, so after a clip ends count rises
	            // once per frame. The new peace clip starts when count reaches 3, on the third
	            // frame past the end.
	            count++;
	            if (count%3 == 0)
	            {
	                int i = Random.Range(0, peace_music.Length);		       
	                audios.clip = peace_music[i];
	                audios.Play();
	                timePlay = 0;
	                count = 0;
	            }
	        }
	    }
    }

    void fadeIn1()
    {
        // Fade-ins stop once the volume reaches audioVolumeMax and can overshoot it by one frame's
        // step.
        if (audio2Volume < audioVolumeMax)
        {
            audio2Volume += 0.6f * Time.deltaTime;
            audios.volume = audio2Volume;
        }
    }

    void fadeOut1()
    {
        if (audio1Volume > 0.1)
        {
            audio1Volume -= 0.6f * Time.deltaTime;
            audios.volume = audio1Volume;
        }
    }

    void fadeIn2()
    {
        if (audio1Volume < audioVolumeMax)
        {
            audio1Volume += 0.4f * Time.deltaTime;
            audios.volume = audio1Volume;
        }
    }

    void fadeOut2()
    {
        if (audio2Volume > 0.1)
        {
            audio2Volume -= 0.4f * Time.deltaTime;
            audios.volume = audio2Volume;
        }
    }

}

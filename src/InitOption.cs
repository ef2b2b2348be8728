/*
 * Loads the music, effect and grass settings from PlayerPrefs into StaticClass in Awake. The first
 * time, it writes the defaults (music 0.2, effects 0.6, grass 1) so later reads find a key.
 * Because Awake runs before the Start methods of objects in the same scene load, those Start
 * methods see the loaded values.
 */
using UnityEngine;

public class InitOption : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		if(PlayerPrefs.HasKey("P_F_Music"))
		{
			StaticClass.volume_sound_music_current = PlayerPrefs.GetFloat("P_F_Music");
		}
		else
		{
			StaticClass.volume_sound_music_current = 0.2f;
			PlayerPrefs.SetFloat("P_F_Music", 0.2f);
		}

		if(PlayerPrefs.HasKey("P_F_Effect"))
		{
			StaticClass.volume_sound_effect_current = PlayerPrefs.GetFloat("P_F_Effect");
		}
		else
		{
			StaticClass.volume_sound_effect_current = 0.6f;
			PlayerPrefs.SetFloat("P_F_Effect", 0.6f);
		}
		if(PlayerPrefs.HasKey("P_F_Grass"))
		{
			StaticClass.grass_current = PlayerPrefs.GetFloat("P_F_Grass");
		}
		else
		{
			StaticClass.grass_current = 1;
			PlayerPrefs.SetFloat("P_F_Grass", 1f);
		}

        // The three pet keys are only created as 0 when absent, and nothing is copied into
        // StaticClass.
        if (!PlayerPrefs.HasKey("P_I_DragonPetRed_Food_Current"))
        {
            PlayerPrefs.SetInt("P_I_DragonPetRed_Food_Current", 0);
        }

        if (!PlayerPrefs.HasKey("P_I_Pet"))
        {
            PlayerPrefs.SetInt("P_I_Pet", 0);
        }

        if (!PlayerPrefs.HasKey("P_I_HomePet"))
        {
            PlayerPrefs.SetInt("P_I_HomePet", 0);
        }
    }
}

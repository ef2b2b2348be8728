/*
 * Writes default saved values on the first launch only. Start reads the P_I_FirstPlay flag and
 * InitializeVariable writes every default while that flag is 0. It then saves them together and
 * marks the flag as 1, so later launches keep whatever has been stored since.
 */
using UnityEngine;

public class InitializePlayerPrefs : MonoBehaviour
{
	/// <summary>
	/// Mirrors the saved first-play flag: 0 means the defaults have not been written yet.
	/// </summary>
	private int firstPlay;

	// Use this for initialization
	void Start ()
	{
		if (PlayerPrefs.HasKey ("P_I_FirstPlay")) {
			firstPlay = PlayerPrefs.GetInt ("P_I_FirstPlay");
		} else {
			// A missing key is treated as a first launch.
			firstPlay = 0;
		}
		InitializeVariable ();
	}
	
	void InitializeVariable ()
	{
		// Any nonzero stored flag skips all writes, so defaults never overwrite progress.
		if (firstPlay == 0) {
			PlayerPrefs.SetString ("P_S_Player1", "Player_01");
			PlayerPrefs.SetString ("P_S_Player2", "Player_02");

			PlayerPrefs.SetInt ("P_I_Level_1", 1);
			PlayerPrefs.SetInt ("P_I_Level_2", 1);
			PlayerPrefs.SetInt ("P_I_Level_3", 1);
			PlayerPrefs.SetInt ("P_I_Level_4", 1);
			PlayerPrefs.SetInt ("P_I_Level_5", 1);



			PlayerPrefs.SetInt ("P_I_Exp", 0);
			PlayerPrefs.SetInt ("P_I_Money", 0);
			PlayerPrefs.SetInt ("P_I_MainCurrentBullet", 0);
			PlayerPrefs.SetInt ("P_I_Health", 10);
			PlayerPrefs.SetInt ("P_I_Grenade", 2);
			PlayerPrefs.SetInt ("P_I_Stamina", 100);


			PlayerPrefs.SetFloat ("P_F_PosX", 0);
			PlayerPrefs.SetFloat ("P_F_PosZ", 0);


			PlayerPrefs.SetInt ("P_I_Armor", 101);
			PlayerPrefs.SetInt ("P_I_Necklace", 201);
			PlayerPrefs.SetInt ("P_I_Gem", 301);
		
			// The flag is saved at the end with every default below, so a stop before then leaves
			// the next start to write them all.
			PlayerPrefs.SetInt ("P_I_FirstPlay", 1);


			#region Variable


			PlayerPrefs.SetInt ("P_I_Money", 0);
			PlayerPrefs.SetInt ("P_I_Exp", 0);
			PlayerPrefs.SetInt ("P_I_Money", 0);
		
			PlayerPrefs.SetFloat ("P_F_PosX", 0);
			// P_F_PosY is only written in this block, unlike the X and Z keys above.
			PlayerPrefs.SetFloat ("P_F_PosY", 0);
			PlayerPrefs.SetFloat ("P_F_PosZ", 0);


			PlayerPrefs.SetInt ("P_I_Health", 10);
			PlayerPrefs.SetInt ("P_I_Grenade", 2);
			PlayerPrefs.SetInt ("P_I_Stamina", 100);

			PlayerPrefs.SetFloat ("P_volumeEffect", 0.5f);
			PlayerPrefs.SetInt ("P_difficultCurrent", 2);

			PlayerPrefs.SetFloat ("P_volumeEffect", 0.5f);
			PlayerPrefs.SetFloat ("P_volumeMusic", 0.5f);

			PlayerPrefs.SetInt ("P_dayOption", 2);
			PlayerPrefs.SetFloat ("P_densityGrass", 0.7f);

			PlayerPrefs.SetInt ("P_isRain", 1);
			#endregion

			PlayerPrefs.SetInt ("P_I_FirstPlay", 1);

			PlayerPrefs.SetInt ("P_I_CreaditPoint_1", 0);
			PlayerPrefs.SetInt ("P_I_CreaditPoint_2", 0);
			PlayerPrefs.SetInt ("P_I_CreaditPoint_3", 0);
			PlayerPrefs.SetInt ("P_I_CreaditPoint_4", 0);
			PlayerPrefs.SetInt ("P_I_CreaditPoint_5", 0);

			// Title

			PlayerPrefs.SetInt ("P_I_Title_1", 0);
			PlayerPrefs.SetInt ("P_I_Title_2", 0);
			PlayerPrefs.SetInt ("P_I_Title_3", 0);
			PlayerPrefs.SetInt ("P_I_Title_4", 0);
			PlayerPrefs.SetInt ("P_I_Title_5", 0);


			PlayerPrefs.SetInt ("P_I_Upgrade", 2);
			// Save flushes all the values above at once. Setting firstPlay to 1 keeps a second
			// call on this instance from writing the defaults again.
			PlayerPrefs.Save ();
			firstPlay = 1;
		}
	}
}

/*
 * Each time it is enabled, shows "Level N", reading N from P_I_Level_ followed by the name stored
 * in P_S_Player1, or in P_S_Player2 when is_player_2 is set.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class LevelUpCanvas : MonoBehaviour {
	public Text txt_level;
	public bool is_player_2;
	
	void OnEnable () {
		// A missing level key reads as 0, giving "Level 0".
		if(!is_player_2)
			txt_level.text =  "Level " +  PlayerPrefs.GetInt("P_I_Level_" + PlayerPrefs.GetString("P_S_Player1")).ToString();
		else
			txt_level.text =  "Level " +  PlayerPrefs.GetInt("P_I_Level_" + PlayerPrefs.GetString("P_S_Player2")).ToString();
	}
}

/*
 * Tracks one player's experience and level in PlayerPrefs, under keys built from the name saved
 * for slot 1 or 2. Start loads both values or creates them, and caps the level at 40. AddExp adds,
 * levels up and saves, and the fill image shows progress toward the arrayExp entry for the current
 * level.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelCharacterP2 : MonoBehaviour
{
	/// <summary>
	/// Each instance's Start sets this, so with two of these it refers to whichever started last.
	/// </summary>
	public static LevelCharacterP2 instance;
	public int exp_current;
	public int[] arrayExp;
	int level_current;
	public Image slide_level;
	public Text txt_level_player;
	Image image_fill;
	public GameObject level_up_canvas_p2;
	public bool is_player_2;
    private string pName;
	void Start ()
	{
		image_fill = GetComponent <Image>();
		instance = this;
        if (!is_player_2)
        {
            pName = PlayerPrefs.GetString("P_S_Player1");
        }
        else
        {
            pName = PlayerPrefs.GetString("P_S_Player2");
        }
		if (!PlayerPrefs.HasKey ("P_I_Exp_Player_" + pName)) {
			PlayerPrefs.SetInt ("P_I_Exp_Player_" + pName, 0);
			exp_current = 0;
		} else {
			exp_current = PlayerPrefs.GetInt ("P_I_Exp_Player_" + pName);
		}

		if (!PlayerPrefs.HasKey ("P_I_Level_" + pName)) {

			PlayerPrefs.SetInt ("P_I_Level_" + pName, 1);
			level_current = 1;
		} else {
			level_current = PlayerPrefs.GetInt ("P_I_Level_" + pName);
			if (level_current > 40) {
				level_current = 40;
				PlayerPrefs.SetInt ("P_I_Level_" + pName, 40);
			}
		}
		txt_level_player.text = level_current.ToString ();
		UpdateBarLevel ();
	}
	public void AddExp(int amount)
	{
		exp_current += amount;
		// Negative amounts can lower exp but never below zero, and they never lower the level.
		if (exp_current <= 0) {
			exp_current = 0;
		}
		UpdateBarLevel ();
		Level_Up ();
		SaveGame ();
	}
	void Level_Up()
	{
		// At most one level per call: at level 1 with arrayExp[0] of 100, exp 250 becomes 150 at
		// level 2, even if that passes the next threshold. arrayExp needs 40 entries, because the
		// bar reads index level minus 1.
		if (level_current < 40 && exp_current >= arrayExp [level_current - 1]) {
			exp_current = exp_current - arrayExp [level_current - 1];
			level_current ++;
			UpdateBarLevel ();
			txt_level_player.text = level_current.ToString ();
			SaveGame ();
			level_up_canvas_p2.SetActive (true);
			StaticParameterUI.is_level_up_p2 = true;
            // int.Parse throws unless the stored name is numeric.
            Notifications.instance.ShowNotificationUnlockSkill(int.Parse(pName), level_current);
		}
	}
	void SaveGame()
	{
        PlayerPrefs.SetInt("P_I_Exp_Player_" + pName, exp_current);
        PlayerPrefs.SetInt("P_I_Level_" + pName, level_current);
	}
	void UpdateBarLevel()
	{
		image_fill.fillAmount = (float)exp_current / (float)arrayExp [level_current - 1];
	}
}

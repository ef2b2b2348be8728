/*
 * Tracks experience and level for one player. Values are loaded from and saved to PlayerPrefs keys
 * suffixed with that player's name, read from P_S_Player1 or P_S_Player2. AddExp adds the amount,
 * clamps it at zero and refreshes the fill image. Level_Up then checks the current level's
 * threshold in arrayExp, and the result is saved. Levels stop at 40, so arrayExp needs 40 entries
 * because the bar reads index 39 at level 40.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelCharacter : MonoBehaviour {
	public static LevelCharacter instance;
	public int exp_current;
	public int[] arrayExp;
	int level_current;

    //ui
    public Image slide_level;
    public Text txt_level_player;
	Image image_fill;

	public GameObject level_up_canvas_p1;
	public bool is_player_2;

	string pName;
    // Use this for initialization
    void Start () {
		// The filled image is this object's own Image, not slide_level.
		image_fill = GetComponent<Image> ();
		instance = this;

		if (!is_player_2) {
			pName = PlayerPrefs.GetString ("P_S_Player1");
			StaticClass.currentCharacter = pName;
		} else {
			pName = PlayerPrefs.GetString ("P_S_Player2");
		}
		//-------------exp-----
		if (!PlayerPrefs.HasKey("P_I_Exp_Player_"+pName)) {
			PlayerPrefs.SetInt("P_I_Exp_Player_"+pName,0);
			exp_current = 0;
		}else{
			exp_current = PlayerPrefs.GetInt("P_I_Exp_Player_"+pName);
		}
		//-----level---------
		if (!PlayerPrefs.HasKey("P_I_Level_"+pName)) {
			PlayerPrefs.SetInt("P_I_Level_"+pName,1);
			level_current = 1;
		}else{
			level_current = PlayerPrefs.GetInt ("P_I_Level_" + pName);

			// A stored level above 40 is pulled back to 40 and saved.
			if (level_current > 40) {
				level_current = 40;
				PlayerPrefs.SetInt("P_I_Level_"+pName,40);
			}
		}

		txt_level_player.text = level_current.ToString ();
		UpdateBarLevel ();
	}

	public void AddExp(int amount){
		// In two-player mode, player 2's tracker also gets the same amount.
		if (StaticClass.is2Player) {
			LevelCharacterP2.instance.AddExp(amount);
		}
		exp_current += amount;
		if(exp_current <= 0)
		{
			exp_current = 0;
		}
		UpdateBarLevel ();
		Level_Up ();
		SaveGame ();
	}

	void Level_Up()
	{
		if (level_current < 40)
		{
			// At most one level per call, and the leftover carries over. For example, at level 3
			// with arrayExp[2] = 100 and 130 exp, exp becomes 30 and the level becomes 4.
			if(exp_current >= arrayExp[level_current - 1])
			{
				exp_current = exp_current - arrayExp[level_current - 1];
				level_current ++;
				UpdateBarLevel ();
				txt_level_player.text = level_current.ToString ();
				SaveGame ();
				level_up_canvas_p1.SetActive (true);
				StaticParameterUI.is_level_up_p1 = true;

				// pName must parse as an integer or int.Parse throws.
				int id = int.Parse(pName);
				Notifications.instance.ShowNotificationUnlockSkill(id,level_current);
				StaticClass.currentLevel = level_current;
			}
		}
	}

	void SaveGame()
	{
		PlayerPrefs.SetInt ("P_I_Exp_Player_"+pName, exp_current);
		PlayerPrefs.SetInt ("P_I_Level_"+pName, level_current);
	}

	void UpdateBarLevel()
	{
		image_fill.fillAmount = (float)exp_current / (float)arrayExp[level_current - 1];
	}
}

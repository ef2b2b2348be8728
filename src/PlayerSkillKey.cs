/*
 * Fires a player's three skill slots from the keyboard and keeps each slot's cooldown as text on a
 * shared panel. Start builds the same "Player" name prefix that SkillManager uses, so the
 * PlayerPrefs slot keys match. Each frame Update counts down the texts in this player's row. When
 * a slot key is pressed and that slot's text is at most 0.1, it reads the saved skill id, looks
 * the skill up through SkillManager.intance, spawns that slot's prefab here and writes the skill's
 * cooldown back into the text. The panel text is the only cooldown state, so it must hold a number
 * float.Parse accepts.
 */
using UnityEngine;
using UnityEngine.UI;
public class PlayerSkillKey : MonoBehaviour {
	public GameObject pnSkillPlayer;
	/// <summary>
	/// Spawned per slot: skill1 to skill3 for player 1's keys and skill4 to skill6 for player 2's.
	/// The saved skill id only sets the cooldown, not which prefab appears.
	/// </summary>
	public GameObject skill1,skill2,skill3,skill4,skill5,skill6;
	/// <summary>
	/// Picks which panel row (0 or 1) and which key set this component drives.
	/// </summary>
	public bool isPlayer2=false;
	public string player1Name="Player0";
	public string player2Name="Player1";

	void Start () 
	{
		// The stored selection is appended, e.g. "1" gives "Player1".
		player1Name = "Player" + PlayerPrefs.GetString ("P_S_Player1");
		player2Name = "Player" + PlayerPrefs.GetString ("P_S_Player2");
	}

	void Update()
	{
		// Counts this player's slot texts down to 0, so a slot is ready again once its cooldown is over.
		for (int i = 0; i < 3; i++) {
			// The path is panel, then player row, then slot i, then child 1, which holds the
			// cooldown text.
			Text t = pnSkillPlayer.transform.GetChild (isPlayer2 ? 1 : 0).GetChild (i).GetChild (1).GetComponent<Text> ();
			// Throws if the text is not a number, so each slot text must start as one, such as
			// "0.00".
			float left = float.Parse (t.text);
			// Clamped at 0, e.g. 0.01 left with a 0.02 s frame becomes "0.00", not a negative
			// value.
			if (left > 0)
				t.text = Mathf.Max (0f, left - Time.deltaTime).ToString ("0.00");
		}
		if (!isPlayer2) {
			if (Input.GetKeyDown (KeyCode.J) || Input.GetKeyDown (KeyCode.KeypadEnter))
			{
				// Ready at 0.1 or below, so a slot can fire up to 0.1 s before its countdown shows
				// zero.
				if (float.Parse (pnSkillPlayer.transform.GetChild (0).GetChild (0).GetChild (1).GetComponent<Text>().text) <= 0.1) {
					// Reads the key SkillManager saves, e.g. "P_I_Skill1_Player0".
					int id = PlayerPrefs.GetInt ("P_I_Skill1_" + player1Name);
					Debug.Log (id);
					// sk is null if SkillManager's list has no skill with this id; sk.cooldown
					// then throws after the prefab has already spawned.
					SkillCharactors sk=	SkillManager.intance.GetSkillID (id);
					Instantiate (skill1, transform.position, Quaternion.identity);
					// Restarts the countdown, e.g. a cooldown of 2.5 writes "2.50", which Update
					// then lowers each frame.
					pnSkillPlayer.transform.GetChild (0).GetChild (0).GetChild (1).GetComponent<Text> ().text = sk.cooldown.ToString ("0.00");
				}
			}
			if (Input.GetKeyDown (KeyCode.K) || Input.GetKeyDown (KeyCode.KeypadEnter))
			{
				if (float.Parse (pnSkillPlayer.transform.GetChild (0).GetChild (1).GetChild (1).GetComponent<Text>().text) <= 0.1) {
					int id = PlayerPrefs.GetInt ("P_I_Skill2_" + player1Name);
					SkillCharactors sk=	SkillManager.intance.GetSkillID (id);
					Instantiate (skill2, transform.position, Quaternion.identity);
					pnSkillPlayer.transform.GetChild (0).GetChild (1).GetChild (1).GetComponent<Text> ().text = sk.cooldown.ToString ("0.00");

				}
			}
			if (Input.GetKeyDown (KeyCode.L) || Input.GetKeyDown (KeyCode.KeypadEnter)) 
			{
				if (float.Parse (pnSkillPlayer.transform.GetChild (0).GetChild (2).GetChild (1).GetComponent<Text>().text) <= 0.1) {
					int id = PlayerPrefs.GetInt ("P_I_Skill3_" + player1Name);
					SkillCharactors sk=	SkillManager.intance.GetSkillID (id);
					Instantiate (skill3, transform.position, Quaternion.identity);
					pnSkillPlayer.transform.GetChild (0).GetChild (2).GetChild (1).GetComponent<Text> ().text = sk.cooldown.ToString ("0.00");
				}
			}
		} else if(isPlayer2 == true) 
		{
		// Player 2 uses row 1 of the panel and its own keys.
		if (Input.GetKeyDown (KeyCode.U) || Input.GetKeyDown (KeyCode.KeypadEnter)) {
				if (float.Parse (pnSkillPlayer.transform.GetChild (1).GetChild (0).GetChild (1).GetComponent<Text>().text) <= 0.1) {
					int id = PlayerPrefs.GetInt ("P_I_Skill1_" + player2Name);
					SkillCharactors sk=	SkillManager.intance.GetSkillID (id);
					Instantiate (skill4, transform.position, Quaternion.identity); 
					pnSkillPlayer.transform.GetChild (1).GetChild (0).GetChild (1).GetComponent<Text> ().text = sk.cooldown.ToString ("0.00");
				}
			}
			// Player 2's second and third slots are read through cInput by binding name rather
			// than by KeyCode.
			if (cInput.GetKeyDown("物品栏") || Input.GetKeyDown (KeyCode.KeypadEnter)) 
			{
				if (float.Parse (pnSkillPlayer.transform.GetChild (1).GetChild (1).GetChild (1).GetComponent<Text>().text) <= 0.1) {
					int id = PlayerPrefs.GetInt ("P_I_Skill2_" + player2Name);
					SkillCharactors sk=	SkillManager.intance.GetSkillID (id);
					Instantiate (skill5, transform.position, Quaternion.identity);
					pnSkillPlayer.transform.GetChild (1).GetChild (1).GetChild (1).GetComponent<Text> ().text = sk.cooldown.ToString ("0.00");
				}
			}
			if (cInput.GetKeyDown("技能") || Input.GetKeyDown (KeyCode.KeypadEnter))
			{
				if (float.Parse (pnSkillPlayer.transform.GetChild (1).GetChild (2).GetChild (1).GetComponent<Text>().text) <= 0.1) {
					int id = PlayerPrefs.GetInt ("P_I_Skill3_" + player2Name);
					SkillCharactors sk=	SkillManager.intance.GetSkillID (id);
					Instantiate (skill6, transform.position, Quaternion.identity);
					pnSkillPlayer.transform.GetChild (1).GetChild (2).GetChild (1).GetComponent<Text> ().text = sk.cooldown.ToString ("0.00");
				}
			}
		}
	}

}

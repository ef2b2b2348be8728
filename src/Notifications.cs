using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Shows the skills that a character unlocks at the level just reached.
/// </summary>
public class Notifications : MonoBehaviour {

	public static Notifications instance;
	public GameObject pnNotification;
	public Image imgSkill;
	public Text txtSkill;

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// Nothing is shown when no skill of that character has levelUnlock equal to level. With more
	/// than one, the first one's icon is shown and every name is listed.
	/// </summary>
	public void ShowNotificationUnlockSkill(int characterId, int level)
	{
		List<SkillCharactors> listUnlock = SkillManager.intance.listSkillInit.FindAll(delegate (SkillCharactors m) { return m.playerID == characterId && m.levelUnlock == level; });
		if (listUnlock.Count > 0)
		{
			string[] names = new string[listUnlock.Count];
			for (int i = 0; i < listUnlock.Count; i++)
			{
				names[i] = listUnlock[i].skillName;
			}
			imgSkill.sprite = listUnlock[0].icon;
			txtSkill.text = "技能已解锁：" + string.Join(", ", names);
			pnNotification.SetActive(true);
			// Points the player to the skill panel; OpenListBuilding.OpenSkill hides the arrow.
			GuildArrowSkill.instance.ShowArrowGuildSkill();
		}
	}
}

/*
 * Shows the guild arrow 2 seconds after a request unless it is already visible. Hiding cancels any
 * pending show first, so a quick hide stops a delayed one.
 */
using UnityEngine;

public class GuildArrowSkill : MonoBehaviour {

	public static GuildArrowSkill instance;
	public GameObject arrow_guild;
	void Start ()
	{
		instance = this;
	}

	public void ShowArrowGuildSkill()
	{
		if(arrow_guild.activeSelf) return;
		Invoke ("Show", 2f);	
	}

	void Show()
	{
		arrow_guild.SetActive (true);
	}

	public void HideArrowGuildSkill()
	{
		CancelInvoke ("Show");
		if(!arrow_guild.activeSelf) return;
		arrow_guild.SetActive (false);
	}
}

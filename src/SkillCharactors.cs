/*
 * Holds one skill's editor-set data; SkillManager filters skills by playerID and levelUnlock and
 * reads cooldown and icon.
 */
using UnityEngine;

[System.Serializable]
public class SkillCharactors
{
	public int ID;
	public int playerID;
	public string skillName = string.Empty;
	public int manaCost = 10;
	public float cooldown = 1;
	public int levelUnlock;
	public int levelSkill;
	public string description = string.Empty;
	public Sprite icon;
	public Transform skillPrefab;
	public AnimationClip skillAnimation;
	public TypeSkill typeSkill;

}

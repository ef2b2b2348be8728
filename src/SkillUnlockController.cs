/*
 * Plain serializable data: a character name with a list of skill icons, each paired with the level
 * that unlocks it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class Character_Skill
{
    public string name_character;
    public List<Unlock_Skill> listSkillUnlock = new List<Unlock_Skill>();
};

[Serializable]
public class Unlock_Skill
{
    public Sprite image_skill;
    public int level_unlock;
};

/*
 * Classifies skills as passive, buff or attack, with Null as the zero default.
 */
using UnityEngine;

public enum TypeSkill
{
	Null,
	Passive,	
	Buff,
	Attack
}

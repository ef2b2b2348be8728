/*
 * Lists the character classes a unit can have, with None meaning no class.
 */
using UnityEngine;
public enum ClassType
{
	None,
    Samurai,
    Archer,
    Wizard,
    Viking,
    Knights,
}

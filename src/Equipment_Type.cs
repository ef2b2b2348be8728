/*
 * Names kinds of equipment, with Null as the zero default.
 */
using UnityEngine;


public enum Equipment_Type
{
	Null,
	Gem,
	Ring,
	Necklet,
}

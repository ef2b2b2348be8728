using UnityEngine;

/// <summary>
/// Kind of one mission requirement in CheckRequire. None is 0, the default of an unset field.
/// </summary>
public enum Require
{
	None,
	Item,
}

/*
 * Shared level-up flags. LevelCharacterP2 sets the player two flag when that player levels up.
 */
using UnityEngine;
using UnityEngine.UI;

public class StaticParameterUI : MonoBehaviour
{
	public static bool is_level_up_p2, is_level_up_p1 = false;
}

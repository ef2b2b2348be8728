/*
 * Enumerates thirteen consecutive values, 0 through 12, each named as an achievement entry.
 */
using UnityEngine;

public enum EClientGameState
{
    /// <summary>
    /// The explicit zero makes each member's value equal its position.
    /// </summary>
    NEW_ACHIEVEMENT_1_0 = 0,
    NEW_ACHIEVEMENT_1_1,
    NEW_ACHIEVEMENT_1_2,
    NEW_ACHIEVEMENT_1_3,
    NEW_ACHIEVEMENT_1_4,
    NEW_ACHIEVEMENT_1_5,
    NEW_ACHIEVEMENT_1_6,
    NEW_ACHIEVEMENT_1_7,
    NEW_ACHIEVEMENT_1_8,
    NEW_ACHIEVEMENT_1_9,
    NEW_ACHIEVEMENT_1_10,
    NEW_ACHIEVEMENT_1_11,
    NEW_ACHIEVEMENT_1_12,    
}

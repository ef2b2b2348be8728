using UnityEngine;

/// <summary>
/// The dialogue pages of one side task of a quest; TriggerQuestID picks the entry by questHelpID.
/// </summary>
[System.Serializable]
public class QuestHelp
{
	public ConverImage[] qhs;
}

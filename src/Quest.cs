using UnityEngine;

/// <summary>
/// One quest as set up in the Inspector on DataQuestConver.lQuest. step runs 0 (not started), 1 (in
/// progress), 2 (requierNumber reached, waiting for turn-in) and 3 (turned in or failed).
/// </summary>
[System.Serializable]
public class Quest
{
	#region Keys

	public int id;
	public string name;
	public string description;
	public int requierNumber;
	public int currentProcess;
	public int step;
	public bool isActive;
	public bool finish;
	public string questLogReceive; // log line when the quest is accepted
	public string questComplete; // message when requierNumber is reached
	public GameObject[] positionPing = new GameObject[0]; // markers shown while the quest is listed
	public GameObject[] questCollect = new GameObject[0]; // pickups shown while the quest is listed
	public TriggerQuestID npcQestHelp; // helper NPC shown while the quest is listed
	public RewardQuest questReward = new RewardQuest();
	public QuestConver questConversation = new QuestConver();

	#endregion

	#region Constructor
	public Quest()
	{

	}
	#endregion
}

/*
 * Keeps quest state in PlayerPrefs and shows up to three quests in progress on screen. Awake loads
 * each quest's finish flag, step and progress before OnEnable first draws the list. Gameplay calls
 * ProcessQuest to add progress, which saves it and redraws. Steps 1 and 2 count as in progress,
 * and reaching requierNumber moves a quest from 1 to 2. Convoy, arena and defence quests are reset
 * by timers that clear both their fields and their saved keys.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DataQuestConver : MonoBehaviour {
    public int id;
	public List<Quest> lQuest;

	/// <summary>
	/// Set in Start, so other scripts, ResetArena and ResetDefend can use it only after Start has
	/// run.
	/// </summary>
	public static DataQuestConver instance;
	public GameObject[] ObjectQuest;
	public GameObject listPingQuest;
	public GameObject listQuest;
	public GameObject txtQuestName;
	bool isHide;
	[HideInInspector]public Quest quest;
	public Text icon;

    // Use this for initialization
    void Start () {
		instance = this;    
    }


    void Awake()
    {
		ReadQuestInformation ();
    }

	void OnEnable()
	{
		DisplayQuest ();
	}

	public void DisplayQuest()
	{
		// listQuest needs at least three children; each is a slot whose children 0 and 1 hold the
		// name and description texts.
		for(int j = 0; j < 3; j++)
		{
			listQuest.transform.GetChild(j).gameObject.SetActive(false);
		}
		int pos = 0;
		for(int i =0; i<lQuest.Count; i++)
		{
			if(lQuest [i].step == 1 || lQuest [i].step == 2)
			{
				// Only the first three quests at step 1 or 2, in list order, get a slot and their
				// markers; the rest fall through and are hidden.
				if(pos < 3)
				{
					if (!listQuest.transform.GetChild (pos).gameObject.activeSelf) {
						listQuest.transform.GetChild (pos).gameObject.SetActive (true);
						listQuest.transform.GetChild (pos).GetChild (0).GetComponent<Text> ().text = lQuest [i].name;
					
						if(lQuest[i].id == 5)
						{
							// Quest 5 shows a fixed line instead of a progress counter.
							listQuest.transform.GetChild (pos).GetChild (1).GetComponent<Text> ().text = "让你的敌人沐浴枪林弹雨";
						} else{
							listQuest.transform.GetChild (pos).GetChild (1).GetComponent<Text> ().text = string.Format ("{0} {1}/{2}", lQuest [i].description, lQuest [i].currentProcess, lQuest [i].requierNumber);
						}

					} else {
						listQuest.transform.GetChild (pos).GetChild (0).GetComponent<Text> ().text = lQuest [i].name;
						listQuest.transform.GetChild (pos).GetChild (1).GetComponent<Text> ().text = string.Format ("{0} {1}/{2}", lQuest [i].description, lQuest [i].currentProcess, lQuest [i].requierNumber);
					}

					for (int j = 0; j < lQuest [i].positionPing.Length; j++) {
						lQuest [i].positionPing [j].SetActive (true);
					}
					for (int j = 0; j < lQuest[i].questCollect.Length; j++) {
						lQuest[i].questCollect [j].SetActive (true);
					}

					if(lQuest[i].npcQestHelp != null)
					{
						lQuest[i].npcQestHelp.gameObject.SetActive(true);
					}
					pos += 1;
					// Skips the hiding below, so shown quests keep their markers on.
					continue;
				}
			}

			// Quests not shown, including in-progress ones past the third, have their ping
			// markers, collectables and helper NPC hidden.
			for (int j = 0; j < lQuest [i].positionPing.Length; j++) {
				if (lQuest [i].positionPing [j] != null) {
					lQuest [i].positionPing [j].SetActive (false);
				}
			}
			for (int j = 0; j < lQuest[i].questCollect.Length; j++) {
				if (lQuest [i].questCollect [j] != null) {
					lQuest [i].questCollect [j].SetActive (false);
				}
			}

			if(lQuest[i].npcQestHelp != null)
			{
				lQuest[i].npcQestHelp.gameObject.SetActive(false);
			}
		}
	}

	public void HideQuest()
	{
		// The flag goes straight to SetActive, so true shows the list and title with icon ">>";
		// each call flips it.
		isHide = !isHide;
		if (isHide) {
			icon.text = ">>";
		} else {
			icon.text = "<<";
		}
		listQuest.SetActive (isHide);
		txtQuestName.SetActive (isHide);
	}

	void Update()
	{
		if (Input.GetKeyDown (KeyCode.J)) {
			HideQuest ();
		}
	}
		
    /// <summary>
    /// Runs in Awake, before instance is set in Start, and rebuilds quest state from saved keys.
    /// Keys use the quest id, as they are saved; the arena (14), defence (5) and convoy (2)
    /// entries are still addressed by list index, so those must sit at their id.
    /// </summary>
    void ReadQuestInformation()
    {
        for (int i = 0; i < lQuest.Count; i++)
        {
            
            
            // Every quest starts inactive; only a saved step of 1 or 2 makes it active below.
            lQuest[i].isActive = false;
            
            if (PlayerPrefs.GetInt("P_I_Quest" + lQuest[i].id) == 1)
            {
                lQuest[i].finish = true;
                // A saved finished arena quest reopens 5 seconds after load, and a finished
                // defence quest after 60 seconds.
                if (i == 14)
                {
                    NextResetArena();
                }

                if (i == 5)
                {
                    NextResetDefendInit();
                }
            }
            else
            {
                lQuest[i].finish = false;
                lQuest[i].isActive = false;
            }

            // A missing key reads as 0.
            lQuest[i].step = PlayerPrefs.GetInt("P_I_Quest_Step" + lQuest[i].id, 0);

            if (lQuest[i].step == 1 || lQuest[i].step == 2)
            {
                // A convoy or defence run saved mid-way counts as finished on load. It is set to
                // step 3, P_I_NumberQuest drops by one, and its reset is scheduled: 300 s for
                // convoy, 60 s for defence.
                if (lQuest[i].id == 2)
                {
                    lQuest[2].step = 3;
                    lQuest[2].finish = true;
                    PlayerPrefs.SetInt("P_I_NumberQuest", PlayerPrefs.GetInt("P_I_NumberQuest") - 1);
                    NextConvoy();
                }
                if (lQuest[i].id == 5)
                {
                    NextResetDefendInit();
                    lQuest[5].step = 3;
                    lQuest[5].finish = true;
                    PlayerPrefs.SetInt("P_I_NumberQuest", PlayerPrefs.GetInt("P_I_NumberQuest") - 1);
                }
    
                // Convoy and defence also reach this line, but at step 3 ProcessQuest no longer
                // counts them.
                lQuest[i].isActive = true;              
            }
                       
            lQuest[i].currentProcess = PlayerPrefs.GetInt("P_I_Quest_CurrentProcess" + lQuest[i].id, 0);

        }
    }

    /// <summary>
    /// Invoke calls methods by name, so these four delays depend on Renew, ResetArena and
    /// ResetDefend keeping their names; both defence delays target ResetDefend.
    /// </summary>
    public void NextConvoy()
    {
        Invoke("Renew", 300f);
    }

    public void NextResetArena()
    {
        Invoke("ResetArena", 5f);
    }

    public void NextResetDefend()
    {
        Invoke("ResetDefend", 1800f);
    }

    public void NextResetDefendInit()
    {
        Invoke("ResetDefend", 60f);
    }

    /// <summary>
    /// Clears convoy quest 2 in memory and in its three saved keys, and sets
    /// StaticClass.supplyState to 0, so the quest can be taken again.
    /// </summary>
    void Renew()
    {
        lQuest[2].step = 0;
        lQuest[2].currentProcess = 0;
        lQuest[2].finish = false;
        PlayerPrefs.SetInt("P_I_Quest_CurrentProcess2", 0);
        PlayerPrefs.SetInt("P_I_Quest_Step2", 0);
        PlayerPrefs.SetInt("P_I_Quest2", 0);
        StaticClass.supplyState = 0;
    }

    /// <summary>
    /// Does what Renew does, for arena quest 14, through instance; the keys are the id-suffixed
    /// ones ReadQuestInformation reads.
    /// </summary>
    public void ResetArena()
    {
        instance.lQuest[14].step = 0;
        instance.lQuest[14].currentProcess = 0;
        instance.lQuest[14].finish = false;
        PlayerPrefs.SetInt("P_I_Quest_CurrentProcess14", 0);
        PlayerPrefs.SetInt("P_I_Quest_Step14", 0);
        PlayerPrefs.SetInt("P_I_Quest14", 0);
    }

    public void ResetDefend()
    {
        instance.lQuest[5].step = 0;
        instance.lQuest[5].currentProcess = 0;
        instance.lQuest[5].finish = false;
        PlayerPrefs.SetInt("P_I_Quest_CurrentProcess5", 0);
        PlayerPrefs.SetInt("P_I_Quest_Step5", 0);
        PlayerPrefs.SetInt("P_I_Quest5", 0);
    }

    /// <summary>
    /// questID must be in lQuest, since GetQuest returns null otherwise. Progress counts only at
    /// step 1. For example, with requierNumber 10, progress 9 and amount 1, progress becomes 10,
    /// the step becomes 2 and both values are saved. The list is redrawn on every call.
    /// </summary>
    public void ProcessQuest(int questID, int amount)
    {
        Quest quest = GetQuest(questID);
        if (quest.isActive && quest.step == 1)
        {
            quest.currentProcess += amount;
            if (quest.currentProcess >= quest.requierNumber)
            {
                ShowLog.instance.AddLog(string.Format("<color=yellow>任务完成了。</color>"));
                ShowText.instance.AddText(string.Format("<color=yellow>{0}</color>", quest.questComplete));
                quest.step = 2;
			    PlayerPrefs.SetInt ("P_I_Quest_Step" + questID,quest.step);
            }
		    PlayerPrefs.SetInt ("P_I_Quest_CurrentProcess" + questID,quest.currentProcess);
        }

		
        DisplayQuest();
    }

	/// <summary>
	/// Also stores the looked-up quest in the quest field. Returns true while progress is below
	/// requierNumber, e.g. 3 of 5.
	/// </summary>
	public bool CheckQuest(int questID)
	{
		quest = GetQuest (questID);
		if(quest.requierNumber > quest.currentProcess)
		{
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Grants each reward part above zero. Items with codeReward 0 are skipped, and the inventory
	/// reloads after each item. Lowers P_I_NumberQuest by one but leaves the quest's step and
	/// finish unchanged.
	/// </summary>
	public void GetReward(Quest quest)
	{
		if(quest.questReward.skill > 0)
		{
			PlayerPrefs.SetInt ("P_I_SkillReward", 1);
			ShowLog.instance.AddLog ("你学到了一个新技能。");
		}
		if (quest.questReward.money > 0) {
			Utils.AddMoney (quest.questReward.money);
			ShowLog.instance.AddLog (string.Format ("你收到了${0}.", quest.questReward.money));
		}

        if (quest.questReward.exp > 0)
        {
			LevelCharacter.instance.AddExp(quest.questReward.exp);
            ShowLog.instance.AddLog(string.Format("你收到了{0}经验值。", quest.questReward.exp));
        }

		for(int i =0; i<quest.questReward.rw.Length; i++)
		{
			if(quest.questReward.rw[i].codeReward >0)
			{
                //add reward
                Inventory.instance.Pickup_Item(quest.questReward.rw[i].codeReward, quest.questReward.rw[i].amount);
                Item_Data.Item it = Item_Data.instance.Get_Item(quest.questReward.rw[i].codeReward);
				ShowLog.instance.AddLog(string.Format("你收到了{0} {1} .",quest.questReward.rw[i].amount,it.item_Name));
				Inventory.instance.Load();
				Inventory.instance.LoadInventory();
			}
		}

        PlayerPrefs.SetInt ("P_I_NumberQuest", PlayerPrefs.GetInt ("P_I_NumberQuest") - 1);
	}

	public Quest GetQuest(int id)
	{
		// Returns the first quest with a matching id, or null.
		return lQuest.Find(x => x.id == id);
	}
}

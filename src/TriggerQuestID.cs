using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Points the shared dialogue manager at this NPC's quest when the player enters. listQuestId is
/// the NPC's quest chain, and chainIndex is the saved position in that chain, keyed by questPlayerId.
/// </summary>
public class TriggerQuestID : MonoBehaviour
{
    public int questPlayerId;
    public int[] listQuestId;
    //任务ID
    public int id;    
    public int questStep = 0;//进度 0准备开始 1开始
    //NPC互动 文本对话
    GameObject conversation;

    Quest quest;
    public int currentProcess;
    //nhiệm vụ phụ 
    public int questHelpID = 0;
    
    public bool isQuestHelp;
    //nhiệm vụ trò chuyện
    public bool isTalkOnly;
    //nhiệm vụ gần đây
    QuestConverManager questConverScript;
    int playerFinish;
    
    bool enter;
    public GameObject Info;
    bool isFinishQuest;    
    bool advanceChain;
    int count;
    int chainIndex;
    public GameObject imgHelp;
    void Start()
    {
        chainIndex = PlayerPrefs.GetInt("P_I_Cu_" + questPlayerId.ToString(), 0);
        count = chainIndex;
        playerFinish = PlayerPrefs.GetInt("P_I_IsPlayerFinish_" + questPlayerId.ToString(),0);
        if (playerFinish > 0 && Info != null)
        {
            Info.SetActive(false);
        }
        // Index 0 keeps the id from the Inspector; an index past the end also keeps it.
        if (chainIndex != 0 && chainIndex < listQuestId.Length)
        {
            id = listQuestId[chainIndex];
            
        }
        questConverScript = GameObject.Find("QuestConverManager").GetComponent<QuestConverManager>();
        if (isFinishQuest && Info != null)
        {
            Info.SetActive(false);
        }
        
    }
    public void GetDataQuestID()
    {
        quest = DataQuestConver.instance.GetQuest(id);
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            if (imgHelp != null)
            {
                imgHelp.SetActive(true);
            }
            if (isFinishQuest && Info != null)
            {
                Info.SetActive(false);
            }
            enter = true;
            //断层处理
            questConverScript.id = id;
            
            if (isTalkOnly)
            {
                //Truyen nhiem vu đối thoại
                questConverScript.istalkOnly = true;
                GetDataQuestID();
                questConverScript.converimage = quest.questConversation.talkingOnly;
                questConverScript.isTalking = true;
            }
            else
            {
                questConverScript.istalkOnly = false;
                GetDataQuestID();
                //Truyen thong tin hoi thoai ra ConverImageManager
                if (isQuestHelp && StaticClass.supplyState != 4)
                {
                    //KHac 4 la bat dau ke hoan thanh thi 
                    if(id == 13 && quest.step == 2)//dich vu phat thuoc
                    {
                        quest.isActive = true;
                        questConverScript.converimage = quest.questConversation.reward;
                        questConverScript.isQuestHelp = false;
                        questConverScript.isTalking = true;
                    }
                    else
                    {
                        questConverScript.converimage = quest.questConversation.questHelp[this.questHelpID].qhs;
                        questConverScript.isQuestHelp = true;
                    }
                }
                else
                {
                    // The cap of three is checked only for quests not yet started, so quests
                    // already running can still be talked to.
                    if (PlayerPrefs.GetInt("P_I_NumberQuest") >= 3 && quest.step == 0)
                    {
                        questConverScript.isFullQuest = true;
                        quest.isActive = false;
                        questConverScript.converimage = quest.questConversation.fullQuest;
                        
                    }
                    else
                    {
                        quest.isActive = true;
                        questConverScript.isFullQuest = false;
                        if (quest.finish)
                        {
                            // count grows on every entry while the quest is finished, so repeat
                            // visits move it forward more than once.
                            count++;
                            if (listQuestId.Length > count)
                            {
                                advanceChain = true;
                            }
                            else
                            {
                                isFinishQuest = true;
                            }
                            questConverScript.converimage = quest.questConversation.finish;
                        }
                        else if (quest.step == 0)
                        {
                            questConverScript.converimage = quest.questConversation.start;
                        }
                        else if (quest.step == 2)
                        {
                            // Step 2 means the progress goal is reached and the reward can be
                            // claimed.
                            questConverScript.converimage = quest.questConversation.reward;
                        }
                        else
                        {
                            questConverScript.converimage = quest.questConversation.receive;
                        }
                    }
                    questConverScript.isQuestHelp = false;

                }
                
                // CloseTalk reads this step to decide between the accept prompt and the reward.
                questConverScript.step = quest.step;
                questConverScript.isTalking = true;
            }
        }
    }
    //nhập task id để kiểm tra
    public bool CheckQuest(int questId)
    {
        // Returns true while the given quest's progress is at or below the required number.
        quest = DataQuestConver.instance.GetQuest(questId);
        if (quest.requierNumber >= quest.currentProcess)
        {
            return true;
        }
        return false;
    }
	void OnTriggerExit(Collider col) {
        if (col.CompareTag("Player"))
        {
            if (imgHelp != null)
            {
                imgHelp.SetActive(false);
            }
            if (isFinishQuest)
            {

                if (Info != null)
                {
                    Info.SetActive(false);
                }
                PlayerPrefs.SetInt("P_I_IsPlayerFinish_" + questPlayerId.ToString(), 1);
            }
            enter = false;
            questConverScript.isTalking = false;
           
            // The chain moves on only after the player leaves, so the finish pages play first.
            // count starts at the saved chainIndex and never falls behind it, so chainIndex stays inside listQuestId.
            if (advanceChain)
            {
                advanceChain = false;
                chainIndex ++;
                id = listQuestId[chainIndex];
                PlayerPrefs.SetInt("P_I_Cu_"+questPlayerId.ToString(),chainIndex);
                
            }
            
        }        
    }
}

/*
 * Runs the NPC dialogue panel (child 0), whose pages and quest flags TriggerQuestID fills in
 * before each talk. E or joystick button 2 calls NextPage, which pauses the game and shows one
 * ConverImage per press. After the last page, CloseTalk branches on step and the flags into an
 * accept prompt, a reward, the quest-15 choice, or a plain close. Every choice handler updates the
 * quest in DataQuestConver and mirrors it into PlayerPrefs, then ends in CloseConver, which
 * restores the panel and unpauses time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class QuestConverManager : MonoBehaviour
{

    public Image imgPlayer;
    public Text txtTextShow;
    /// <summary>
    /// Quest id of the current talk, written by TriggerQuestID; the accept and reward paths look
    /// the quest up by it.
    /// </summary>
    [HideInInspector]
    public int id;
    /// <summary>
    /// Copy of the quest's step that picks CloseTalk's branch: 0 offers acceptance, 1 is written on
    /// accept, 2 leads to the reward, and 3 marks the quest done.
    /// </summary>
    public int step;
    /// <summary>
    /// Gates NextPage, so while the accept or quest-15 prompt is up, E presses do nothing and the
    /// prompt waits for a button.
    /// </summary>
    public bool isTalking;
    public ConverImage[] converimage;
    int textLength;
    int page;
    string showText;
    [HideInInspector]
    public bool isQuestHelp;
    /// <summary>
    /// Any of isFullQuest, istalkOnly or isQuestHelp makes a step-0 talk close without the accept
    /// prompt.
    /// </summary>
    public bool isFullQuest;
    public bool istalkOnly;
    public GameObject listPingQuest;
    public GameObject img_fogive;
    public GameObject img_Upset;
    AudioSource audios;
    public AudioClip[] audioClips;
    public GameObject npcQ15;
    string AcceptQuest = "你接受吗？";
    string quest15Text = "原谅他还是感到不安？";

    void Start()
    {
        audios = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E)||Input.GetKeyDown(KeyCode.JoystickButton2))
        {
            if (isTalking)
            {
                NextPage();
            }
        }
        // Child 4 is the button tied to Yes, so joystick button 0 accepts only while the accept
        // prompt is shown.
        if (Input.GetKeyDown(KeyCode.JoystickButton0) && transform.GetChild(0).GetChild(4).gameObject.activeSelf)
        {
            Yes();
        }
    }
    void LateUpdate()
    {
        if (Input.GetKeyDown(KeyCode.JoystickButton1) || Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape or joystick button 1 dismisses the open panel without changing any quest.
            if (gameObject.transform.GetChild(0).gameObject.activeSelf)
            {
                //Không chấp nhận
                transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
                transform.GetChild(0).GetChild(4).gameObject.SetActive(false);
                transform.GetChild(0).GetChild(5).gameObject.SetActive(false);
                transform.GetChild(0).GetChild(6).gameObject.SetActive(false);
                transform.GetChild(0).GetChild(7).gameObject.SetActive(false);


                // Same teardown as CloseConver: the next-page control (child 2) is shown again.
                DataQuestConver.instance.DisplayQuest();
                Time.timeScale = 1f;
                gameObject.transform.GetChild(0).gameObject.SetActive(false);
                txtTextShow.text = string.Empty;
                isTalking = false;
                page = 0;

            }

        }
    }
    public void NextPage()
    {
        //播放声音
        audios.PlayOneShot(audioClips[0], StaticClass.volume_sound_effect_current);
        // A timeScale of 0 freezes scaled-time gameplay and pending Invoke timers until
        // CloseConver sets it back to 1.
        Time.timeScale = 0f;
        gameObject.transform.GetChild(0).gameObject.SetActive(true);
        // Example with 2 pages: presses show page 0 and then page 1, and the third press finds
        // page 2 out of range and calls CloseTalk.
        textLength = converimage.Length;

        if (page < textLength)
        {
            showText = converimage[page].talktext;

            txtTextShow.text = showText;
            // A page without an image keeps the previous sprite.
            if (converimage[page].image != null)
            {
                imgPlayer.sprite = converimage[page].image;
            }
        }
        else
        {
            //剧情对话结束
            CloseTalk();
            // Set to -1 so the increment below leaves page at 0 for the next conversation.
            page = -1;
        }
        page++;

    }
    public void CloseTalk()
    {
        //播放声音
        audios.PlayOneShot(audioClips[0], StaticClass.volume_sound_effect_current);
        //关闭任务面板
        if (step == 0)
        {
            //没有任务
            if (!isFullQuest && !istalkOnly && !isQuestHelp)
            {
                //MSG接受任务
                isTalking = false;
                // Shows the accept prompt: hides the next-page control, shows children 4 and 5,
                // and selects child 4 so a gamepad can confirm.
                txtTextShow.text = AcceptQuest;
                transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
                transform.GetChild(0).GetChild(4).gameObject.SetActive(true);
                transform.GetChild(0).GetChild(5).gameObject.SetActive(true);
                //设置选中确定按钮
                EventSystem.current.SetSelectedGameObject(transform.GetChild(0).GetChild(4).gameObject);
            }
            else
            {
                CloseConver();
            }
        }
        else if (step == 2 && !istalkOnly)
        {
            //领取任务奖励
            if(id == 15)
            {
                // For quest 15 the reward waits for Advice or Chide, reached through children 6
                // and 7.
                isTalking = false;
                txtTextShow.text = quest15Text;
                transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
                transform.GetChild(0).GetChild(6).gameObject.SetActive(true);
                transform.GetChild(0).GetChild(7).gameObject.SetActive(true);
                //设置选中确定按钮
                EventSystem.current.SetSelectedGameObject(transform.GetChild(0).GetChild(6).gameObject);
            }
            else
            {
                // Grants the reward and marks the quest done in memory and in PlayerPrefs; for
                // example, id 7 writes P_I_Quest_Step7 = 3 and P_I_Quest7 = 1.
                DataQuestConver.instance.GetReward(DataQuestConver.instance.lQuest.Find(x => x.id == id));
                DataQuestConver.instance.lQuest.Find(x => x.id == id).step = 3;
                DataQuestConver.instance.lQuest.Find(x => x.id == id).finish = true;
                PlayerPrefs.SetInt("P_I_Quest_Step" + id, 3);
                //设置完成任务
                PlayerPrefs.SetInt("P_I_Quest" + id, 1);
                //如果是补给任务
                if (id == 2)
                {
                    //重置补给任务
                    StaticClass.supplyState = 0;
                    // Repeatable quests reopen through delayed Invokes on this component: 1800
                    // seconds for ids 2 and 5 and five seconds for id 14, all counted in scaled
                    // time.
                    Invoke("ResetSupply", 1800);
                }
                //如果是ping pang 设置新nv
                if (id == 14)
                {
                    Invoke("ResetArena", 5f);
                }
                //Reset Defend
                if (id == 5)
                {
                    Invoke("ResetDefend", 1800);
                }
                CloseConver();
            }
        }
        else
        {
            CloseConver();
        }
        
        
    }
    //nv15
    public void Advice()
    {
        //播放声音
        audios.PlayOneShot(audioClips[0], StaticClass.volume_sound_effect_current);
        // Forgive choice: shows img_fogive and completes quest 15 with its reward, persisted like
        // the normal reward path.
        img_fogive.SetActive(true);
        DataQuestConver.instance.GetReward(DataQuestConver.instance.lQuest.Find(x => x.id == id));
        DataQuestConver.instance.lQuest.Find(x => x.id == id).step = 3;
        DataQuestConver.instance.lQuest.Find(x => x.id == id).finish = true;
        PlayerPrefs.SetInt("P_I_Quest_Step" + id, 3);
        //设置完成任务
        PlayerPrefs.SetInt("P_I_Quest" + id, 1);
        CloseConver();
    }
    /// <summary>
    /// Hides whichever quest-15 result image is showing.
    /// </summary>
    public void Closeq15()
    {
        if (img_fogive.activeSelf)
        {
            img_fogive.SetActive(false);
        }
        if (img_Upset.activeSelf)
        {
            img_Upset.SetActive(false);
        }
    }
    public void Chide()
    {
        //播放声音
        audios.PlayOneShot(audioClips[0], StaticClass.volume_sound_effect_current);
        // Chide choice: deactivates npcQ15 and completes quest 15 without GetReward. It also
        // lowers the P_I_NumberQuest count that TriggerQuestID compares against 3.
        img_Upset.SetActive(true);
        npcQ15.gameObject.SetActive(false);
        PlayerPrefs.SetInt("P_I_NumberQuest", PlayerPrefs.GetInt("P_I_NumberQuest") - 1);
        DataQuestConver.instance.lQuest.Find(x => x.id == id).step = 3;
        DataQuestConver.instance.lQuest.Find(x => x.id == id).finish = true;
        PlayerPrefs.SetInt("P_I_Quest_Step" + id, 3);
        PlayerPrefs.SetInt("P_I_Quest" + id, 1);
        CloseConver();
    }
    public void Yes()
    {
        //播放声音
        audios.PlayOneShot(audioClips[0], StaticClass.volume_sound_effect_current);
        //接受nv
        if (step == 0 && !isFullQuest && !isQuestHelp && !istalkOnly && DataQuestConver.instance.lQuest.Find(x => x.id == id).isActive)
        {
            if (id == 5)
            {
                // Quest 5 starts the defense waves at once, and SpawnEnemyDefense reports success
                // or failure itself.
                SpawnEnemyDefense.instance.Spawn();
            }
            //设置nv开始
            DataQuestConver.instance.lQuest.Find(x => x.id == id).step = 1;
            // Raises the accepted-quest count; at 3 or more, TriggerQuestID shows the full-quest
            // pages for new quests.
            PlayerPrefs.SetInt("P_I_NumberQuest", PlayerPrefs.GetInt("P_I_NumberQuest") + 1);

            //设置nv开始状态 = 1
            PlayerPrefs.SetInt("P_I_Quest_Step" + id, 1);
            //如果是补给任务 有物体
            if (id == 2)
            {
                //生成一个补给箱
                Instantiate(DataQuestConver.instance.ObjectQuest[0], new Vector3(0, 0, 0), Quaternion.identity);
            }
            ShowLog.instance.AddLog(DataQuestConver.instance.lQuest.Find(x => x.id == id).questLogReceive);


            CloseConver();
        }
    }
    public void No()
    {
        //播放声音
        audios.PlayOneShot(audioClips[0], StaticClass.volume_sound_effect_current);
        CloseConver();
    }
    /// <summary>
    /// Shared teardown that shows the next-page control again, hides the prompt and quest-15
    /// buttons, refreshes the quest display and unpauses. Resetting page makes the next talk start
    /// at its first page.
    /// </summary>
    void CloseConver()
    {
        transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
        transform.GetChild(0).GetChild(4).gameObject.SetActive(false);
        transform.GetChild(0).GetChild(5).gameObject.SetActive(false);
        transform.GetChild(0).GetChild(6).gameObject.SetActive(false);
        transform.GetChild(0).GetChild(7).gameObject.SetActive(false);


        DataQuestConver.instance.DisplayQuest();
        Time.timeScale = 1f;
        gameObject.transform.GetChild(0).gameObject.SetActive(false);
        txtTextShow.text = string.Empty;
        isTalking = false;
        page = 0;
    }
    public void ResetSupply()
    {
        // Reopens quest 2 by id, clearing step, progress and finish both in memory and in its
        // three PlayerPrefs keys.
        DataQuestConver.instance.lQuest.Find(x => x.id == 2).step = 0;
        DataQuestConver.instance.lQuest.Find(x => x.id == 2).currentProcess = 0;
        DataQuestConver.instance.lQuest.Find(x => x.id == 2).finish = false;
        PlayerPrefs.SetInt("P_I_Quest_CurrentProcess2", 0);
        PlayerPrefs.SetInt("P_I_Quest_Step2", 0);
        PlayerPrefs.SetInt("P_I_Quest2", 0);
        StaticClass.supplyState = 0;
    }
    public void ResetArena()
    {
        // Clears the lQuest entry at list index 14 and the three PlayerPrefs keys ending in 14.
        DataQuestConver.instance.lQuest[14].step = 0;
        DataQuestConver.instance.lQuest[14].currentProcess = 0;
        DataQuestConver.instance.lQuest[14].finish = false;
        PlayerPrefs.SetInt("P_I_Quest_CurrentProcess14", 0);
        PlayerPrefs.SetInt("P_I_Quest_Step14", 0);
        PlayerPrefs.SetInt("P_I_Quest14", 0);
    }
    public void ResetDefend()
    {
        // Clears the lQuest entry at list index 5 and the three PlayerPrefs keys ending in 5.
        DataQuestConver.instance.lQuest[5].step = 0;
        DataQuestConver.instance.lQuest[5].currentProcess = 0;
        DataQuestConver.instance.lQuest[5].finish = false;
        PlayerPrefs.SetInt("P_I_Quest_CurrentProcess5", 0);
        PlayerPrefs.SetInt("P_I_Quest_Step5", 0);
        PlayerPrefs.SetInt("P_I_Quest5", 0);
    }
}

/*
 * Exercises the quest, dialogue, lore and on-screen message code. Scene builds the quest data, the
 * three-slot quest list, the dialogue manager with its ten-child panel, and the log and text
 * displays, then runs one frame. Tests seed PlayerPrefs before calling Scene when saved progress
 * must be loaded. They then move the player through NPC and zone triggers (Enter, Exit), page with
 * E (Page, Talk), answer with Yes, Advice or Chide, and assert quest steps, PlayerPrefs keys and
 * the texts shown. The quest steps seen here are 0 (open), 1 (running), 2 (progress reached) and 3
 * (turned in or failed); Wait fast-forwards the long timers that reset them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>J17-J23: quests, lore and messages, on a scene with the quest data (ids 0-15 at their index,
/// quest 20 at index 16), the dialogue panel, the log and the on-screen text.</summary>
public class QuestTests : GameTest
{
    /// <summary>
    /// data, talk, player, log and shown are filled in by Scene; J21 makes only player and shown
    /// itself.
    /// </summary>
    DataQuestConver data;
    QuestConverManager talk;
    GameObject player;
    Text log, shown;

    /// <summary>
    /// One page per text, in order; each page's talktext is what txtTextShow shows when that page
    /// is reached.
    /// </summary>
    static ConverImage[] Pages(params string[] texts)
    {
        ConverImage[] pages = new ConverImage[texts.Length];
        for (int i = 0; i < texts.Length; i++) pages[i] = new ConverImage { talktext = texts[i] };
        return pages;
    }

    static Quest NewQuest(int id)
    {
        // requierNumber 3 gives the progress texts 1/3 and 2/3; the receive and complete texts
        // carry the id, so tests can spot "got 1" in the log and "done 20" on screen.
        Quest q = new Quest { id = id, name = "Q" + id, description = "d", requierNumber = 3, questLogReceive = "got " + id, questComplete = "done " + id };
        // An empty reward list, so turning in a default quest gives no items.
        q.questReward.rw = new Reward[0];
        // Each phase has its own pages: two start pages before the question, talkingOnly for
        // talk-only NPCs, and fullQuest when three quests are running.
        q.questConversation = new QuestConver { start = Pages("s1", "s2"), receive = Pages("r"), reward = Pages("w"), finish = Pages("f"),
            fullQuest = Pages("full"), talkingOnly = Pages("talk") };
        return q;
    }

    static GameObject Child(GameObject parent, string name, params System.Type[] types)
    {
        GameObject go = Make(name, types);
        go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>The quest scene as the scene file wires it; Starts have run.</summary>
    void Scene(params GameObject[] objectQuest)
    {
        EventSystem.current = Make("EventSystem").AddComponent<EventSystem>();
        player = Make("Player", typeof(BoxCollider));
        player.tag = "Player";
        GameObject logObj = Make("ShowLog", typeof(Text), typeof(ShowLog));
        log = logObj.GetComponent<Text>();
        // ShowLog and ShowText each write to their own Text, wired by hand.
        logObj.GetComponent<ShowLog>().txtLog = log;
        shown = Make("ShowText", typeof(Text), typeof(ShowText)).GetComponent<Text>();
        shown.GetComponent<ShowText>().txtLog = shown;

        Host.BeginScene();
        data = Make("DataQuest", typeof(DataQuestConver)).GetComponent<DataQuestConver>();
        data.lQuest = new List<Quest>();
        // Ids 0-15 sit at their own index and quest 20 at index 16, so data.lQuest[i] matches the
        // id only below 16, and quest 20 is reached through GetQuest(20).
        for (int i = 0; i < 16; i++) data.lQuest.Add(NewQuest(i));
        data.lQuest.Add(NewQuest(20));
        data.listQuest = Make("ListQuest");
        // Each slot has a Name child (index 0) and a Progress child (index 1), read by Slot(j, 0)
        // and Slot(j, 1).
        for (int j = 0; j < 3; j++)
        {
            GameObject slot = Child(data.listQuest, "Slot" + j);
            Child(slot, "Name", typeof(Text));
            Child(slot, "Progress", typeof(Text));
        }
        data.txtQuestName = Make("QuestName");
        data.icon = Make("Icon", typeof(Text)).GetComponent<Text>();
        // Objects passed to Scene become ObjectQuest; J19 passes the convoy prefab root.
        data.ObjectQuest = objectQuest;

        GameObject manager = Make("QuestConverManager", typeof(AudioSource), typeof(QuestConverManager));
        talk = manager.GetComponent<QuestConverManager>();
        GameObject panel = Child(manager, "Panel");
        // Only c0-c3 start active; tests expect c4 and c5 with the question, c6 and c7 with quest
        // 15's choice, and c8 and c9 as the forgive and upset images.
        for (int c = 0; c < 10; c++) Child(panel, "c" + c).SetActive(c < 4);
        // The panel starts hidden and opens with the first page.
        panel.SetActive(false);
        talk.txtTextShow = Make("TalkText", typeof(Text)).GetComponent<Text>();
        talk.imgPlayer = Make("TalkImage", typeof(Image)).GetComponent<Image>();
        talk.audioClips = new[] { new AudioClip() };
        talk.img_fogive = Panel(8);
        talk.img_Upset = Panel(9);
        talk.npcQ15 = Make("Npc15");
        Host.EndScene();
        // By the time Scene returns, saved PlayerPrefs are already loaded into the quests (J18
        // relies on this).
        Host.Frame();
    }

    /// <summary>
    /// questPlayerId suffixes the NPC's own saved keys (P_I_Cu_1, P_I_IsPlayerFinish_8); chain is
    /// the ordered list of quest ids it gives, and id starts at the first.
    /// </summary>
    TriggerQuestID Npc(int questPlayerId, params int[] chain)
    {
        TriggerQuestID npc = Make("Npc" + questPlayerId, typeof(BoxCollider), typeof(TriggerQuestID)).GetComponent<TriggerQuestID>();
        npc.questPlayerId = questPlayerId;
        npc.listQuestId = chain;
        npc.id = chain[0];
        // One frame, so the new NPC's Start has run before the test talks to it.
        Host.Frame();
        return npc;
    }

    void Enter(Component c) { c.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>()); }
    void Exit(Component c) { c.gameObject.SendMessage("OnTriggerExit", player.GetComponent<Collider>()); }
    /// <summary>E pages through the talk until it closes or asks a question.</summary>
    void Talk() { do Page(); while (talk.isTalking); }
    static void Page() { Input.Press(KeyCode.E); Host.Frame(); }
    /// <summary>
    /// Child c of the manager's first child, the Panel made in Scene.
    /// </summary>
    GameObject Panel(int c) { return talk.transform.GetChild(0).GetChild(c).gameObject; }
    /// <summary>
    /// Column 0 is the quest name, column 1 its progress text.
    /// </summary>
    string Slot(int j, int c) { return data.listQuest.transform.GetChild(j).GetChild(c).GetComponent<Text>().text; }
    /// <summary>A long wait, fast-forwarded at timeScale 100 (invokes count scaled time).</summary>
    static void Wait(float seconds) { Time.timeScale = 100f; Host.Run(seconds / 100f, 0.05f); Time.timeScale = 1f; }
    /// <summary>
    /// Walks up, pages to the question, answers Yes and leaves; leaving matters, because moving on
    /// to the next quest in the chain happens on Exit.
    /// </summary>
    void Accept(TriggerQuestID npc) { Enter(npc); Talk(); talk.Yes(); Exit(npc); }

    [Fact]
    public void J17_NpcQuestDialogue()
    {
        // Saved before loading: 100 money, quest 15 at step 2 (ready to turn in), quest 7 turned
        // in, and NPC 8's chain at index 1.
        PlayerPrefs.SetString("P_S_Player1", "0");
        PlayerPrefs.SetInt("P_I_Money", 100);
        PlayerPrefs.SetInt("P_I_Quest_Step15", 2);
        PlayerPrefs.SetInt("P_I_Quest7", 1);
        PlayerPrefs.SetInt("P_I_Cu_8", 1);
        Scene();
        // Level, item data and inventory are built after Scene, for quest 1's rewards; the
        // inventory gets one slot with Id, Img and Count children.
        LevelCharacter level = Make("Level", typeof(Image), typeof(LevelCharacter)).GetComponent<LevelCharacter>();
        level.txt_level_player = Make("LevelText", typeof(Text)).GetComponent<Text>();
        level.arrayExp = new[] { 100, 200 };
        Item_Data items = Make("ItemData", typeof(Item_Data)).GetComponent<Item_Data>();
        items.item_gold = new[] { new Item_Data.Item { item_ID = 1, item_Type = Itemtype.Gold } };
        items.item_gems_set.Add(new Item_Data.Item { item_ID = 7, item_Name = "Herb" });
        Inventory inventory = Make("Inventory", typeof(Inventory)).GetComponent<Inventory>();
        inventory.listSlot = Make("Slots").transform;
        inventory.bag = Make("Bag").transform;
        GameObject slot = Child(inventory.listSlot.gameObject, "Slot0");
        Child(slot, "Id", typeof(Text)); Child(slot, "Img", typeof(Image)); Child(slot, "Count", typeof(Text));
        Quest q1 = data.GetQuest(1);
        q1.requierNumber = 1;
        // One unit of progress finishes quest 1; it pays 50 money, 20 exp, skill 1 and two of item
        // 7, plus an empty Reward entry.
        q1.questReward = new RewardQuest { money = 50, exp = 20, skill = 1, rw = new[] { new Reward { codeReward = 7, amount = 2 }, new Reward() } };
        // teller: NPC 9 with chain {4}, talk only; giver: NPC 1 with chain {1, 6}.
        TriggerQuestID teller = Npc(9, 4);
        teller.isTalkOnly = true;
        TriggerQuestID giver = Npc(1, 1, 6);

        // a talk-only NPC first: its pages, no question
        Enter(teller);
        Page();
        // The first E shows the talkingOnly page, not the start pages.
        Assert.Equal("talk", talk.txtTextShow.text);
        Talk();
        // A talk-only talk leaves time running and never shows c4.
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Panel(4).activeSelf);
        Exit(teller);

        // the quest giver: two pages with the game paused, then the question; a wrong key (Q) does nothing
        Enter(giver);
        Page();
        Assert.Equal("s1", talk.txtTextShow.text);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(talk.transform.GetChild(0).gameObject.activeSelf);
        Input.Press(KeyCode.Q);
        Host.Frame();
        Assert.Equal("s1", talk.txtTextShow.text);
        Talk();
        // After s2, Talk stops on the question page, with c4 and c5 shown and c2 hidden.
        Assert.Equal("你接受吗？", talk.txtTextShow.text);
        Assert.True(Panel(4).activeSelf && Panel(5).activeSelf && !Panel(2).activeSelf);
        talk.Yes();
        // Yes sets step 1, raises the running count P_I_NumberQuest to 1, saves the step under the
        // quest id, logs questLogReceive, resumes time and hides the panel.
        Assert.Equal(1, q1.step);
        Assert.Equal(1, PlayerPrefs.GetInt("P_I_NumberQuest"));
        Assert.Equal(1, PlayerPrefs.GetInt("P_I_Quest_Step1"));
        Assert.Contains("got 1", log.text);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(talk.transform.GetChild(0).gameObject.activeSelf);
        Exit(giver);

        // progress reached: the turn-in pays money, exp, the item through Inventory and the skill
        data.ProcessQuest(1, 1);
        // With requierNumber 1, a single unit takes quest 1 from step 1 to step 2.
        Assert.Equal(2, q1.step);
        Enter(giver);
        Talk();
        // Money is 100 + 50 = 150; item 7 lands in inventory slot 0 twice; step 3 marks the quest
        // turned in, and the running count falls back to 0.
        Assert.Equal(150, PlayerPrefs.GetInt("P_I_Money"));
        Assert.Equal(20, PlayerPrefs.GetInt("P_I_Exp_Player_0"));
        Assert.Equal(7, PlayerPrefs.GetInt("P_I_Inven0"));
        Assert.Equal(2, PlayerPrefs.GetInt("P_I_Inven_Amount0"));
        Assert.Equal(1, PlayerPrefs.GetInt("P_I_SkillReward"));
        Assert.Contains("你收到了2 Herb .", log.text);
        Assert.Equal(1, PlayerPrefs.GetInt("P_I_Quest1"));
        Assert.Equal(3, PlayerPrefs.GetInt("P_I_Quest_Step1"));
        Assert.Equal(0, PlayerPrefs.GetInt("P_I_NumberQuest"));
        Exit(giver);

        // once more: the finish pages, and on leaving the NPC moves on to quest 6
        Enter(giver);
        Talk();
        // Talking again shows only the finish pages, and money is unchanged.
        Assert.Equal(150, PlayerPrefs.GetInt("P_I_Money"));
        Exit(giver);
        // Leaving moves the NPC to chain index 1, quest 6, saved as P_I_Cu_1 = 1.
        Assert.Equal(6, giver.id);
        Assert.Equal(1, PlayerPrefs.GetInt("P_I_Cu_1"));

        // three quests running: the full-list pages, no question, and Yes is refused
        PlayerPrefs.SetInt("P_I_NumberQuest", 3);
        Enter(giver);
        Page();
        // With P_I_NumberQuest at 3, the NPC shows fullQuest instead of offering quest 6.
        Assert.Equal("full", talk.txtTextShow.text);
        Talk();
        Assert.False(Panel(4).activeSelf);
        talk.Yes();
        // Yes is refused here: quest 6 stays at step 0.
        Assert.Equal(0, data.GetQuest(6).step);
        Exit(giver);

        // Escape during the talk closes it, nothing accepted, the game runs again
        PlayerPrefs.SetInt("P_I_NumberQuest", 0);
        Enter(giver);
        Page();
        Input.Press(KeyCode.Escape);
        Host.Frame();
        Assert.False(talk.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, data.GetQuest(6).step);
        Exit(giver);

        // quest 15 ready: forgive (Advice) pays, chide pays nothing and hides its NPC
        PlayerPrefs.SetInt("P_I_NumberQuest", 1);
        data.GetQuest(15).questReward.money = 10;
        TriggerQuestID npc15 = Npc(15, 15);
        Enter(npc15);
        Talk();
        Assert.True(Panel(6).activeSelf && Panel(7).activeSelf);
        talk.Advice();
        Assert.True(talk.img_fogive.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("P_I_Quest15"));
        // Money is 150 + 10 = 160 after Advice.
        Assert.Equal(160, PlayerPrefs.GetInt("P_I_Money"));
        Exit(npc15);
        // Closeq15 hides the forgive image again.
        talk.Closeq15();
        Assert.False(talk.img_fogive.activeSelf);
        Quest q15 = data.GetQuest(15);
        // Quest 15 is put back to step 2, unfinished, with one quest running, so the choice can be
        // made a second time.
        q15.step = 2;
        q15.finish = false;
        PlayerPrefs.SetInt("P_I_NumberQuest", 1);
        Enter(npc15);
        Talk();
        talk.Chide();
        Assert.True(talk.img_Upset.activeSelf);
        Assert.False(talk.npcQ15.activeSelf);
        // The running count drops to 0, though nothing is paid.
        Assert.Equal(0, PlayerPrefs.GetInt("P_I_NumberQuest"));
        Assert.Equal(160, PlayerPrefs.GetInt("P_I_Money"));

        // a saved chain {3, 7} at quest 7, turned in: walking in and out marks the NPC finished
        TriggerQuestID saved = Npc(8, 3, 7);
        saved.Info = Make("Mark");
        Enter(saved);
        Exit(saved);
        Assert.Equal(1, PlayerPrefs.GetInt("P_I_IsPlayerFinish_8"));
        // The Info marker is hidden once the NPC is finished.
        Assert.False(saved.Info.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J18_QuestProgressAndList()
    {
        // saved earlier by quest id: 1, 3 and 20 (at index 16) running, 2 (convoy) cut off mid-way,
        // 14 (arena) and 5 (defence) done
        foreach (int id in new[] { 1, 3, 20, 2 }) PlayerPrefs.SetInt("P_I_Quest_Step" + id, 1);
        PlayerPrefs.SetInt("P_I_Quest_CurrentProcess20", 1);
        foreach (int id in new[] { 14, 5 }) { PlayerPrefs.SetInt("P_I_Quest" + id, 1); PlayerPrefs.SetInt("P_I_Quest_Step" + id, 3); }
        // The saved count says 4, but Scene is expected to recount it to 3: quests 1, 3 and 20 are
        // running, and quest 2 is closed.
        PlayerPrefs.SetInt("P_I_NumberQuest", 4);
        Scene();
        Quest q20 = data.GetQuest(20);
        Assert.Equal(1, q20.step);
        // Quest 2, saved mid-way, comes back at step 3, closed.
        Assert.Equal(3, data.GetQuest(2).step);
        Assert.Equal(3, PlayerPrefs.GetInt("P_I_NumberQuest"));
        Assert.Equal(new[] { "Q1", "Q3", "Q20" }, new[] { Slot(0, 0), Slot(1, 0), Slot(2, 0) });
        // Quest 20's saved process of 1 is shown as its description plus 1/3.
        Assert.Equal("d 1/3", Slot(2, 1));

        // a quest item credits quest 20 two seconds after it appears
        Make("QuestItem", typeof(ProcessQuestItem)).GetComponent<ProcessQuestItem>().id = 20;
        // 2.1 s in 0.1 s steps passes the two-second mark; the process goes from 1 to 2, is saved
        // and shown, and the item is destroyed.
        Host.Run(2.1f, 0.1f);
        Assert.Equal(2, PlayerPrefs.GetInt("P_I_Quest_CurrentProcess20"));
        Assert.Equal("d 2/3", Slot(2, 1));
        Assert.Null(GameObject.Find("QuestItem"));

        // leaving a zone: an enemy does nothing, the player completes quest 20
        Q_P_ID zone = Make("Zone", typeof(Q_P_ID)).GetComponent<Q_P_ID>();
        zone.id = 20;
        GameObject enemy = Make("Enemy", typeof(BoxCollider));
        enemy.tag = "Enemy";
        zone.OnTriggerExit(enemy.GetComponent<Collider>());
        // The enemy's exit leaves progress at 2.
        Assert.Equal(2, q20.currentProcess);
        Exit(zone);
        Host.Frame();
        // The player's exit moves quest 20 to step 2, saves it, logs completion, shows
        // questComplete in yellow and destroys the zone.
        Assert.Equal(2, q20.step);
        Assert.Equal(2, PlayerPrefs.GetInt("P_I_Quest_Step20"));
        Assert.Contains("任务完成了。", log.text);
        Assert.Equal(" <color=yellow>done 20</color>", shown.text);
        Assert.Null(GameObject.Find("Zone"));

        // quest 1: a trigger that counts every entry, then a medicine pickup
        ProcessQuest spot = Make("Spot", typeof(ProcessQuest)).GetComponent<ProcessQuest>();
        spot.id = 1;
        Enter(spot);
        Enter(spot);
        Medicine medicine = Make("Medicine", typeof(Medicine)).GetComponent<Medicine>();
        medicine.id = 1;
        Enter(medicine);
        Host.Frame();
        // Two entries and the pickup make 1 + 1 + 1 = 3, quest 1's requierNumber, so it reaches
        // step 2.
        Assert.Equal(2, data.GetQuest(1).step);
        Assert.Null(GameObject.Find("Medicine"));

        // the training dummy: no damage, no count; a hit counts for quest 3 and it is back 15 s later
        dummy target = Make("Dummy", typeof(dummy)).GetComponent<dummy>();
        target.gameObject.SendMessage("TakeDamage", 0f);
        Assert.True(target.enabled);
        target.gameObject.SendMessage("TakeDamage", 12f);
        Assert.False(target.enabled);
        // Slot 1 is quest 3, because the slots follow Q1, Q3, Q20.
        Assert.Equal("d 1/3", Slot(1, 1));
        // progress on a quest never accepted is not counted
        data.ProcessQuest(9, 1);
        Assert.Equal(0, data.GetQuest(9).currentProcess);
        Assert.False(PlayerPrefs.HasKey("P_I_Quest_CurrentProcess9"));

        // J flips the list
        Input.Press(KeyCode.J);
        Host.Frame();
        Assert.True(data.listQuest.activeSelf);
        Assert.Equal(">>", data.icon.text);
        Input.Press(KeyCode.J);
        Host.Frame();
        Assert.False(data.listQuest.activeSelf);
        Assert.Equal("<<", data.icon.text);

        // timed resets: arena at 5 s, defence at 60 s, convoy at 300 s
        Host.Run(5.05f - Time.time);
        Assert.Equal(0, data.lQuest[14].step);
        Assert.Equal(0, PlayerPrefs.GetInt("P_I_Quest14"));
        Assert.Equal(3, data.lQuest[5].step);
        // Fast-forwarded to about 20 s, past the dummy's 15 s return; the next Wait reaches about
        // 60 s (defence) and the last about 301 s (convoy).
        Wait(15f);
        Assert.True(target.enabled);
        Wait(40f);
        Assert.Equal(0, data.lQuest[5].step);
        Assert.Equal(0, PlayerPrefs.GetInt("P_I_Quest5"));
        Assert.Equal(3, data.lQuest[2].step);
        // supplyState is set by hand, so the convoy reset can be seen clearing it to 0.
        StaticClass.supplyState = 4;
        Wait(241f);
        Assert.Equal(0, data.lQuest[2].step);
        Assert.Equal(0, PlayerPrefs.GetInt("P_I_Quest_Step2"));
        Assert.Equal(0, StaticClass.supplyState);
        Assert.Empty(Host.Errors);
    }

    /// <summary>The supply convoy prefab: a cart under its root, with two waypoints.</summary>
    static GameObject Convoy()
    {
        GameObject root = Host.Prefab("Convoy");
        GameObject cart = Host.Prefab("Cart", typeof(NavMeshAgent), typeof(Animator), typeof(Rigidbody), typeof(BoxCollider), typeof(FoodCar));
        // The cart is tagged 护卫.
        cart.tag = "护卫";
        cart.transform.parent = root.transform;
        FoodCar car = cart.GetComponent<FoodCar>();
        GameObject bar = Host.Prefab("Bar", typeof(SpriteRenderer));
        bar.transform.parent = cart.transform;
        car.healthBar = bar.GetComponent<SpriteRenderer>();
        car.targets = new Transform[2];
        for (int i = 0; i < 2; i++)
        {
            car.targets[i] = Host.Prefab("P" + i).transform;
            car.targets[i].parent = root.transform;
            // Waypoint P0 at (0, 0, 10) and P1 at (10, 0, 10), both under the root.
            car.targets[i].position = new Vector3(10 * i, 0, 10);
        }
        car.brokenEffect = Host.Prefab("Sparks");
        car.finishConvey = Host.Prefab("Finish", typeof(ConveyFinish));
        return root;
    }

    [Fact]
    public void J19_Escort()
    {
        // The convoy root goes into ObjectQuest; after accepting quest 2, FoodCar.instance points
        // at its cart.
        Scene(Convoy());
        Quest q2 = data.GetQuest(2);
        q2.requierNumber = 1;
        TriggerQuestID supplier = Npc(2, 2);

        // too far: the cart is left behind, the escort fails once
        Accept(supplier);
        Host.Frame();
        FoodCar car = FoodCar.instance;
        // At z -80 the player is far from the cart: within 1.5 s the cart is gone, quest 2 fails
        // to step 3 and the running count drops to 0.
        player.transform.position = new Vector3(0, 0, -80);
        Host.Run(1.5f, 0.1f);
        Assert.True(car == null);
        Assert.Equal(3, q2.step);
        Assert.Contains("护卫失败", log.text);
        Assert.Equal(0, PlayerPrefs.GetInt("P_I_NumberQuest"));
        Wait(300f);
        // 300 s after the failure, quest 2 reopens at step 0.
        Assert.Equal(0, q2.step);

        // destroyed by two claws (a hit of 0 does nothing)
        player.transform.position = Vector3.zero;
        Accept(supplier);
        Host.Frame();
        car = FoodCar.instance;
        car.gameObject.SendMessage("TakeDamage", 0f);
        // A hit of 0 leaves the health bar at its full x scale of 1, to three decimal places.
        Assert.Equal(1f, car.healthBar.transform.localScale.x, 3);
        GameObject claw = Make("Claw", typeof(EnemyAttack));
        claw.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
        claw.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
        // Two claw touches break the cart: its tag is cleared, the quest fails, and the object
        // itself is gone within 11 s.
        Assert.Equal("Untagged", car.tag);
        Assert.Equal(3, q2.step);
        Assert.Equal(0, PlayerPrefs.GetInt("P_I_NumberQuest"));
        Wait(11f);
        Assert.True(car == null);
        // Waits for quest 2 to reopen before the third run.
        Wait(300f);

        // the player 30 away: the cart waits; near: it drives both waypoints and the escort succeeds
        player.transform.position = new Vector3(0, 0, -30);
        Accept(supplier);
        Host.Run(1f, 0.1f);
        car = FoodCar.instance;
        // At 30 units the cart has not moved from the origin after 1 s.
        Assert.Equal(Vector3.zero, car.transform.position);
        player.transform.position = Vector3.zero;
        Host.Run(8f, 0.1f);
        Assert.True(car == null);
        // Near the cart, it reaches both waypoints within 8 s and is destroyed; supplyState
        // becomes 4 and quest 2 reaches step 2.
        Assert.Equal(4, StaticClass.supplyState);
        Assert.Equal(2, q2.step);
        Assert.NotNull(GameObject.Find("Finish(Clone)"));
        // The finish object is gone again within 6 s.
        Host.Run(6f, 0.5f);
        Assert.Null(GameObject.Find("Finish(Clone)"));
        Assert.Empty(Host.Errors);
    }

    static SpawnEnemyDefense.ArenaTurn Turn(GameObject prefab, int quantity)
    {
        // Two groups per turn: the first spawns quantity copies, and the second uses the same
        // prefab with its quantity left unset.
        return new SpawnEnemyDefense.ArenaTurn { groupEnemies = new[] {
            new SpawnEnemyDefense.GroupEnemies { prefab = prefab, quantity = quantity }, new SpawnEnemyDefense.GroupEnemies { prefab = prefab } } };
    }

    [Fact]
    public void J20_CastleDefence()
    {
        Scene();
        Quest q5 = data.GetQuest(5);
        q5.requierNumber = 1;
        SpawnEnemyDefense defense = Make("Defense", typeof(SpawnEnemyDefense)).GetComponent<SpawnEnemyDefense>();
        // The castle is a child of the defence, so ring.childCount counts the castle plus the
        // spawned enemies.
        GameObject castle = Child(defense.gameObject, "城堡");
        GameObject foe = Host.Prefab("Foe");
        defense.questid = 5;
        defense.listTurn = new[] { Turn(foe, 2), Turn(foe, 1) };
        TriggerQuestID keeper = Npc(5, 5);
        Transform ring = defense.transform;

        // accepting starts the waves: the first at once, the next only when one enemy is left
        Accept(keeper);
        Host.Frame();
        // 3 = the castle + the first turn's 2 foes.
        Assert.Equal(3, ring.childCount);
        // Slot 0 shows a fixed objective line instead of a d x/3 count.
        Assert.Equal("让你的敌人沐浴枪林弹雨", Slot(0, 1));
        Host.Run(2.1f, 0.1f);
        Assert.Equal(3, ring.childCount);
        Object.Destroy(ring.GetChild(1).gameObject);
        Host.Run(2f, 0.1f);
        // One foe left starts the second turn of one foe: the castle + 1 + 1 = 3 children again.
        Assert.Equal(3, ring.childCount);
        Object.Destroy(ring.GetChild(1).gameObject);
        Object.Destroy(ring.GetChild(2).gameObject);
        Host.Run(2f, 0.1f);
        // the castle stands: quest progress, done
        Assert.Equal(2, q5.step);
        Assert.Contains("任务完成了。", log.text);
        Assert.Equal(" <color=yellow>done 5</color>", shown.text);

        // turned in; the defence reopens 30 minutes later
        Enter(keeper);
        Talk();
        Exit(keeper);
        Assert.Equal(3, q5.step);
        // 1801 s runs just past 30 minutes (1800 s).
        Wait(1801f);
        Assert.Equal(0, q5.step);

        // a second defence: the waves come again, and the castle falls
        Accept(keeper);
        Host.Frame();
        Assert.Equal(3, ring.childCount);
        Object.Destroy(castle);
        Host.Run(2.1f, 0.1f);
        Assert.Equal(" 任务失败", shown.text);
        Assert.Equal(3, q5.step);
        // Destroying the castle fails the quest: step 3, finish set, running count 0.
        Assert.True(q5.finish);
        Assert.Equal(0, PlayerPrefs.GetInt("P_I_NumberQuest"));

        // a defence of another quest fails: that quest is closed, quest 5 is left as it is
        Quest q7 = data.GetQuest(7);
        q7.isActive = true; q7.step = 1;
        q5.step = 0; q5.finish = false;
        PlayerPrefs.SetInt("P_I_NumberQuest", 1);
        defense.questid = 7;
        // Spawn is called directly here, without accepting through the NPC.
        defense.Spawn();
        Host.Run(0.5f, 0.1f);
        Assert.True(q7.step == 3 && q7.finish);
        Assert.True(q5.step == 0 && !q5.finish);
        Assert.Equal(0, PlayerPrefs.GetInt("P_I_NumberQuest"));
        Assert.Empty(Host.Errors);
    }

    static ListMissionCollect Mission(params int[] amounts)
    {
        // Items get ids 0..n-1 with the given amounts; CheckFinish returns txtFinish or
        // txtNotFinish as its text.
        ListMissionCollect mission = new ListMissionCollect { txtFinish = "done", txtNotFinish = "more" };
        for (int i = 0; i < amounts.Length; i++) mission.listAllmissions.Add(new RequireNumber { id = i, rq = Require.Item, amount = amounts[i] });
        return mission;
    }

    [Fact]
    public void J21_MissionCheck()
    {
        player = Make("Player", typeof(BoxCollider));
        player.tag = "Player";
        CheckRequire check = Make("Check", typeof(CheckRequire)).GetComponent<CheckRequire>();
        check.listRequire.Add(Mission(1, 1, 3));
        check.listRequire.Add(Mission(1, 2));
        check.listRequire.Add(Mission(1, 1, 1, 1));
        string text;
        // Mission 0 needs (1, 1, 3) and gets exactly that, so it is done; mission 1's (1, 2) is
        // not met by these amounts.
        Assert.True(CheckRequire.instance.CheckFinish(0, new[] { 1, 1, 3 }, out text));
        Assert.Equal("done", text);
        Assert.False(CheckRequire.instance.CheckFinish(1, new[] { 1, 1, 3 }, out text));
        Assert.Equal("more", text);

        // the trigger asks with its own amounts (1, 1, 3), for the player only: an enemy walking
        // into the four-part mission asks nothing
        TriggerMission gate = Make("Gate", typeof(BoxCollider), typeof(TriggerMission)).GetComponent<TriggerMission>();
        gate.CheckRequireID = 2;
        GameObject enemy = Make("Enemy", typeof(BoxCollider));
        enemy.tag = "Enemy";
        gate.gameObject.SendMessage("OnTriggerEnter", enemy.GetComponent<Collider>());
        shown = Make("ShowText", typeof(Text), typeof(ShowText)).GetComponent<Text>();
        shown.GetComponent<ShowText>().txtLog = shown;
        Host.Frame();
        gate.CheckRequireID = 0;
        Enter(gate);
        // ShowText puts a leading space before the text it shows.
        Assert.Equal(" done", shown.text);
        gate.CheckRequireID = 1;
        Enter(gate);
        Assert.Equal(" more", shown.text);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J22_Lore()
    {
        PlayerPrefs.SetInt("P_I_Story12", 1);
        Scene();
        Make("Bag");
        player.AddComponent<PlayerGetItem>();
        GameObject echo = Host.Prefab("Echo", typeof(AudioSource), typeof(SphereCollider), typeof(ActiveStoryById));
        echo.tag = "StoryItem";
        echo.GetComponent<ActiveStoryById>().clip = echo.GetComponent<AudioSource>();
        DropStory drop = Make("Drop", typeof(DropStory)).GetComponent<DropStory>();
        drop.storyItem = echo;
        // Three spawn points for the echoes DropStory places.
        drop.listStoryPos = new[] { Make("S0").transform, Make("S1").transform, Make("S2").transform };
        Host.Frame();
        // echo 12 was already heard: only 11 and 13 are dropped
        GameObject[] echoes = GameObject.FindGameObjectsWithTag("StoryItem");
        Assert.Equal(new[] { 11, 13 }, System.Array.ConvertAll(echoes, e => e.GetComponent<ActiveStoryById>().id));

        // the player walks into echo 11: its voice, saved, a message; a second touch adds nothing
        ActiveStoryById e11 = echoes[0].GetComponent<ActiveStoryById>();
        Enter(e11);
        // Both sides of the touch are sent: the echo's own trigger and the player's PlayerGetItem.
        player.SendMessage("OnTriggerEnter", echoes[0].GetComponent<Collider>());
        Assert.True(e11.clip.isPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt("P_I_Story11"));
        Assert.Equal(" 回声已解锁", shown.text);
        // The clip plays, story 11 is saved, the notice is shown and the echo shrinks to zero
        // scale.
        Assert.Equal(Vector3.zero, e11.transform.localScale);
        ShowText.instance.Close();
        Enter(e11);
        // After Close, a second touch shows nothing.
        Assert.Equal("", shown.text);
        Host.Run(5.1f, 0.1f);
        // The echo is destroyed within 5.1 s.
        Assert.True(e11 == null);
        // echo 13 picked up through the player's PlayerGetItem alone
        player.SendMessage("OnTriggerEnter", echoes[1].GetComponent<Collider>());
        Assert.Equal(1, PlayerPrefs.GetInt("P_I_Story13"));

        // a boss's lore: the notice on the first unlock only
        Utils.UnlockStory(3);
        Assert.Equal(" Lore Unlocked", shown.text);
        ShowText.instance.Close();
        Utils.UnlockStory(3);
        Assert.Equal("", shown.text);

        // the story panel lists what is unlocked and shows one entry
        GameObject panel = new GameObject("StoryPanel");
        // Built inactive, so StoryManager reacts to activation only after its buttons are
        // assigned.
        panel.SetActive(false);
        StoryManager stories = panel.AddComponent<StoryManager>();
        stories.listBtnStory = new GameObject[14];
        for (int i = 0; i < 14; i++) stories.listBtnStory[i] = Child(panel, "Btn" + i);
        panel.SetActive(true);
        // Buttons 3, 11, 12 and 13 match the unlocked stories: 3 by UnlockStory, 11 and 13 by
        // pickup, and 12 saved before loading.
        Assert.Equal(new[] { 3, 11, 12, 13 }, System.Array.FindAll(new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13 }, i => stories.listBtnStory[i].activeSelf));
        StoryDetail detail = Child(panel, "Detail", typeof(StoryDetail)).GetComponent<StoryDetail>();
        detail.showImg = Make("Picture", typeof(Image)).GetComponent<Image>();
        detail.showText = Make("Story", typeof(Text)).GetComponent<Text>();
        detail.img = new Sprite[12];
        for (int i = 0; i < 12; i++) detail.img[i] = new Sprite();
        detail.story = new[] { "first", "second", "third" };
        detail.LoadStoryData(13);
        // Story 13 shows the text "third" and image 11.
        Assert.Equal("third", detail.showText.text);
        Assert.Same(detail.img[11], detail.showImg.sprite);
        detail.LoadStoryData(3);
        // Story 3 shows no text and image 3.
        Assert.Equal("", detail.showText.text);
        Assert.Same(detail.img[3], detail.showImg.sprite);
        stories.ClosePanel();
        Assert.False(panel.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J23_OnScreenMessages()
    {
        Scene();
        Text tip = Make("Tutorial", typeof(Text), typeof(ShowTutorial)).GetComponent<Text>();
        tip.GetComponent<ShowTutorial>().txtLog = tip;
        SpawnEnemyOneTime den = Make("Den", typeof(SpawnEnemyOneTime)).GetComponent<SpawnEnemyOneTime>();
        den.enemies = new[] { Host.Prefab("Bat") };
        den.txtTutorial = "Press F";
        MainGateBase gate = Make("Gate", typeof(Animator), typeof(MainGateBase)).GetComponent<MainGateBase>();
        Host.Frame();

        // a tutorial for 10 s, a message for 8 s
        Enter(den);
        ShowText.instance.AddText("hello");
        Assert.Equal(" Press F", tip.text);
        Assert.Equal(" hello", shown.text);
        Host.Run(7.9f, 0.1f);
        Assert.Equal(" hello", shown.text);
        Host.Run(0.2f, 0.1f);
        // Shown for 7.9 s, gone by 8.1 s; the tutorial outlasts it until somewhere before 10.1 s.
        Assert.Equal("", shown.text);
        Assert.Equal(" Press F", tip.text);
        Host.Run(2f, 0.1f);
        Assert.Equal("", tip.text);

        // a second message (tip) 5 s (6 s) after the first stays its full 8 s (10 s)
        ShowText.instance.AddText("one");
        ShowTutorial.instance.AddText("tip one");
        Host.Run(5f, 0.1f);
        ShowText.instance.AddText("two");
        Host.Run(1f, 0.1f);
        ShowTutorial.instance.AddText("tip two");
        Host.Run(6.9f, 0.1f);
        // At 12.9 s after "one", "two" has shown for 7.9 s and "tip two" for 6.9 s, so a new text
        // restarts its display's timer rather than keeping the old one.
        Assert.Equal(" two", shown.text);
        Assert.Equal(" tip two", tip.text);

        // the log keeps the last five lines: the gate's refusal (level below 10) drops out after five more
        Enter(gate);
        // The gate's refusal is the log's only line so far.
        Assert.Equal("需要等级10", log.text);
        for (int i = 1; i <= 5; i++) ShowLog.instance.AddLog("line " + i);
        // Six lines in total; AddLog joins lines with newlines and drops the oldest beyond five.
        Assert.Equal("line 1\nline 2\nline 3\nline 4\nline 5", log.text);
        Assert.Empty(Host.Errors);
    }
}

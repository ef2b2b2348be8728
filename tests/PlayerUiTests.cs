/*
 * Builds the game scene's HUD by hand, wiring each reference the components read, then drives the
 * level bar, skills, bag and inventory, HUD panels, teleports and maps. Input comes from key
 * presses, trigger messages and direct button calls. Hud makes the shared canvas objects and keeps
 * the ones the tests assert on in fields, and Knight adds player one's controller with two skills.
 * Tests needing more objects open their own Host.BeginScene/EndScene block after these.
 * PlayerPrefs set before Hud or Knight act as the save the components read, which is why each test
 * seeds its keys first, and every test ends by asserting that Host.Errors is empty.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>J11-J16: the player's level, skills, items, HUD panels, teleport and maps, on the game scene's HUD as the scene wires it.</summary>
public class PlayerUiTests : GameTest
{
    /// <summary>
    /// Distinct sprite instances, so Assert.Same can tell which skill or gem icon an image ends up
    /// showing.
    /// </summary>
    readonly Sprite icon7 = new Sprite(), icon8 = new Sprite(), ruby = new Sprite();
    /// <summary>
    /// Filled in by Hud for the test methods to assert on; xUnit makes a new instance for each
    /// test, so none of these carry over between tests.
    /// </summary>
    SkillManager skills;
    OpenListBuilding hud;
    Inventory inv;
    Transform bag;
    LevelCharacter level;
    Notifications note;
    GameObject arrow;

    /// <summary>
    /// Every HUD element is made through here in a fixed order, so the GetChild indexes used by the
    /// tests follow the creation order below.
    /// </summary>
    static GameObject Ui(string name, Transform parent, params Type[] types)
    {
        GameObject go = Make(name, types);
        go.transform.parent = parent;
        return go;
    }
    static T Ui<T>(string name, Transform parent) where T : Component { return Ui(name, parent, typeof(T)).GetComponent<T>(); }
    /// <summary>
    /// Same as Ui but inactive, for panels that start hidden and that the tests expect to open.
    /// </summary>
    static GameObject Off(string name, Transform parent, params Type[] types) { GameObject go = Ui(name, parent, types); go.SetActive(false); return go; }
    /// <summary>
    /// Get and Player put a BoxCollider ahead of the listed components; Enter passes the other
    /// object's Collider as the message argument, so the player needs one.
    /// </summary>
    static T Get<T>(string name, params Type[] types) { return Make(name, new[] { typeof(BoxCollider) }.Concat(types).ToArray()).GetComponent<T>(); }
    /// <summary>
    /// Tagged "Player"; in the trigger tests the goblin, which has the same collider but no tag, is
    /// the case that must not react.
    /// </summary>
    static GameObject Player(Vector3 at, params Type[] types)
    {
        GameObject p = Make("Player", new[] { typeof(BoxCollider) }.Concat(types).ToArray());
        p.tag = "Player";
        p.transform.position = at;
        return p;
    }
    /// <summary>
    /// A row of three slots, each with a bg child (0) and a fill child (1); the tests read the
    /// skill icon and cooldown from child 1.
    /// </summary>
    static Transform Row(string name, Transform parent, Type fill)
    {
        Transform row = Ui(name, parent).transform;
        for (int i = 0; i < 3; i++) { Transform s = Ui("slot" + i, row).transform; Ui("bg", s); Ui("fill", s, fill); }
        return row;
    }
    /// <summary>
    /// Reads a Text by child index, relying on the child order laid out in Hud: for example, a
    /// skill list entry's id text is child 2, after icon and frame.
    /// </summary>
    static string Txt(Transform t, int child) { return t.GetChild(child).GetComponent<Text>().text; }
    static bool On(params GameObject[] all) { return all.All(g => g.activeSelf); }
    static bool AnyOn(params GameObject[] all) { return all.Any(g => g.activeSelf); }
    /// <summary>
    /// Calls the trigger handlers directly through SendMessage, so no physics step is needed; exit
    /// sends OnTriggerExit instead.
    /// </summary>
    static void Enter(Component trigger, GameObject other, bool exit = false) { trigger.gameObject.SendMessage(exit ? "OnTriggerExit" : "OnTriggerEnter", other.GetComponent<Collider>()); }
    /// <summary>
    /// Press, one frame, release: handlers that look for a key going down see exactly one press per
    /// call.
    /// </summary>
    static void Key(KeyCode key) { Input.Press(key); Host.Frame(); Input.Release(key); }
    static GameObject Selected() { return EventSystem.current.currentSelectedGameObject; }

    /// <summary>The game scene's HUD: key bindings, skill panel, quick bar, inventory, level bar, panels. Player one is the knight (character 1).</summary>
    void Hud()
    {
        // Player one is character 1, the same playerID as the knight skills 7, 8 and 9 in
        // listSkillInit below.
        PlayerPrefs.SetString("P_S_Player1", "1");
        Host.BeginScene();
        Make("cInput", typeof(cInputDemoSetup));
        EventSystem.current = Make("EventSystem").AddComponent<EventSystem>();
        Terrain.activeTerrain = Make("Terrain").AddComponent<Terrain>();
        Make("hurt_canvas", typeof(Animator));
        Transform canvas = Make("Canvas").transform;
        // panel makes a hidden child of the canvas, and at makes a shown one.
        Func<string, GameObject> panel = n => Off(n, canvas), at = n => Ui(n, canvas);
        Ui("health_bar_player_1", canvas, typeof(Image)); Ui("txt_health_current_player_1", canvas, typeof(Text)); Ui("txt_health_start_player_1", canvas, typeof(Text));
        Ui<StaminaCharacter>("stamina", canvas).staminaBar = Ui<Image>("stamina_bar", canvas);
        Ui<ShowText>("log", canvas).txtLog = Ui<Text>("txt_log", canvas);

        Item_Data data = Make("Item_Data").AddComponent<Item_Data>();
        // Gold is item id 1 and the ruby gem id 5; J13 drops those two ids and expects the ruby's
        // name and sprite to appear.
        data.item_Necklege_set.Add(new Item_Data.Item { item_ID = 0 });
        data.item_gold[0] = new Item_Data.Item { item_ID = 1, item_Name = "Gold", item_Type = Itemtype.Gold };
        data.item_gems_set.Add(new Item_Data.Item { item_ID = 5, item_Name = "Ruby", item_Img = ruby });

        skills = Ui<SkillManager>("SkillCanvas", canvas);
        Transform sk = skills.transform;
        skills.pnskillPlayer1 = Ui("pnSkillPlayer", sk);
        Row("row_p1", skills.pnskillPlayer1.transform, typeof(Image));
        Row("row_p2", skills.pnskillPlayer1.transform, typeof(Image));
        skills.pnSkillBody = Off("pnSkillBody", sk);
        skills.skillListWindow = Ui("skill_list", skills.pnSkillBody.transform);
        for (int i = 0; i < 3; i++)
        {
            Transform entry = Ui("entry" + i, skills.skillListWindow.transform, typeof(Button)).transform;
            Ui("icon", entry, typeof(Image)); Ui("frame", entry); Ui("id", entry, typeof(Text));
        }
        skills.pnPlayerID = Ui("pnPlayerID", sk); skills.forcusSkill = Ui("btn_skill_first", sk);
        skills.disCription = Off("skill_description", sk); skills.btn_PanenUsing = Off("skill_use", sk);
        skills.t1 = new float[3]; skills.st1 = new float[3];
        // Knight skills unlock at levels 1, 2 and 5, so at level 2 the list shows 7 and 8 and
        // hides the third entry. Skill 1 belongs to character 0 and only appears when the list
        // shows that character in J12.
        skills.listSkillInit.Add(new SkillCharactors { ID = 7, playerID = 1, skillName = "Cleave", cooldown = 4, levelUnlock = 1, icon = icon7 });
        skills.listSkillInit.Add(new SkillCharactors { ID = 8, playerID = 1, skillName = "Charge", cooldown = 2, levelUnlock = 2, icon = icon8 });
        skills.listSkillInit.Add(new SkillCharactors { ID = 9, playerID = 1, levelUnlock = 5 });
        skills.listSkillInit.Add(new SkillCharactors { ID = 1, playerID = 0, skillName = "Slash", levelUnlock = 2 });

        bag = at("Bag").transform;
        // Ten cells, each with a highlight child; only the first four get an ItemBag, with ids 1
        // to 4, cooldown 5 and values 10, 1, 10, 1. J13 reads a cell's count text as child 1.
        for (int i = 0; i < 10; i++)
        {
            GameObject cell = Ui("cell" + i, bag);
            Ui("highlight", cell.transform);
            if (i >= 4) continue;
            ItemBag item = cell.AddComponent<ItemBag>();
            item.id = i + 1; item.cooldown = 5; item.itemValue = i % 2 == 0 ? 10 : 1;
            item.itemQuantity = Ui<Text>("count", cell.transform);
            item.icon = Ui<Image>("icon", cell.transform);
        }

        inv = Ui<Inventory>("Inventory", canvas);
        inv.bag = bag;
        inv.listSlot = at("slots").transform;
        inv.txtHealth = Ui<Text>("txt_health", canvas); inv.txtDamage = Ui<Text>("txt_damage", canvas); inv.txtArmor = Ui<Text>("txt_armor", canvas);
        GameObject tip = Off("item_description", canvas, typeof(RectTransform)), use = Off("item_use", canvas, typeof(RectTransform));
        Ui("btn_use", use.transform);
        // Three inventory slots, each with id (0), img with btnPosition (1) and amount (2), all
        // sharing one tooltip and one use panel.
        for (int i = 0; i < 3; i++)
        {
            Transform slot = Ui("slot" + i, inv.listSlot).transform;
            Ui("id", slot, typeof(Text));
            btnPosition btn = Ui("img", slot, typeof(Image), typeof(btnPosition)).GetComponent<btnPosition>();
            Ui("amount", slot, typeof(Text));
            btn.disCription = tip; btn.btn_PanenUsing = use;
            btn.name = Ui<Text>("tip_name", tip.transform); btn.description = Ui<Text>("tip_text", tip.transform); btn.imgItemDes = Ui<Image>("tip_img", tip.transform);
            // Slot 1 sits at x 1200, near the right edge, so J13 can see the tooltip flip left;
            // the other slots sit at x 100.
            slot.position = new Vector3(i == 1 ? 1200 : 100, 300, 0);
        }

        hud = Ui("HUD", canvas, typeof(AudioSource), typeof(OpenListBuilding)).GetComponent<OpenListBuilding>();
        hud.OpenCraft = false; // as the scene sets it: no NPC is near at the start
        hud.listclipsound = new[] { new AudioClip() };
        hud.bag = bag.gameObject;
        // listBuilding and Build are one object, so the B key's toggle shows on either field.
        hud.btnBuild = panel("btn_build"); hud.listBuilding = hud.Build = panel("list_building");
        hud.Inven = panel("pnInventory"); hud.Shop = panel("pnShop"); hud.Craft = panel("pnCraft"); hud.Skill = skills.pnSkillBody;
        hud.Story = panel("pnStory"); hud.Map = panel("pnMap"); hud.Amor = panel("pnArmor"); hud.Guild = panel("pnGuild"); hud.pnShopBuy = panel("pnShopBuy");
        // The tooltip, the item use panel and the skill panel's description and use panel; J14
        // expects an open tooltip to close together with the inventory.
        hud.description = new[] { tip, use, skills.disCription, skills.btn_PanenUsing };
        hud.forcusInven = at("focus_inven"); hud.forcusSkill = skills.forcusSkill; hud.forcusCraft = at("focus_craft"); hud.focusGuild = at("focus_guild");
        // Shop, story and map share one focus object.
        hud.forcusShop = hud.forcusStory = hud.forcusMap = at("focus");
        Ui<GuildArrowSkill>("guild_arrow", canvas).arrow_guild = arrow = panel("arrow_skill");

        level = Ui("level_p1", canvas, typeof(Image), typeof(LevelCharacter)).GetComponent<LevelCharacter>();
        // Forty thresholds, 100 times the level (100, 200 … 4000); J11 expects a saved level above
        // 40 to come back as 40.
        level.arrayExp = Enumerable.Range(1, 40).Select(n => n * 100).ToArray();
        level.txt_level_player = Ui<Text>("txt_level_p1", canvas);
        level.level_up_canvas_p1 = Off("level_up_p1", canvas, typeof(LevelUpCanvas));
        level.level_up_canvas_p1.GetComponent<LevelUpCanvas>().txt_level = Ui<Text>("txt_level_up", level.level_up_canvas_p1.transform);
        note = Ui<Notifications>("notifications", canvas);
        // The notification panel turns itself off after 5 s; J11 runs 2.1 s plus 3 s and expects
        // it gone.
        note.pnNotification = Off("pnNotification", canvas, typeof(OffActiveAfterSecond));
        note.pnNotification.GetComponent<OffActiveAfterSecond>().time_off_active = 5;
        note.imgSkill = Ui<Image>("img_skill", note.pnNotification.transform);
        note.txtSkill = Ui<Text>("txt_skill", note.pnNotification.transform);
        Host.EndScene();
    }

    /// <summary>Player one, the knight, as SpawnPlayer places it (behind the purchase check).</summary>
    PlayerControlller Knight()
    {
        PlayerPrefs.SetInt("MuaGame", 1);
        Host.BeginScene();
        GameObject p = Player(Vector3.zero, typeof(Rigidbody), typeof(Animator), typeof(PlayerSkill), typeof(PlayerTele), typeof(PlayerGetItem), typeof(PlayerControlller));
        Ui("attack_point", p.transform); Ui("effect_point", p.transform);
        PlayerControlller pc = p.GetComponent<PlayerControlller>();
        // Start values the later asserts build on: health 100 for the healing test, and speed 5,
        // which J13 expects to become 5 × 1.3 after the speed item.
        pc.name_character = "knight"; pc.character = 1; pc.health_start = 100; pc.startDamage = 5; pc.startSpeed = 5;
        pc.levelUpGO = Host.Prefab("fx_level_up");
        PlayerSkill ps = p.GetComponent<PlayerSkill>();
        // One entry per knight skill in list order: index 0 for skill 7 (position_player, spawns
        // cleave) and index 1 for skill 8.
        ps.types_skill = new[] { PlayerSkill.types.position_player, PlayerSkill.types.distance_player };
        ps.skill_character = new[] { Host.Prefab("cleave"), Host.Prefab("charge") };
        Host.EndScene();
        return pc;
    }

    [Fact]
    public void J11_ExperienceAndLevel()
    {
        // Two players: player two is character 2 with a saved level of 45, and player one has 50
        // exp and no saved level.
        StaticClass.is2Player = true;
        PlayerPrefs.SetString("P_S_Player2", "2");
        PlayerPrefs.SetInt("P_I_Exp_Player_1", 50);
        PlayerPrefs.SetInt("P_I_Level_2", 45); // above the cap: clamped
        Hud();
        Host.BeginScene();
        LevelCharacterP2 p2 = Make("level_p2", typeof(Image), typeof(LevelCharacterP2)).GetComponent<LevelCharacterP2>();
        p2.is_player_2 = true; p2.arrayExp = level.arrayExp;
        p2.txt_level_player = Ui<Text>("txt_level_p2", p2.transform);
        p2.level_up_canvas_p2 = Off("level_up_p2", p2.transform);
        Host.EndScene();
        // The first frame starts the components: player one's level is expected to default to 1,
        // and player two's 45 is written back as 40.
        Host.Frame();
        Func<string, int> pref = PlayerPrefs.GetInt;
        Assert.Equal("1", level.txt_level_player.text);
        Assert.Equal(new[] { 1, 40 }, new[] { pref("P_I_Level_1"), pref("P_I_Level_2") });

        // 50 + 30 = 80 of the 100 needed at level 1 gives a fill of 0.8; player two's exp key is
        // expected to receive the same 30.
        level.AddExp(30);
        Assert.Equal(0.8f, level.GetComponent<Image>().fillAmount, 3);
        Assert.Equal(new[] { 80, 30 }, new[] { pref("P_I_Exp_Player_1"), pref("P_I_Exp_Player_2") });
        // A loss larger than the stored exp is expected to floor at 0, with no level lost and no
        // level-up canvas shown.
        level.AddExp(-200);
        Assert.Equal(0, pref("P_I_Exp_Player_1"));
        Assert.False(level.level_up_canvas_p1.activeSelf);

        // 0 + 130 passes 100: level 2 with 30 carried over, while player two stays at 40.
        level.AddExp(130);
        Assert.Equal(new[] { 2, 30, 40 }, new[] { pref("P_I_Level_1"), pref("P_I_Exp_Player_1"), pref("P_I_Level_2") });
        // Level 2 unlocks Charge (levelUnlock 2), so the notification is expected to name it and
        // show icon8; Slash also has levelUnlock 2 but belongs to character 0 and is not
        // announced.
        Assert.Equal(new[] { "2", "Level 2", "技能已解锁：Charge" }, new[] { level.txt_level_player.text, level.level_up_canvas_p1.GetComponent<LevelUpCanvas>().txt_level.text, note.txtSkill.text });
        Assert.True(StaticParameterUI.is_level_up_p1 && StaticClass.currentLevel == 2 && note.pnNotification.activeSelf);
        Assert.Same(icon8, note.imgSkill.sprite);
        Assert.False(p2.level_up_canvas_p2.activeSelf);
        // The guild arrow is expected 2.1 s after the level-up.
        Host.Run(2.1f);
        Assert.True(arrow.activeSelf);
        Host.Run(3f);
        Assert.False(note.pnNotification.activeSelf);

        level.AddExp(1000); // one level a call, the rest carried
        // From level 2 with 30 exp, 30 + 1000 = 1030, minus the level-2 threshold of 200, leaves
        // 830 at level 3.
        Assert.Equal(new[] { 3, 830 }, new[] { pref("P_I_Level_1"), pref("P_I_Exp_Player_1") });
        Assert.False(note.pnNotification.activeSelf); // nothing unlocks at 3
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J12_Skills()
    {
        // At level 2, skills 7 and 8 are listed, and skill 9 (level 5) is not.
        PlayerPrefs.SetInt("P_I_Level_1", 2);
        Hud();
        PlayerControlller pc = Knight();
        Host.BeginScene();
        PlayerSkillKey keys = pc.gameObject.AddComponent<PlayerSkillKey>();
        // The key panel has one row of three slots whose fill is a Text set to "0"; the J key
        // writes its cooldown into the first slot's text.
        keys.pnSkillPlayer = Ui("pnSkillKeys", null);
        Row("row_p1", keys.pnSkillPlayer.transform, typeof(Text));
        foreach (Text t in keys.pnSkillPlayer.transform.GetComponentsInChildren<Text>()) t.text = "0";
        keys.skill1 = Host.Prefab("cleave");
        keys.skill2 = Host.Prefab("whirl");
        Host.EndScene();
        Host.Frame();
        // list is the skill list window; slots is player one's row of skill slots, whose child 1
        // carries the icon and the cooldown fill.
        Transform list = skills.skillListWindow.transform, slots = skills.pnskillPlayer1.transform.GetChild(0);
        Assert.Equal(new[] { "7", "8" }, new[] { Txt(list.GetChild(0), 2), Txt(list.GetChild(1), 2) });
        // The third list entry (skill 9) and player two's row are expected hidden in a one-player
        // game.
        Assert.False(AnyOn(list.GetChild(2).gameObject, skills.pnskillPlayer1.transform.GetChild(1).gameObject));
        Func<int, int> slot = n => PlayerPrefs.GetInt("P_I_Skill" + n + "_Player1");

        skills.ChooseSkill(0); // no skill picked yet: nothing saved
        Assert.False(PlayerPrefs.HasKey("P_I_Skill1_Player1"));
        // Clicking an entry picks a skill; choosing slot index n then saves it under
        // P_I_Skill{n+1}_Player1.
        list.GetChild(1).GetComponent<Button>().onClick.Invoke();
        skills.ButtonSkillClickChooseSkill(0);
        Assert.Equal(8, slot(1));
        skills.ChooseSkill(1); // the same skill in another slot leaves the first
        Assert.Equal(new[] { 0, 8 }, new[] { slot(1), slot(2) });
        Assert.Null(slots.GetChild(0).GetChild(1).GetComponent<Image>().sprite); // the emptied slot shows no icon
        list.GetChild(0).GetComponent<Button>().onClick.Invoke();
        skills.ChooseSkill(0);
        Assert.Equal(7, slot(1));
        Assert.Same(icon7, slots.GetChild(0).GetChild(1).GetComponent<Image>().sprite);
        Assert.Same(skills.forcusSkill, Selected());

        Animator anim = pc.GetComponent<Animator>();
        // Alpha1 fires slot 1's skill by setting the animator state to the skill's id.
        Key(KeyCode.Alpha1);
        Assert.Equal(7, anim.GetInteger("state")); // skill 7 is the knight's first: position_player
        pc.gameObject.SendMessage("Action_Skill"); // the animation's events
        pc.gameObject.SendMessage("CoolDownSkill");
        Assert.NotNull(GameObject.Find("cleave(Clone)"));
        // One second into skill 7's 4 s cooldown, the slot fill is expected near 0.25 (checked to
        // one decimal).
        Host.Run(1f);
        Assert.Equal(0.25f, slots.GetChild(0).GetChild(1).GetComponent<Image>().fillAmount, 1);
        Key(KeyCode.Alpha1); // cooling down
        Assert.Equal(0, anim.GetInteger("state"));
        skills.ButtonSkillClick(0);
        Assert.False(skills.isButtonSkill[0]);
        Key(KeyCode.Alpha2);
        Assert.Equal(8, anim.GetInteger("state"));
        // 1 + 3.1 = 4.1 s passes skill 7's 4 s cooldown, so the on-screen button is expected to
        // fire it again.
        Host.Run(3.1f);
        skills.ButtonSkillClick(0); // the on-screen button
        Host.Frame();
        Assert.Equal(7, anim.GetInteger("state"));
        Assert.False(skills.isButtonSkill[0]);

        // Each J that fires adds a "7" to Host.Logs and writes the 4 s cooldown as "4.00" into the
        // first key slot's text.
        Key(KeyCode.J);
        Assert.Equal("4.00", Txt(keys.pnSkillPlayer.transform.GetChild(0).GetChild(0), 1));
        Key(KeyCode.J);
        Assert.Equal(1, Host.Logs.Count(l => l == "7")); // the second press waits for the cooldown
        Host.Run(4f); // the slot's text counts down
        Key(KeyCode.J);
        Assert.Equal(2, Host.Logs.Count(l => l == "7"));
        Key(KeyCode.K); // slot 2 spawns skill2
        Assert.NotNull(GameObject.Find("whirl(Clone)"));
        // After 4 s the cooldown is over; the test expects J to fire even on a 0.01 s frame with
        // no physics step.
        Host.Run(4f);
        Input.Press(KeyCode.J);
        Host.Frame(0.01f); // a frame without a physics step
        Input.Release(KeyCode.J);
        Assert.Equal(3, Host.Logs.Count(l => l == "7"));

        // two players: the panel shown again lists player one's skills and gives the choice to player one
        StaticClass.is2Player = true;
        // Player two is character 0 at level 2, so its list would show skill 1, Slash.
        PlayerPrefs.SetString("P_S_Player2", "0");
        PlayerPrefs.SetInt("P_I_Level_0", 2);
        // ButtonPlayer(1) switches the list to player two, whose first entry is skill 1.
        skills.ButtonPlayer(1);
        Assert.Equal("1", Txt(list.GetChild(0), 2));
        // Disabling and re-enabling the panel is expected to rebuild the list for player one.
        skills.gameObject.SetActive(false);
        skills.gameObject.SetActive(true);
        Assert.Equal("7", Txt(list.GetChild(0), 2));
        skills.ButtonPlayer(1);
        Assert.Equal("1", Txt(list.GetChild(0), 2));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J13_ItemsAndInventory()
    {
        // Bag items 2 and 4 start with one each, and items 1 and 3 start empty.
        PlayerPrefs.SetInt("P_I_ItemBag2", 1); PlayerPrefs.SetInt("P_I_ItemBag4", 1);
        Hud();
        PlayerControlller pc = Knight();
        // The gem/gold prefab: after CreateItem gets its id, the clone is expected to show that
        // item's sprite and play "pick" for the ruby or "gold" for gold.
        GameObject loot = Host.Prefab("ItemInven", typeof(SphereCollider), typeof(Animator), typeof(CreateItem));
        Host.Prefab("sprite", typeof(SpriteRenderer)).transform.parent = loot.transform;
        sound_item_inven sound = Host.Prefab("sound", typeof(sound_item_inven)).GetComponent<sound_item_inven>();
        sound.transform.parent = loot.transform;
        sound.audio_clip = new AudioClip { name = "pick" }; sound.gold_pick_clip = new AudioClip { name = "gold" };
        // For id 0 a plain prefab named after the item is cloned; otherwise id and amount are set
        // on loot's CreateItem before cloning, so each clone carries that pair.
        Func<string, int, int, GameObject> drop = (name, id, amount) =>
        {
            GameObject prefab = id > 0 ? loot : Host.Prefab(name, typeof(SphereCollider), typeof(Animator));
            prefab.tag = "PlayerItem";
            loot.GetComponent<CreateItem>().id = id; loot.GetComponent<CreateItem>().amount = amount;
            return (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(3, 0, 0), Quaternion.identity);
        };
        // Indexes below 10 read bag cells; 10 and above read inventory slots, with 10 being slot
        // 0.
        Func<int, int, string> txt = (i, child) => Txt(i < 10 ? bag.GetChild(i) : inv.listSlot.GetChild(i - 10), child);
        Host.Frame();
        Assert.Equal(new[] { "0", "1", "0", "1" }, new[] { txt(0, 1), txt(1, 1), txt(2, 1), txt(3, 1) });

        // Health, food and stone drops, two rubies (id 5, 2 and 3) and 10 gold (id 1).
        GameObject[] picked = { drop("health_item1", 0, 0), drop("food_item1", 0, 0), drop("stone", 0, 0), drop(null, 5, 2), drop(null, 1, 10), drop(null, 5, 3) };
        Host.Frame();
        Assert.Same(ruby, picked[3].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite);
        Assert.Equal("pick", picked[3].GetComponentInChildren<AudioSource>().oneShots[0].name);
        Assert.Equal("gold", picked[4].GetComponentInChildren<AudioSource>().oneShots[0].name);
        // Expected results: health raises bag item 1 to 1, food raises item 2 to 2, the rubies
        // stack into slot 0 as 5, gold takes slot 1 with 10, and slot 2 stays empty.
        foreach (GameObject item in picked) Enter(pc, item);
        Assert.Equal(1, PlayerPrefs.GetInt("P_I_ItemBag1"));
        Assert.Equal(new[] { "1", "2" }, new[] { txt(0, 1), txt(1, 1) });
        Assert.True(picked[0].GetComponent<Animator>().GetBool("get") && !picked[0].GetComponent<SphereCollider>().enabled);
        Assert.Equal(new[] { "5", "5", "1", "10", "0", "0" }, new[] { txt(10, 0), txt(10, 2), txt(11, 0), txt(11, 2), txt(12, 0), txt(12, 2) });
        Assert.Same(ruby, inv.listSlot.GetChild(0).GetChild(1).GetComponent<Image>().sprite);
        // Picked-up objects are expected to be destroyed within 1.1 s.
        Host.Run(1.1f);
        Assert.True(picked.All(p => p == null));

        btnPosition[] buttons = inv.listSlot.GetComponentsInChildren<btnPosition>();
        GameObject tip = buttons[0].disCription;
        // Selecting slot 0, at (100, 300), shows the tooltip offset by (20, 20), at (120, 320).
        EventSystem.current.SetSelectedGameObject(buttons[0].gameObject);
        Assert.True(tip.activeSelf && buttons[0].name.text == "Ruby");
        Assert.Equal(new Vector3(120, 320, 0), tip.transform.position);
        // Slot 1 is at x 1200, so the tooltip is expected at x 1000, 200 to the left, instead of
        // 1220.
        buttons[1].OnPointerEnter(null); // near the right edge: the tooltip flips left
        Assert.Equal(new Vector3(1000, 320, 0), tip.transform.position);
        buttons[2].OnSelect(null); // an empty slot
        Assert.False(tip.activeSelf);
        // Pointer down on a filled slot is expected to store its id and amount in the inventory
        // and open the use panel with btn_use selected.
        buttons[0].OnPointerDown(null);
        Assert.Equal(new[] { 5, 5 }, new[] { inv.idItem, inv.amount });
        Assert.True(buttons[0].btn_PanenUsing.activeSelf && Selected().name == "btn_use");

        Host.Run(4f); // hunger ticks at 5 s: 95 hunger, 95 stamina
        // Health is set to 60 so the gain shows; Q uses bag cell 0, the health item with value 10.
        pc.health = 60;
        Key(KeyCode.Q);
        Assert.Equal("0", txt(0, 1));
        Host.Run(4.5f);
        Assert.Equal(110, pc.health); // 5 x 10 over five ticks
        // 4.5 s into the item's 5 s cooldown, the icon fill is 4.5 / 5 = 0.9.
        Assert.Equal(0.9f, bag.GetChild(0).GetComponent<ItemBag>().icon.fillAmount, 2); // cooling down
        Host.Run(1f);
        Key(KeyCode.Q); // none left
        Host.Run(1f);
        Assert.Equal(110, pc.health);
        // G uses bag cell 1, the food; the stamina bar is expected to show hunger / 100, so 97
        // shows as 0.97.
        Key(KeyCode.G);
        Assert.Equal(97, pc.hungry);
        Assert.Equal(0.97f, GameObject.Find("stamina_bar").GetComponent<Image>().fillAmount, 3);
        Key(KeyCode.G); // cooling down
        Assert.Equal(1, PlayerPrefs.GetInt("P_I_ItemBag2"));
        // V uses bag cell 3, the speed item with id 4: its one unit is spent and walk speed
        // becomes 1.3 × startSpeed.
        Key(KeyCode.V);
        Assert.Equal(pc.startSpeed * 1.3f, pc.walkSpeed, 3);
        Assert.Equal(0, PlayerPrefs.GetInt("P_I_ItemBag4"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J14_HudPanels()
    {
        // At level 1, skill 7 (levelUnlock 1) would start listed until the test raises its
        // requirement.
        PlayerPrefs.SetInt("P_I_Level_1", 1);
        Hud();
        Host.BeginScene();
        GameObject player = Player(Vector3.zero), goblin = Make("goblin", typeof(BoxCollider));
        NcpNavigate smith = Get<NcpNavigate>("smith", typeof(Animator), typeof(NcpNavigate)), trader = Get<NcpNavigate>("trader", typeof(Animator), typeof(NcpNavigate));
        // Both NPCs point at the HUD's craft and shop panels; the test expects the smith to open
        // craft and the trader to open the shop.
        smith.Craft = trader.Craft = hud.Craft; smith.Shop = trader.Shop = hud.Shop; trader.i = 1;
        smith.imgHelp = Off("help_smith", null); trader.imgHelp = Off("help_trader", null);
        InteractAvailable sign = Get<InteractAvailable>("sign", typeof(InteractAvailable));
        sign.spriteHelp = Off("help_sign", null);
        Host.EndScene();
        Host.Frame();

        Key(KeyCode.B); // building not available yet
        Assert.False(hud.listBuilding.activeSelf);
        // Once btnBuild is shown, B toggles the building list.
        hud.btnBuild.SetActive(true);
        Key(KeyCode.B);
        Assert.True(hud.listBuilding.activeSelf);
        Key(KeyCode.B);
        Assert.False(hud.listBuilding.activeSelf);
        Key(KeyCode.I);
        Assert.True(hud.Inven.activeSelf);
        Assert.Same(hud.forcusInven, Selected());
        hud.description[0].SetActive(true);
        Key(KeyCode.I);
        Assert.False(AnyOn(hud.Inven, hud.description[0]));

        skills.listSkillInit[0].levelUnlock = 2; // the list is rebuilt from the level when the panel opens
        arrow.SetActive(true);
        Key(KeyCode.O);
        Assert.True(hud.Skill.activeSelf);
        Assert.False(AnyOn(skills.skillListWindow.transform.GetChild(0).gameObject, arrow));
        // M, P and F1 open map, story and guild; the guild panel takes the focus, and timeScale 0
        // pauses the game while they are open.
        Key(KeyCode.M); Key(KeyCode.P); Key(KeyCode.F1);
        Assert.True(On(hud.Map, hud.Story, hud.Guild));
        Assert.Same(hud.focusGuild, Selected());
        Assert.Equal(0, Time.timeScale);
        inv.isCraft = true;
        Key(KeyCode.Escape); // a craft in progress keeps the panels
        Assert.True(hud.Guild.activeSelf);
        inv.isCraft = false;
        Key(KeyCode.Escape);
        Assert.False(AnyOn(hud.Skill, hud.Map, hud.Story, hud.Guild));
        Assert.Equal(1, Time.timeScale);
        // The test expects ten HUD sounds from the key presses above; adding or removing a sound
        // in those handlers changes this count.
        Assert.Equal(10, hud.GetComponent<AudioSource>().oneShots.Count);

        Key(KeyCode.E); // no NPC near
        Assert.False(AnyOn(hud.Inven, hud.Craft, hud.Shop));
        // The untagged goblin does not count as the player.
        Enter(smith, goblin);
        Assert.False(smith.imgHelp.activeSelf);
        Enter(smith, player);
        // Entering is expected to set OpenCraft, show the help image and set the animator's
        // "state2".
        Assert.True(hud.OpenCraft && smith.imgHelp.activeSelf && smith.GetComponent<Animator>().GetBool("state2"));
        Key(KeyCode.E);
        Assert.True(On(hud.Inven, hud.Craft));
        Assert.Same(hud.forcusCraft, Selected());
        Enter(smith, player, true); // leaving with the craft panel open closes it
        Assert.False(hud.OpenCraft || AnyOn(hud.Craft, smith.imgHelp));
        Enter(smith, player);
        Key(KeyCode.E);
        Assert.True(hud.Craft.activeSelf);
        Key(KeyCode.E);
        Assert.False(AnyOn(hud.Inven, hud.Craft));
        Enter(smith, player, true);
        // At the trader, E is expected to open inventory and shop and close an open shop-buy
        // panel.
        Enter(trader, player);
        hud.pnShopBuy.SetActive(true);
        Key(KeyCode.E);
        Assert.True(On(hud.Inven, hud.Shop));
        Assert.False(hud.pnShopBuy.activeSelf);

        Host.Run(10.1f); // 10 s without the mouse
        Assert.True(!Cursor.visible && Cursor.lockState == CursorLockMode.Locked);
        // Any mouse movement is expected to show and unlock the cursor again.
        Input.SetAxis("Mouse X", 0.5f);
        Host.Frame();
        Assert.True(Cursor.visible && Cursor.lockState == CursorLockMode.None);

        Enter(sign, player);
        Assert.True(sign.spriteHelp.activeSelf);
        Enter(sign, player, true);
        Assert.False(sign.spriteHelp.activeSelf);

        // The small panel buttons: hover text, open/close, the item bar's teleport panel, scale-to-close.
        GameObject hover = Make("btn_hover", typeof(HoverShowText)), tip = Off("tip", hover.transform);
        OpenCloseUI openClose = Get<OpenCloseUI>("btn_open", typeof(OpenCloseUI));
        ItemBarUI bar = Get<ItemBarUI>("item_bar", typeof(ItemBarUI));
        UIScale scale = Get<UIScale>("btn_close", typeof(UIScale));
        openClose.objectOpen = Off("panel_open", null);
        bar.listItem = new[] { null, null, Off("tele_panel", null) };
        scale.panel = Make("panel_scaled");
        Host.Frame();
        // Each helper is opened and then closed below; UIScale.Close hides its panel by scaling it
        // to zero rather than deactivating it.
        hover.GetComponent<HoverShowText>().Show();
        openClose.OpenPanel();
        bar.OpenTeleUI();
        scale.Close();
        Assert.True(tip.activeSelf && openClose.objectOpen.activeSelf && bar.listItem[2].activeSelf);
        Assert.Equal(Vector3.zero, scale.panel.transform.localScale);
        hover.GetComponent<HoverShowText>().Hide();
        openClose.ClosePanel();
        bar.CloseTeleUI();
        Assert.False(tip.activeSelf || openClose.objectOpen.activeSelf || bar.listItem[2].activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J15_Teleport()
    {
        // Pad 3 starts unlocked from the save, and level 1 keeps the pads' teleport buttons
        // hidden.
        PlayerPrefs.SetInt("P_I_Tele3", 1);
        StaticClass.currentLevel = 1;
        Hud();
        Host.BeginScene();
        GameObject player = Player(Vector3.zero, typeof(PlayerTele)), goblin = Make("goblin", typeof(BoxCollider));
        PlayerTele tele = player.GetComponent<PlayerTele>();
        // Six destinations 100 units apart on x; OpenTele is expected to use index 0, at x 0, as
        // the main base.
        for (int i = 0; i < 6; i++) tele.telePosition[i] = new Vector3(100 * i, 0, 10);
        GameObject confirm = Make("TelePanel");
        // The confirm panel and the teleport menu are shown by scale, not by active state: scale
        // zero is hidden and scale one is shown.
        confirm.transform.localScale = Vector3.zero;
        TeleUI menu = Make("TeleMenu", typeof(TeleUI)).GetComponent<TeleUI>();
        Transform shown = menu.transform;
        shown.localScale = Vector3.zero;
        // Menu button n − 1 stands for teleport n, so the unlocked pad 3 shows listButton[2] and
        // unlocking pad 2 shows listButton[1].
        menu.listButton = Enumerable.Range(1, 5).Select(n => Off("btn_tele" + n, shown)).ToArray();
        UnlockTelePort[] pads = new UnlockTelePort[2];
        for (int i = 0; i < 2; i++)
        {
            pads[i] = Get<UnlockTelePort>("pad" + (i + 2), typeof(UnlockTelePort));
            pads[i].teleId = i + 2; pads[i].dropdownTele = menu.gameObject;
            pads[i].pointLight = Off("light", null); pads[i].btnTele = Ui("btn_tele", null);
        }
        SelectPosition home = Get<SelectPosition>("main_base", typeof(SelectPosition));
        home.dropdownTele = menu.gameObject;
        UnlockTutorial tutorial = Get<UnlockTutorial>("tutorial", typeof(UnlockTutorial));
        tutorial.btnTele = Off("btn_tele_bar", null);
        Host.EndScene();
        Host.Frame();
        Assert.True(pads[1].pointLight.activeSelf);
        Assert.False(AnyOn(pads[0].pointLight, pads[0].btnTele, pads[1].btnTele)); // the buttons wait for level 2
        Assert.Equal(new[] { false, false, true, false, false }, menu.listButton.Select(b => b.activeSelf));

        Enter(pads[0], goblin);
        Assert.Equal(0, PlayerPrefs.GetInt("P_I_Tele2"));
        // Only the player unlocks the pad: P_I_Tele2 is saved, its light and menu button come on,
        // and a log line is written.
        Enter(pads[0], player);
        Assert.Equal(1, PlayerPrefs.GetInt("P_I_Tele2"));
        Assert.True(On(pads[0].pointLight, menu.listButton[1]));
        Assert.Equal(" 传送已解锁", GameObject.Find("txt_log").GetComponent<Text>().text);
        // On an unlocked pad, E toggles the menu between scale one and scale zero.
        Key(KeyCode.E);
        Assert.Equal(Vector3.one, shown.localScale);
        Key(KeyCode.E);
        Assert.Equal(Vector3.zero, shown.localScale);
        Key(KeyCode.E);
        Enter(pads[0], player, true); // leaving hides it
        Assert.Equal(Vector3.zero, shown.localScale);
        Enter(pads[0], player);
        Key(KeyCode.E); // leaving reset it: the next press opens
        Assert.Equal(Vector3.one, shown.localScale);
        Enter(pads[0], player, true);

        shown.localScale = Vector3.one;
        // Choosing position 3 hides the menu, and the next frame moves the player to
        // telePosition[3], (300, 0, 10).
        menu.SelectPositon(3);
        Assert.Equal(Vector3.zero, shown.localScale);
        Host.Frame();
        Assert.Equal(new Vector3(300, 0, 10), player.transform.position);
        hud.OpenTele(); // back to the main base
        Host.Frame();
        Assert.Equal(new Vector3(0, 0, 10), player.transform.position);
        // TeleToMainBase is expected to show the confirm panel by scaling it to one.
        menu.TeleToMainBase();
        Assert.Equal(Vector3.one, confirm.transform.localScale);

        // The main base behaves like a pad: E opens the menu, and leaving hides it and resets the
        // toggle.
        Enter(home, player);
        Key(KeyCode.E);
        Assert.Equal(Vector3.one, shown.localScale);
        Enter(home, player, true);
        Assert.Equal(Vector3.zero, shown.localScale);
        Enter(home, player);
        Key(KeyCode.E); // leaving reset it: the next press opens
        Assert.Equal(Vector3.one, shown.localScale);
        // The tutorial trigger is expected to show the teleport button on the item bar.
        Enter(tutorial, player);
        Assert.True(tutorial.btnTele.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J16_Maps()
    {
        Host.BeginScene();
        Make("cInput", typeof(cInputDemoSetup));
        GameObject player = Player(new Vector3(65.04f, 0, 66));
        WorldMapButton button = Make("btn_world_map", typeof(WorldMapButton)).GetComponent<WorldMapButton>();
        WorldMap world = Off("world_map", null, typeof(WorldMap)).GetComponent<WorldMap>();
        button.world_map = world.gameObject;
        Toggle[] toggles = Enumerable.Range(0, 4).Select(i => Ui<Toggle>("toggle" + i, world.transform)).ToArray();
        GameObject[] layers = Enumerable.Range(0, 4).Select(i => Ui("layer" + i, world.transform)).ToArray();
        world.tg_npc = toggles[0]; world.tg_enemy = toggles[1]; world.tg_tele_port = toggles[2]; world.tg_land_name = toggles[3];
        world.des_npc = layers[0]; world.des_enemy = layers[1]; world.des_tele_port = layers[2]; world.des_land_name = layers[3];
        GameObject big = Make("big_map");
        Ui("map_image", big.transform); Ui("marker", big.transform, typeof(RectTransform));
        big.AddComponent<Bigmap>();
        ChangeFieldMiniMap mini = Make("minimap", typeof(ChangeFieldMiniMap)).GetComponent<ChangeFieldMiniMap>();
        mini.sld = Ui<Slider>("slider_minimap", null); mini.miniMap = Ui<Camera>("minimap_camera", null);
        Host.EndScene();
        Host.Frame();
        // With the player at (65.04, 0, 66), the marker is expected at (41, 41); the values are
        // compared as strings, so only the formatted text must match.
        RectTransform marker = (RectTransform)big.transform.GetChild(1);
        Assert.Equal(new Vector2(41, 41).ToString(), marker.anchoredPosition.ToString());

        // M opens the world map, and its button closes it.
        Key(KeyCode.M);
        Assert.True(world.gameObject.activeSelf);
        button.WorldMap_click();
        Assert.False(world.gameObject.activeSelf);
        Action[] clicks = { world.Tg_NPC_click, world.Tg_Enemy_click, world.Tg_Tele_click, world.Tg_Land_Name_click };
        // Each layer follows its toggle when that toggle's click handler runs: even-numbered
        // toggles are set on, odd-numbered off.
        for (int i = 0; i < 4; i++)
        {
            toggles[i].isOn = i % 2 == 0;
            clicks[i]();
            Assert.Equal(i % 2 == 0, layers[i].activeSelf);
        }

        Key(KeyCode.Tab); // the first press opens the map, already shown
        Input.Press(KeyCode.Tab);
        Host.Frames(4); // held: one toggle
        Input.Release(KeyCode.Tab);
        Assert.Equal(Vector3.zero, big.transform.localScale);
        // With the player at the origin, the marker's x is expected to become 21 after the next
        // frame.
        player.transform.position = Vector3.zero;
        Host.Frame();
        Assert.Equal(21f, marker.anchoredPosition.x, 3);
        Key(KeyCode.Tab); // reopens
        Assert.Equal(Vector3.one, big.transform.localScale);

        // A slider value of 0.4 is expected to give the minimap camera an orthographic size of 20.
        mini.sld.value = 0.4f;
        Host.Frame();
        Assert.Equal(20f, mini.miniMap.orthographicSize, 3);
        Assert.Empty(Host.Errors);
    }
}

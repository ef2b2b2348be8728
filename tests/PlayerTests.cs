using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>J8-J10: the player's spawn, its controller and its hits, on a level scene as the game scene wires it.</summary>
public class PlayerTests : GameTest
{
    const string PrefabPath = "characters/character_prefab/player_prefab/";
    /// <summary>
    /// Both sprites have the same name, so the armour skin check must compare by reference, not by
    /// name.
    /// </summary>
    readonly Sprite body = new Sprite { name = "body" }, armor2Body = new Sprite { name = "body" };
    SkillManager skills;
    StaminaCharacter stamina;
    ShowLog log;

    static GameObject Part(GameObject parent, string name, params Type[] types)
    {
        GameObject go = Make(name, types);
        go.transform.parent = parent.transform;
        return go;
    }
    static GameObject Off(GameObject parent, string name) { GameObject go = Part(parent, name); go.SetActive(false); return go; }
    static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
    /// <summary>
    /// Reads a non-public field by reflection. Renaming that field makes this throw instead of
    /// failing the assert.
    /// </summary>
    static T Private<T>(object o, string field) { return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o); }
    static int State(Component c) { return c.GetComponent<Animator>().GetInteger("state"); }
    /// <summary>
    /// Sends the trigger message directly, so no physics step or overlap is needed.
    /// </summary>
    static void Hit(Component hitbox, Component other) { hitbox.gameObject.SendMessage("OnTriggerEnter", other.GetComponent<Collider>()); }
    /// <summary>
    /// Holds the key for exactly one frame, so each call is a single press.
    /// </summary>
    static void Key(KeyCode key) { Input.Press(key); Host.Frame(); Input.Release(key); }
    /// <summary>
    /// Packs the pair as [time, damage], the float[] layout the status messages take.
    /// </summary>
    static float[] Dmg(float time, float damage) { return new[] { time, damage }; }

    /// <summary>The level scene around the players: key bindings, terrain, the HUD (health bars, stamina, log, skill
    /// bar, inventory, level bar, quest list), the item table, the arena and its gate, the 2nd player's listener.</summary>
    void Level()
    {
        // Only fills in a character when none is saved, so a test that saved one keeps it.
        if (!PlayerPrefs.HasKey("P_S_Player1")) PlayerPrefs.SetString("P_S_Player1", "1");
        Host.BeginScene();
        Make("cInput", typeof(cInputDemoSetup));
        EventSystem.current = Make("EventSystem").AddComponent<EventSystem>();
        Terrain.activeTerrain = Make("Terrain").AddComponent<Terrain>();
        Make("hurt_canvas", typeof(Animator));
        Make("Listener");
        GameObject hud = Make("Canvas");
        foreach (string p in new[] { "1", "2" })
        {
            Part(hud, "health_bar_player_" + p, typeof(Image));
            Part(hud, "txt_health_current_player_" + p, typeof(Text));
            Part(hud, "txt_health_start_player_" + p, typeof(Text));
        }
        stamina = Part(hud, "stamina", typeof(StaminaCharacter)).GetComponent<StaminaCharacter>();
        stamina.staminaBar = Part(hud, "stamina_bar", typeof(Image)).GetComponent<Image>();
        Part(hud, "stamina_p2", typeof(StaminaCharacterP2)).GetComponent<StaminaCharacterP2>().staminaBar = Part(hud, "stamina_bar_p2", typeof(Image)).GetComponent<Image>();
        log = Part(hud, "log", typeof(ShowLog)).GetComponent<ShowLog>();
        log.txtLog = Part(hud, "txt_log", typeof(Text)).GetComponent<Text>();

        Item_Data items = Make("Item_Data", typeof(Item_Data)).GetComponent<Item_Data>();
        items.item_ring_set.Add(new Item_Data.Item { item_ID = 101, damage = 2, health = 5, armor = 3 });
        items.item_gold[0] = new Item_Data.Item { item_Type = Itemtype.Gold }; // the engine fills the array's entry: id 0

        skills = Part(hud, "SkillCanvas", typeof(SkillManager)).GetComponent<SkillManager>();
        skills.pnskillPlayer1 = Part(skills.gameObject, "pnSkillPlayer");
        // Two rows of three slots, each with child 1 as its fill image. Row 0, slot 1, fill is
        // skill 2's cooldown bar.
        for (int r = 0; r < 2; r++)
        {
            GameObject row = Part(skills.pnskillPlayer1, "row");
            for (int i = 0; i < 3; i++) { GameObject s = Part(row, "slot"); Part(s, "bg"); Part(s, "fill", typeof(Image)); }
        }
        skills.skillListWindow = Part(skills.gameObject, "skill_list");
        for (int i = 0; i < 3; i++) { GameObject e = Part(skills.skillListWindow, "entry", typeof(Button)); Part(e, "icon", typeof(Image)); Part(e, "frame"); Part(e, "id", typeof(Text)); }
        skills.pnPlayerID = Part(skills.gameObject, "pnPlayerID");
        // One cooldown entry per skill slot, so the length must match the three slots.
        skills.t1 = new float[3];
        skills.st1 = new float[3];
        skills.listSkillInit.Add(new SkillCharactors { ID = 7, playerID = 1, cooldown = 4, levelUnlock = 1 });
        skills.listSkillInit.Add(new SkillCharactors { ID = 8, playerID = 1, cooldown = 2, levelUnlock = 1 });

        Inventory inv = Part(hud, "Inventory", typeof(Inventory)).GetComponent<Inventory>();
        inv.listSlot = Part(hud, "slots").transform;
        inv.bag = Part(hud, "bag").transform;
        inv.txtHealth = Part(hud, "txt_hp", typeof(Text)).GetComponent<Text>();
        inv.txtDamage = Part(hud, "txt_damage", typeof(Text)).GetComponent<Text>();
        inv.txtArmor = Part(hud, "txt_armor", typeof(Text)).GetComponent<Text>();
        Part(hud, "HUD", typeof(AudioSource), typeof(OpenListBuilding)).GetComponent<OpenListBuilding>().OpenCraft = false;
        LevelCharacter level = Part(hud, "level", typeof(Image), typeof(LevelCharacter)).GetComponent<LevelCharacter>();
        // 39 levels at 1000 experience each, so the level bar never runs past its table.
        level.arrayExp = Enumerable.Repeat(1000, 39).ToArray();
        level.txt_level_player = Part(hud, "txt_level", typeof(Text)).GetComponent<Text>();
        level.level_up_canvas_p1 = Off(hud, "level_up");

        DataQuestConver quests = Make("quests", typeof(DataQuestConver)).GetComponent<DataQuestConver>();
        // Three quests, ids 0-2, each with one entry in the quest list.
        quests.lQuest = Enumerable.Range(0, 3).Select(i => new Quest { id = i }).ToList();
        quests.listQuest = Part(hud, "quest_list");
        for (int i = 0; i < 3; i++) Part(quests.listQuest, "quest");
        Make("arena", typeof(SpawnArenaSauNha));
        Make("gate", typeof(Animator), typeof(MainGateBase));
        Host.EndScene();
    }

    /// <summary>A character's prefab under player_prefab/id: child 0 the attack point, child 1 the effect anchor, then
    /// the status icons, fire and blood effects and the sprite body; skills 1-3 as PlayerSkill lists them.</summary>
    GameObject Prefab(string id, string hero, int character)
    {
        GameObject p = Host.Prefab(id, typeof(BoxCollider), typeof(Rigidbody), typeof(Animator), typeof(PlayerSkill), typeof(PlayerTele), typeof(PlayerControlller));
        p.tag = "Player";
        // Order matters: child 0 is the attack point and child 1 the effect anchor, which the
        // armour effect is parented under.
        Part(p, "attack_point"); Part(p, "effect_point");
        PlayerControlller pc = p.GetComponent<PlayerControlller>();
        pc.name_character = hero; pc.character = character; pc.startDamage = 10; pc.health_start = 10; pc.startSpeed = 5;
        pc.stunIcon = Off(p, "stun");
        pc.confuseIcon = Part(p, "confuse", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        pc.slowIcon = Part(p, "slow", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        foreach (Renderer r in new Renderer[] { pc.confuseIcon, pc.slowIcon }) { ((SpriteRenderer)r).sprite = new Sprite { name = "icon" }; r.enabled = false; }
        pc.fire_hurt_GO = Off(p, "fire");
        pc.blood_GO = new[] { Off(p, "blood"), Off(p, "blood"), Off(p, "blood"), Off(p, "blood") };
        Part(p, "body", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = body;
        pc.levelUpGO = Host.Prefab("fx_level_up");
        pc.fx_change_armor = Host.Prefab("fx_change_armor");
        PlayerSkill ps = p.GetComponent<PlayerSkill>();
        // The third skill has no prefab, so skill 3 plays its animation but spawns nothing.
        ps.types_skill = new[] { PlayerSkill.types.position_player, PlayerSkill.types.distance_player, PlayerSkill.types.position_getchild_0_player };
        ps.skill_character = new[] { Host.Prefab("quake", typeof(BoxCollider), typeof(PrefabSkillEffect)), Host.Prefab("charge"), null };
        ps.buff_skill = new PlayerSkill.buff[3];
        // Registered under the character id, so the spawner's load by saved character finds it.
        Resources.Register(PrefabPath + id, p);
        return p;
    }

    static PlayerControlller[] Players() { return GameObject.FindGameObjectsWithTag("Player").Select(g => g.GetComponent<PlayerControlller>()).ToArray(); }
    static void NoErrors() { Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors)); }

    /// <summary>The level's spawner, as the scene places it, run until its player has started.</summary>
    static PlayerControlller[] Spawn()
    {
        Make("spawn", typeof(SpawnPlayer)).transform.position = new Vector3(50, 0, 20);
        // 0.54 s covers the spawner's delay: nothing exists at 0.48 s and the player exists by
        // 0.54 s.
        Host.Run(0.54f);
        return Players();
    }

    [Theory]
    [InlineData(typeof(SpawnPlayer), false, false, 1)]   // first level: the fixed start point; no saved character: "1"
    [InlineData(typeof(SpawnPlayer), false, true, 3)]    // two players, later level: the spawner's place
    [InlineData(typeof(SpawnPlayer), true, false, 1)]    // DLC: always the spawner's place
    [InlineData(typeof(DLCSpawnPlayer), true, false, 1)] // no saved character: "1"
    [InlineData(typeof(DLCSpawnPlayer), true, true, 2)]
    public void J8_PlayerSpawn(Type spawner, bool dlc, bool two, int level)
    {
        // Without this flag the level loads "Out" and no player spawns.
        PlayerPrefs.SetInt("MuaGame", 1);
        PlayerPrefs.SetString("P_S_Player2", "2");
        StaticClass.dlc = dlc;
        StaticClass.is2Player = two;
        StaticClass.currentLevel = level;
        Prefab("1", "knight", 1);
        Prefab("2", "viking", 2);
        Level();
        Host.Frame();
        // Level() saved "1" for player one, so it is removed here to test the spawner's default
        // when nothing is saved.
        if (!two) PlayerPrefs.DeleteKey("P_S_Player1");

        Make("spawn", spawner).transform.position = new Vector3(50, 0, 20);
        Host.Run(0.48f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Player"));
        Host.Run(0.06f);
        PlayerControlller[] players = Players();
        Assert.Equal(two ? new[] { "1(Clone)", "2(Clone)" } : new[] { "1(Clone)" }, players.Select(p => p.gameObject.name));
        // From level 2 on, or in a DLC level with the plain spawner, players stand at the spawner.
        // Otherwise they stand at the fixed start (0, -18).
        Vector3 at = level >= 2 || (dlc && spawner == typeof(SpawnPlayer)) ? new Vector3(50, 0, 20) : new Vector3(0, 0, -18);
        foreach (PlayerControlller p in players)
        {
            Assert.Equal(at.x, p.transform.position.x);
            Assert.Equal(at.z, p.transform.position.z);
            // Spawned players are tilted 35 degrees about x.
            Assert.Equal(35f, p.transform.rotation.eulerAngles.x, 3);
            Assert.Equal(!dlc, p.GetComponent<PlayerTele>().enabled);
        }
        Assert.False(players[0].isPlayer2);
        Assert.Equal("26", Get<Text>("txt_health_start_player_1").text); // level 1 (the level bar's default) of character 1
        if (two)
        {
            Assert.True(players[1].isPlayer2);
            Assert.Equal("_P2", players[1].subPlayerControl);
            Assert.Equal("20", Get<Text>("txt_health_start_player_2").text); // character 2 has no level saved
            Assert.Equal(1f, Get<Image>("stamina_bar_p2").fillAmount);

            // a ranged player two sidesteps at a third of its speed on its own back-attack key, not on player one's
            players[1].isRangeChar = true;
            Input.SetAxis("Horizontal_P2", 1);
            Input.Press(KeyCode.Space);
            Host.Frames(2);
            // Space is player one's key, so player two keeps its full walk speed here.
            Assert.Equal(players[1].walkSpeed, players[1].GetComponent<Rigidbody>().velocity.x, 3);
            Input.Release(KeyCode.Space);
            Input.Press(KeyCode.RightControl);
            Host.Frames(2);
            Assert.Equal(players[1].walkSpeed / 3, players[1].GetComponent<Rigidbody>().velocity.x, 3);
        }
        NoErrors();
    }

    [Fact]
    public void J9_PurchaseCheck()
    {
        Prefab("1", "knight", 1);
        Level();
        Spawn();
        // No purchase flag was saved in this test, so the level loads "Out" and no player is left.
        Assert.Equal(new[] { "Out" }, Application.Loads);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Player"));
    }

    [Fact]
    public void J9_PlayerController()
    {
        PlayerPrefs.SetInt("MuaGame", 1);
        PlayerPrefs.SetInt("P_I_Level_1", 3);
        PlayerPrefs.SetInt("P_I_Armor1", 2);          // the second armour skin
        PlayerPrefs.SetInt("P_I_Item1_Player1", 101); // a ring: damage 2, health 5, armor 3
        PlayerPrefs.SetInt("P_I_Skill1_Player1", 7);  // knight skills 1 and 2
        PlayerPrefs.SetInt("P_I_Skill2_Player1", 8);
        PlayerPrefs.SetInt("P_I_Pet", 1);                 // a pet bought, none in this scene
        Resources.Register("characters/player/knight/knight_art/knight_art_2/body", armor2Body);
        Prefab("1", "knight", 1);
        Level();
        PlayerControlller pc = Spawn()[0];
        PlayerSkill ps = pc.GetComponent<PlayerSkill>();
        Rigidbody rig = pc.GetComponent<Rigidbody>();
        Host.Run(0.4f);
        Assert.Empty(Application.Loads);                  // behind the purchase check
        // level 3, skin 2 (+7, +40), the ring: damage 3 + 10 + 2 + 7, health 18 + 10 + 5 + 40, armor 1 + 3
        Assert.Equal(22f, pc.damage);
        Assert.Equal(73f, pc.health);
        Assert.Equal(4, pc.armor);
        Assert.Equal("73", Get<Text>("txt_health_current_player_1").text);
        Assert.Equal("4", Get<Text>("txt_armor").text);
        Assert.Equal("fx_change_armor(Clone)", pc.transform.GetChild(1).GetChild(0).gameObject.name);
        Assert.Same(armor2Body, pc.transform.FindChild("body").GetComponent<SpriteRenderer>().sprite);

        Input.SetAxis("Horizontal", -1);
        Host.Frames(2);
        Assert.Equal(1, State(pc));
        Assert.Equal(-5f, rig.velocity.x, 3);
        // Moving left mirrors the sprite: a scale of 1.2 becomes -1.2.
        Assert.Equal(-1.2f, pc.transform.localScale.x);
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 1);
        Host.Frames(2);
        Assert.Equal(13, State(pc));
        Assert.Equal(5f, rig.velocity.z, 3);
        Key(KeyCode.Mouse0);
        Assert.True(pc.GetComponent<Animator>().GetBool("attack2"));
        Key(KeyCode.Space);
        Assert.Equal(9, State(pc));

        // dash: 1 stamina and 1 hunger, then 1.5 s before the next
        Key(KeyCode.Mouse1);
        Assert.True(pc.GetComponent<Animator>().GetBool("move_down"));
        Assert.Equal(0.99f, stamina.staminaBar.fillAmount, 3);
        Assert.Equal(99, pc.hungry);
        Key(KeyCode.Mouse1);
        Assert.Equal(0.99f, stamina.staminaBar.fillAmount, 3);
        Host.Run(1.6f);
        Input.Press(KeyCode.Mouse1);
        Host.Frame(0.01f);                                // a frame without a physics step: dashes at the next
        Input.Release(KeyCode.Mouse1);
        Host.Frame();
        Assert.Equal(0.98f, stamina.staminaBar.fillAmount, 3);
        Input.SetAxis("Vertical", 0);

        // skill 1 (id 7: position_player) and skill 2 (id 8: distance_player); the animation events spawn them and start the cooldown
        Key(KeyCode.Alpha1);
        Assert.Equal(7, State(pc));
        ps.Action_Skill();
        pc.CoolDownSkill();
        Assert.Equal(pc.transform.position, GameObject.Find("quake(Clone)").transform.position);
        Key(KeyCode.Alpha2);
        Assert.Equal(8, State(pc));
        ps.Action_Skill();
        pc.CoolDownSkill();
        Assert.Equal(pc.transform.position.x - 6, GameObject.Find("charge(Clone)").transform.position.x, 3);
        // Skill id 8's cooldown of 2 s is stored in its slot.
        Assert.Equal(2f, skills.t1[1], 1);
        Host.Run(1f);
        Key(KeyCode.Alpha2);                              // still cooling down
        Assert.NotEqual(8, State(pc));
        // After 1 s of the 2 s cooldown the bar of row 0, slot 1 is half full.
        Assert.Equal(0.5f, skills.pnskillPlayer1.transform.GetChild(0).GetChild(1).GetChild(1).GetComponent<Image>().fillAmount, 1);
        Host.Run(1f);
        Key(KeyCode.Alpha2);
        Assert.Equal(8, State(pc));
        NoErrors();
    }

    [Fact]
    public void J9_PlayerDamageStatusBuffsHunger()
    {
        // Writes the first play's save, so the level and skin defaults below come from it.
        Make("menu", typeof(InitializePlayerPrefs));      // the first play's save (P_I_Armor 101: an item, not a skin)
        Host.Frame();
        PlayerPrefs.SetString("P_S_Player1", "1");         // as the character choice writes it
        PlayerPrefs.SetInt("MuaGame", 1);
        Prefab("1", "knight", 1);
        Level();
        PlayerControlller pc = Spawn()[0];
        GameObject p = pc.gameObject;
        Rigidbody rig = p.GetComponent<Rigidbody>();
        Host.Run(1.5f);                                   // level 1, skin 1: health 26, damage 13, armor 1, speed 5.01
        // 26 - 10 = 16 health, or 16/26 on the bar.
        p.SendMessage("Hurt", Dmg(0, 10));                // through armor 1: 10
        Assert.Equal(16f, pc.health);
        Assert.Equal(16f / 26, Get<Image>("health_bar_player_1").fillAmount, 3);
        Assert.Equal("16", Get<Text>("txt_health_current_player_1").text);
        Assert.True(Get<Animator>("hurt_canvas").GetBool("hurt_canvas"));
        Assert.True(pc.blood_GO[0].activeSelf);
        Host.Frame();
        Assert.Equal(2, State(pc));
        p.SendMessage("TakeDamage", 3);                   // as EnemyDamage sends it
        // 16 - 3 - 1 = 12.
        p.SendMessage("Stun", Dmg(2, 0));                 // no damage still costs 1
        Assert.Equal(12f, pc.health);
        Assert.True(pc.stunIcon.activeSelf);
        Host.Frame();
        Assert.Equal(3, State(pc));
        // The stun lasts 2 s, so its icon is off after that.
        Host.Run(2f, 0.25f);
        Assert.False(pc.stunIcon.activeSelf);
        p.SendMessage("ChangeStun", 0.5f);                // EnemyDamage's stun
        Assert.True(p.GetComponent<Animator>().GetBool("is_stun"));

        p.SendMessage("Slow", Dmg(3, 0));
        p.SendMessage("Confuse", Dmg(4, 0));
        Assert.Equal(11f, pc.health);
        Assert.True(pc.slowIcon.enabled && pc.confuseIcon.enabled);
        Input.SetAxis("Horizontal", 1);
        Host.Frames(2);
        Assert.Equal(-5.01f / 3, rig.velocity.x, 3);     // a third of the speed, mirrored
        Host.Run(4.5f, 0.25f);
        Assert.Equal(5.01f, rig.velocity.x, 3);
        Assert.False(pc.slowIcon.enabled || pc.confuseIcon.enabled);
        Assert.Equal(95, pc.hungry);                      // the first hunger tick, 5 s after Start
        Assert.Equal(0.95f, stamina.staminaBar.fillAmount, 3);
        Assert.Equal(13f, pc.damage);

        p.SendMessage("Fire", Dmg(0, 2));
        p.SendMessage("Fire", Dmg(0, 2));                 // already burning: ignored
        // 11 - 2 = 9. The second burn adds no damage.
        Assert.Equal(9f, pc.health);
        Assert.True(pc.fire_hurt_GO.activeSelf);
        Host.Run(5f, 0.5f);
        // 9 - 3 × 2 = 3 over the 5 s.
        Assert.Equal(3f, pc.health);                      // three more burns
        Assert.False(pc.fire_hurt_GO.activeSelf);

        pc.BuffArmor();
        p.SendMessage("Hurt", Dmg(0, 10));
        // The armour buff takes the whole 10, so health stays at 3.
        Assert.Equal(3f, pc.health);
        pc.BuffHealth();
        Assert.Equal(26f, pc.health);                     // +100, up to the full 26
        pc.BuffDamage();
        pc.BuffDamage();                                  // again while it lasts: still +50, and gone after
        pc.BuffSpeed();
        // 13 + 50 = 63. The second damage buff does not stack.
        Assert.Equal(63f, pc.damage);
        Assert.Equal(5.01f * 1.3f, pc.walkSpeed, 3);
        Host.Run(10f, 0.5f);
        Assert.Equal(13f, pc.damage);
        Assert.Equal(5.01f, pc.walkSpeed, 3);
        p.SendMessage("Hurt", Dmg(0, 10));
        // With the armour buff gone, 26 - 10 = 16.
        Assert.Equal(16f, pc.health);

        pc.hungry = 78;
        Host.Run(42f, 0.5f);                              // the next tick, 65 s after Start: 73, a tenth off
        Assert.Equal(12f, pc.damage);
        pc.hungry = 95;                                   // food: 90 at the next tick, full damage again
        Host.Run(60f, 0.5f);
        Assert.Equal(13f, pc.damage);
        pc.hungry = 50;
        // 50 drops to 45 at the tick. 13 × 0.75 = 9.75, shown as 10.
        Host.Run(60f, 0.5f);                              // below 50, a quarter off
        Assert.Equal(45, pc.hungry);
        Assert.Equal(10f, pc.damage);
        NoErrors();
    }

    [Theory]
    [InlineData(false, 1, 0f, -18f)]
    [InlineData(false, 3, 130f, 109f)]
    [InlineData(true, 1, 0f, 0f)]                         // DLC: the level is loaded again
    public void J9_PlayerDeath(bool dlc, int level, float x, float z)
    {
        PlayerPrefs.SetInt("MuaGame", 1);
        PlayerPrefs.SetInt("P_I_Money", 500);
        PlayerPrefs.SetInt("P_I_Exp_Player_1", 50);
        StaticClass.dlc = dlc;
        StaticClass.currentLevel = level;
        Application.SetLoadedLevel("dlcScene1");
        Prefab("1", "knight", 1);
        Level();
        PlayerControlller pc = Spawn()[0];
        Host.Run(1.5f);
        pc.gameObject.SendMessage("Hurt", Dmg(0, 999));
        Assert.Equal(4, State(pc));
        Assert.False(pc.GetComponent<Collider>().enabled);
        // Dying costs 150 of 500 money and 30 of 50 experience.
        Assert.Equal(350, PlayerPrefs.GetInt("P_I_Money"));
        Assert.Equal(20, PlayerPrefs.GetInt("P_I_Exp_Player_1"));
        // The log line is checked character for character, so changing the text breaks this
        // assert.
        Assert.Equal("你失去了$150 30xp", log.txtLog.text);
        Assert.True(StaticClass.game_over);
        pc.gameObject.SendMessage("Hurt", Dmg(0, 999));   // dead already: no second loss
        Assert.Equal(350, PlayerPrefs.GetInt("P_I_Money"));
        // 2.04 s covers removing the dead player and spawning the next one.
        Host.Run(2.04f);
        Assert.True(pc == null);
        if (dlc)
        {
            Assert.Equal(new[] { "dlcScene1" }, Application.Loads);
        }
        else
        {
            PlayerControlller next = GameObject.FindWithTag("Player").GetComponent<PlayerControlller>();
            Assert.Equal(x, next.transform.position.x);
            Assert.Equal(z, next.transform.position.z);
            // The new player starts at the full 26 health of level 1.
            Assert.Equal(26f, next.health);
        }
        NoErrors();
    }

    /// <summary>A melee enemy (float[] typed messages) laid out as its prefab: child 0 the health bar, 2 the damage-number anchor.</summary>
    static Enemy Grunt(GameObject number)
    {
        Host.BeginScene();
        GameObject go = Make("grunt", typeof(Animator), typeof(NavMeshAgent), typeof(Rigidbody), typeof(BoxCollider), typeof(AudioSource), typeof(Enemy));
        go.tag = "Enemy";
        // Placed 3 units from the fixed start point (0, -18).
        go.transform.position = new Vector3(3, 0, -18);
        GameObject bar = Part(go, "bar");
        Part(bar, "back"); Part(bar, "fill");
        bar.AddComponent<Enemyhealth>();
        Part(go, "muzzle"); Part(go, "anchor");
        Enemy e = go.GetComponent<Enemy>();
        e.point_health = number;
        e.stun_GO = Off(go, "stun"); e.slow_GO = Off(go, "slow"); e._confuse_GO = Off(go, "confuse"); e.trigger_damage_confuse = Off(go, "confuse_hit");
        // Empty arrays, so the grunt's hit effects have nothing to show.
        e.blood_GO = new GameObject[0]; e.slash_GO = new GameObject[0];
        Host.EndScene();
        return e;
    }

    /// <summary>A ranged enemy of the AIStateInterface kind (Stunned, Confuse, Slow(int), TakeDamage(int)).</summary>
    static IntelEnemy Mage(float x)
    {
        Host.BeginScene();
        GameObject go = Make("mage", typeof(Animator), typeof(NavMeshAgent), typeof(BoxCollider), typeof(IntelEnemy));
        go.tag = "Enemy";
        go.transform.position = new Vector3(x, 0, -18);
        IntelEnemy e = go.GetComponent<IntelEnemy>();
        e.startHealth = 50;
        e.itemDrop = new GameObject[0];
        e.stunSprite = Off(go, "stun"); e.confuseSprite = Off(go, "confuse"); e.slowSprite = Off(go, "slow");
        Host.EndScene();
        return e;
    }

    [Fact]
    public void J10_PlayerHits()
    {
        PlayerPrefs.SetInt("MuaGame", 1);
        PlayerPrefs.SetInt("P_I_Skill1_Player1", 7);
        PlayerPrefs.SetInt("P_I_Skill3_Player1", 9);
        GameObject prefab = Prefab("1", "knight", 1);
        Part(prefab, "sword", typeof(BoxCollider), typeof(MeleeAttackEnemy));
        PlayerAttack fist = Part(prefab, "fist", typeof(BoxCollider), typeof(PlayerAttack)).GetComponent<PlayerAttack>();
        fist.stunEffect = fist.confuseEffect = fist.slowEffect = true;
        Host.MakeAsset(prefab);
        PlayerSkill skill = prefab.GetComponent<PlayerSkill>();
        skill.attack_normal = Host.Prefab("bolt", typeof(BoxCollider), typeof(WeaponAttackEnemy));
        skill.attack_normal.GetComponent<WeaponAttackEnemy>().type_action = WeaponAttackEnemy.types.Stun;
        skill.attack_normal.GetComponent<WeaponAttackEnemy>().destroy_this = true;
        PrefabSkillEffect quake = skill.skill_character[0].GetComponent<PrefabSkillEffect>();
        quake.stunEffect = quake.destroyOnTouch = true;
        Level();
        PlayerControlller pc = Spawn()[0];
        PlayerSkill ps = pc.GetComponent<PlayerSkill>();
        Host.Run(1.5f);                                   // damage 13
        Enemy grunt = Grunt(Host.Prefab("number"));
        IntelEnemy mage = Mage(6), mage2 = Mage(9);
        GameObject wall = Make("wall", typeof(BoxCollider), typeof(Animator), typeof(Construction));
        // The wall is marked by this tag.
        wall.tag = "建造";
        Host.Frame();

        // the sword's typed message (Hurt): damage 13 plus 0-5
        Hit(pc.transform.FindChild("sword"), grunt);
        // The grunt starts at 100 health, so this is the damage dealt.
        float dealt = 100 - Private<float>(grunt, "_health");
        Assert.InRange(dealt, 13, 18);
        // The damage number's z scale carries the damage dealt.
        Assert.Equal(dealt, GameObject.Find("number(Clone)").transform.localScale.z);
        // The terrain is not tagged as an enemy, so this hit leaves the grunt's health unchanged.
        Hit(pc.transform.FindChild("sword"), Terrain.activeTerrain.gameObject.AddComponent<BoxCollider>()); // not an enemy: nothing

        // the ranged normal attack (animation event): a bolt with the player's damage, typed Stun
        ps.Attack_Normal();
        WeaponAttackEnemy bolt = GameObject.Find("bolt(Clone)").GetComponent<WeaponAttackEnemy>();
        Assert.Equal(13f, bolt.damage);
        Hit(bolt, grunt);
        Assert.InRange(100 - Private<float>(grunt, "_health") - dealt, 13, 18);
        Assert.True(grunt.stun_GO.activeSelf);
        Host.Frame();
        // With destroy_this set, the bolt is gone the frame after it hits.
        Assert.True(bolt == null);
        ps.Attack_Normal();
        Hit(GameObject.Find("bolt(Clone)").GetComponent<WeaponAttackEnemy>(), wall.GetComponent<Construction>());
        // The wall starts at 20 health and takes the same 13-18 as an enemy.
        Assert.InRange(20 - Private<float>(wall.GetComponent<Construction>(), "health"), 13, 18);

        // the fist: damage as an int, then stun, confuse and slow
        Hit(pc.transform.FindChild("fist"), mage);
        // 50 - 13 = 37: the fist deals the player's damage with no 0-5 extra.
        Assert.Equal(37f, Private<float>(mage, "currentHealth"));
        Assert.True(mage.stunSprite.activeSelf);
        Assert.True(mage.confuseSprite.activeSelf);
        Assert.True(mage.slowSprite.activeSelf);
        Assert.Equal(1.8f, mage.GetComponent<NavMeshAgent>().speed, 3);

        // skill 1 spawns the quake (PrefabSkillEffect: stun); skill 3's slot is empty: nothing spawns
        Key(KeyCode.Alpha1);
        ps.Action_Skill();
        GameObject spawned = GameObject.Find("quake(Clone)");
        Hit(spawned.transform, mage2);
        Assert.True(mage2.stunSprite.activeSelf);
        Host.Frame();
        // With destroyOnTouch set, the quake is gone the frame after its hit.
        Assert.True(spawned == null);
        Key(KeyCode.Alpha3);
        // Skill 3 still plays its animation, state 10, though its slot spawns nothing.
        Assert.Equal(10, State(pc));
        ps.Action_Skill();

        // a timed effect that touches nothing is still gone after its time
        quake.DestroyAfterSecond = 1;
        GameObject lone = UnityEngine.Object.Instantiate(quake.gameObject);
        // 1.1 s is past the 1 s limit, so the lone copy is destroyed even though it touched
        // nothing.
        Host.Run(1.1f);
        Assert.True(lone == null);
        NoErrors();
    }
}

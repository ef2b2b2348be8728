using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J34-J38: bombers, critters, enemy towers, enemy bars, spawners.</summary>
public class SpawnerTests : GameTest
{
    // ---- scene helpers ------------------------------------------------------------------------

    static GameObject Player(float x, float z)
    {
        GameObject p = Make("Player", typeof(BoxCollider));
        p.tag = "Player";
        p.transform.position = new Vector3(x, 0, z);
        return p;
    }

    static GameObject Tagged(GameObject go, string tag) { go.tag = tag; return go; }
    static GameObject Wolf() { return Tagged(Make("Wolf", typeof(BoxCollider)), "Enemy"); }
    static GameObject Child(GameObject parent, string name, params System.Type[] types)
    {
        GameObject c = Make(name, types);
        c.transform.parent = parent.transform;
        return c;
    }
    static GameObject Asset(string name, string tag, params System.Type[] types) { return Tagged(Host.Prefab(name, types), tag); }
    static T Spawner<T>(string name) where T : Component { return Make(name, typeof(BoxCollider), typeof(T)).GetComponent<T>(); }
    static void Enter(Component trigger, GameObject who) { trigger.gameObject.SendMessage("OnTriggerEnter", who.GetComponent<Collider>()); }
    static void Exit(Component trigger, GameObject who) { trigger.gameObject.SendMessage("OnTriggerExit", who.GetComponent<Collider>()); }
    static GameObject[] All(string tag) { return GameObject.FindGameObjectsWithTag(tag); }
    static int State(Component c) { return c.GetComponent<Animator>().GetInteger("state"); }

    /// <summary>The HUD texts: ShowText, ShowLog, ShowTutorial (their instances are set in Start/Awake).</summary>
    static void Hud()
    {
        Make("ShowText", typeof(ShowText)).GetComponent<ShowText>().txtLog = ShowTextLabel = Make("Label", typeof(Text)).GetComponent<Text>();
        Make("ShowLog", typeof(ShowLog)).GetComponent<ShowLog>().txtLog = Make("Label", typeof(Text)).GetComponent<Text>();
        Make("ShowTutorial", typeof(ShowTutorial)).GetComponent<ShowTutorial>().txtLog = Make("Label", typeof(Text)).GetComponent<Text>();
    }
    static Text ShowTextLabel;

    /// <summary>DataQuestConver with quests 0..14, those given in progress (step 1 saved), and its three list slots.</summary>
    static Quest Quests(params int[] inProgress)
    {
        foreach (int i in inProgress) PlayerPrefs.SetInt("P_I_Quest_Step" + i, 1);
        GameObject list = Make("ListQuest");
        for (int s = 0; s < 3; s++)
        {
            GameObject slot = Child(list, "Slot" + s);
            Child(slot, "Name", typeof(Text)); Child(slot, "Count", typeof(Text));
        }
        Host.BeginScene();
        DataQuestConver d = Make("Quests").AddComponent<DataQuestConver>();
        d.listQuest = list;
        d.lQuest = Enumerable.Range(0, 15).Select(i => new Quest { id = i, requierNumber = 5 }).ToList();
        Host.EndScene();
        return d.lQuest[inProgress[0]];
    }

    static LevelCharacter Level()
    {
        LevelCharacter l = Make("Level", typeof(Image), typeof(LevelCharacter)).GetComponent<LevelCharacter>();
        l.arrayExp = new[] { 100, 200 };
        l.txt_level_player = Make("LevelText", typeof(Text)).GetComponent<Text>();
        return l;
    }

    static SuicidalEnemy Bomber(float x)
    {
        GameObject b = Tagged(Make("Bomber", typeof(Animator), typeof(NavMeshAgent), typeof(BoxCollider)), "Enemy");
        b.transform.position = new Vector3(x, 0, 0);
        b.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        SuicidalEnemy s = b.AddComponent<SuicidalEnemy>();
        s.BarEnergy = Child(Child(b, "Energy", typeof(SuicidalEnergyEnemy)), "Bar", typeof(SpriteRenderer));
        s.blood_GO = new[] { Child(b, "Blood"), Child(b, "Blood"), Child(b, "Blood"), Child(b, "Blood") };
        foreach (GameObject g in s.blood_GO) g.SetActive(false);
        s.slash_GO = new GameObject[0];
        return s;
    }

    /// <summary>Long waits at 50x game speed (one fixed step a frame): invokes keep their game-time order.</summary>
    static void Skip(float seconds)
    {
        Time.timeScale = 50;
        Host.Run(seconds / 50);
        Time.timeScale = 1;
    }

    static GameObject Weapon() { return Make("Sword", typeof(BoxCollider), typeof(WeaponAttackEnemy)); }

    // ---- J34 ------------------------------------------------------------------------------------

    [Fact]
    public void J34_Bombers()
    {
        Random.InitState(34);
        Hud();
        GameObject player = Player(-6, 0);
        SuicidalEnemy chaser = Bomber(0), wanderer = Bomber(60), hit = Bomber(-60);
        SuicidalFollow follower = Tagged(Make("Follower", typeof(Animator), typeof(SuicidalFollow)), "Enemy").GetComponent<SuicidalFollow>();
        follower.transform.position = new Vector3(-6, 0, 5);
        follower.BarEnergy = Child(follower.gameObject, "Bar", typeof(SpriteRenderer));
        GameObject far = Object.Instantiate(follower.gameObject, new Vector3(-6, 0, 70), Quaternion.identity) as GameObject;
        Host.Frames(2);

        // Near the player (6 < 7) the bomber chases and faces it; far off it wanders around itself.
        Assert.Equal(player.transform.position, chaser.GetComponent<NavMeshAgent>().destination);
        Assert.Equal(-1f, chaser.transform.GetChild(0).localScale.x);
        Vector3 roam = wanderer.GetComponent<NavMeshAgent>().destination;
        Assert.True(Mathf.Abs(roam.x - 60) <= 7 && Mathf.Abs(roam.z) <= 7);
        Assert.True(far == null);   // a follower more than 50 units off is removed

        // A weapon hit kills the bomber outright: death state and blood, the blast 2 s later.
        Weapon().SendMessage("OnTriggerEnter", hit.GetComponent<Collider>());
        Assert.True(hit.blood_GO[0].activeSelf && !hit.blood_GO[1].activeSelf);

        Host.Run(1.5f);
        // Within 2 units the chaser blows up long before its 4-6 s fuse; so does the follower.
        Assert.Equal(5, State(chaser));
        Assert.Equal(" Lore Unlocked", ShowTextLabel.text);
        Assert.Equal(5, State(follower));
        Assert.Equal(4, State(hit));
        Assert.InRange(wanderer.BarEnergy.transform.localScale.x, 0.6f, 0.8f);
        Assert.Equal(Color.white, wanderer.BarEnergy.GetComponent<SpriteRenderer>().color);

        Host.Run(1f);
        Assert.Equal(5, State(hit));
        Host.Run(4.6f);   // 7.1 s: the wanderer's fuse (at most 6 s) has burnt out, the bar red
        Assert.Equal(5, State(wanderer));
        Assert.Equal(Color.red, wanderer.BarEnergy.GetComponent<SpriteRenderer>().color);
        Assert.True(chaser == null && follower == null);   // gone 5 s after the blast
        Assert.Empty(Host.Errors);
    }

    // ---- J35 ------------------------------------------------------------------------------------

    static GameObject Popup()
    {
        GameObject popup = Asset("Popup", "Popup", typeof(TextMesh), typeof(ShowPointHealth));
        popup.GetComponent<ShowPointHealth>().point_txt = popup.GetComponent<TextMesh>();
        return popup;
    }

    [Fact]
    public void J35_Critters()
    {
        Random.InitState(35);
        Hud();
        LevelCharacter level = Level();
        Quest quest = Quests(0);
        GameObject player = Player(0, 0);
        GameObject chicken = Tagged(Make("Chicken", typeof(Animator), typeof(NavMeshAgent), typeof(AudioSource), typeof(BoxCollider)), "Enemy");
        chicken.transform.position = new Vector3(10, 0, 10);
        for (int i = 0; i < 3; i++) Child(chicken, "Point" + i);
        ChickenEnemy c = chicken.AddComponent<ChickenEnemy>();
        c.point_health = Popup();
        c.itemDrop = new[] { Asset("Egg", "Item") };
        c.hurt_clip = new[] { new AudioClip() };
        c.isChicken = true;
        GameObject deer = Make("Deer", typeof(AnimalMove));
        deer.transform.position = new Vector3(0, 0, 40);
        SpawnCrow crows = Spawner<SpawnCrow>("CrowSpot");
        crows.crow = Asset("Crow", "Crow", typeof(Crow));
        Host.Prefab("Body", typeof(Animation)).transform.parent = crows.crow.transform;
        crows.crow.GetComponent<Crow>().random_hurt = new[] { new AudioClip() };
        Crow crow = Object.Instantiate(crows.crow).GetComponent<Crow>();
        Animation flap = crow.transform.GetChild(0).GetComponent<Animation>();
        SpawnButterflies meadow = Spawner<SpawnButterflies>("Meadow");
        GameObject butterflies = Child(meadow.gameObject, "Butterflies");
        butterflies.SetActive(false);
        GameObject wolf = Wolf();
        Host.Frames(2);

        // The chicken wanders within 20 units; a zero-damage pet touch neither hurts nor scares it.
        NavMeshAgent agent = chicken.GetComponent<NavMeshAgent>();
        Assert.True(Mathf.Abs(agent.destination.x - 10) <= 20 && Mathf.Abs(agent.destination.z - 10) <= 20);
        Assert.Equal(1, State(c));
        chicken.SendMessage("Pet", new float[] { 0, 0 });
        Assert.Empty(chicken.GetComponent<AudioSource>().oneShots);

        // A sword hit (5-10): a cry, a popup of the damage, and it flees fast toward +z.
        Weapon().SendMessage("OnTriggerEnter", chicken.GetComponent<Collider>());
        Host.Frames(2);
        Assert.Single(chicken.GetComponent<AudioSource>().oneShots);
        Assert.Equal(15f, agent.speed);
        Assert.True(agent.destination.z >= chicken.transform.position.z + 14);
        Assert.InRange(int.Parse(All("Popup")[0].GetComponent<TextMesh>().text), 5, 10);

        // A light hit leaves it standing; the next kills it: exp, quest progress, a drop; the body goes 5 s later.
        chicken.SendMessage("Stun", new float[] { 2, 1 });
        Assert.Equal(0, level.exp_current);
        chicken.SendMessage("Stun", new float[] { 2, 15 });
        chicken.SendMessage("Hurt", new float[] { 0, 8 });   // the lingering body pays nothing more
        Assert.Equal(4, State(c));
        Assert.Equal(10, level.exp_current);
        Assert.Equal(1, quest.currentProcess);
        Assert.Single(All("Item"));

        // Crows: an enemy passing by does nothing; the player starts the flight once.
        foreach (Component trigger in new Component[] { crow, crows, meadow }) Enter(trigger, wolf);
        Assert.Empty(flap.played);
        Assert.Single(All("Crow"));
        Assert.False(butterflies.activeSelf);
        foreach (Component trigger in new Component[] { crow, crow, crows, meadow }) Enter(trigger, player);
        Assert.Equal(new[] { "CrowFlap" }, flap.played);
        Assert.Single(crow.GetComponent<AudioSource>().oneShots);
        Assert.True(butterflies.activeSelf);
        Host.Run(1f);
        Assert.InRange(All("Crow").Length, 2, 3);   // one or two new crows; the spot is used up
        Assert.True(crows == null);
        Assert.True(flap.transform.position.y > 0 && Mathf.Abs(flap.transform.position.x) > 5);   // flying off, up and sideways
        Assert.NotEqual(new Vector3(0, 0, 40), deer.transform.position);
        Exit(meadow, player);
        Assert.False(butterflies.activeSelf);
        Host.Run(7.1f);
        Assert.True(crow == null && chicken == null);
        Assert.Empty(Host.Errors);
    }

    // ---- J36 ------------------------------------------------------------------------------------

    [Fact]
    public void J36_EnemyTowers()
    {
        Random.InitState(36);
        Sprite gem = new Sprite();
        Make("Items", typeof(Item_Data)).GetComponent<Item_Data>().item_gold[0] = new Item_Data.Item { item_ID = 7, item_Img = gem };
        GameObject player = Player(10, 0), wolf = Wolf();
        GameObject drop = Asset("Drop", "Item", typeof(CreateItem));
        Host.Prefab("Icon", typeof(SpriteRenderer)).transform.parent = drop.transform;
        drop.SetActive(false);

        GameObject zone = Make("TowerZone", typeof(BoxCollider));
        GameObject bunker = Child(zone, "Bunker", typeof(Animator), typeof(BoxCollider));
        GameObject fire = Child(bunker, "Fire");
        fire.transform.position = new Vector3(0, 2, 0);
        Child(bunker, "HitPoint");
        GameObject hp = Child(bunker, "HP");
        Child(hp, "Frame");
        Transform bar = Child(hp, "Bar").transform;
        Construction tower = bunker.AddComponent<Construction>();
        tower.health_construction = hp.AddComponent<HealthConstruction>();
        tower.arrow = Asset("Arrow", "Arrow", typeof(Rigidbody));
        tower.posFire = fire.transform;
        tower.objDrop = drop;
        tower.id = new[] { 7 };
        tower.ItemDestroy = Asset("Rubble", "Rubble");
        zone.AddComponent<TriggerDetectPlayer>();
        Host.Frame();

        // An enemy walking in is no target; the player draws three shots 0.3 s apart, then a 2 s pause.
        Enter(zone.transform, wolf);
        Host.Run(1f);
        Assert.Empty(All("Arrow"));
        Enter(zone.transform, player);
        Host.Run(1.2f);
        Assert.Equal(3, All("Arrow").Length);
        Assert.True(Vector3.Distance(All("Arrow")[0].GetComponent<Rigidbody>().velocity, 2000f * (player.transform.position - fire.transform.position).normalized) < 0.1f);
        Host.Run(1.3f);
        Assert.Equal(3, All("Arrow").Length);
        Host.Run(1f);
        Assert.Equal(5, All("Arrow").Length);   // firing again at 0.3 s after the pause
        Exit(zone.transform, player);
        Host.Run(2f);
        Assert.Equal(5, All("Arrow").Length);

        // A sword hit on the building (5-10 of 20) shows the bar; a stun for more than is left destroys it.
        Tagged(bunker, "建造");
        Weapon().SendMessage("OnTriggerEnter", bunker.GetComponent<Collider>());
        Assert.True(bunker.GetComponent<Animator>().GetBool("伤害"));
        Assert.InRange(bar.localScale.x, 0.5f, 0.75f);
        bunker.SendMessage("Stun", new float[] { 4, 15.9f });
        Assert.True(bunker.GetComponent<Animator>().GetBool("Die"));
        Host.Frames(2);
        Assert.True(bunker == null);
        Assert.Single(All("Rubble"));
        GameObject loot = All("Item").Single();
        Assert.Equal(2, loot.GetComponent<CreateItem>().amount);
        Assert.Same(gem, loot.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite);
        Assert.Empty(Host.Errors);
    }

    // ---- J37 ------------------------------------------------------------------------------------

    [Fact]
    public void J37_EnemyBarsPopupsTimeout()
    {
        GameObject orc = Tagged(Make("Orc", typeof(BoxCollider), typeof(EnemyDisapear)), "Enemy");
        orc.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        orc.GetComponent<EnemyDisapear>().timeDisapear = 10;
        GameObject idle = Object.Instantiate(orc);
        GameObject bars = Child(orc, "Bars");
        bars.transform.localScale = new Vector3(2, 1, 1);
        Child(bars, "Back");
        Transform fill = Child(bars, "Fill").transform;
        Enemyhealth health = bars.AddComponent<Enemyhealth>();
        Assert.Equal(0f, bars.transform.localScale.x);   // hidden until hit

        // A hit shows the bar at its width and the health fraction; it faces with the owner and hides 3 s after the last hit.
        health.HealthEnemyUpdate(0.4f);
        Host.Frame();
        Assert.Equal(2f, bars.transform.localScale.x);
        Assert.Equal(0.4f, fill.localScale.x);
        orc.transform.localScale = new Vector3(-1.2f, 1.2f, 1.2f);
        Host.Run(2f);
        Assert.Equal(-2f, bars.transform.localScale.x);
        health.HealthEnemyUpdate(0.2f);
        Host.Run(2f);
        Assert.Equal(-2f, bars.transform.localScale.x);
        Host.Run(1.1f);
        Assert.Equal(0f, Mathf.Abs(bars.transform.localScale.x));
        health.HealthEnemyUpdate(0f);
        Assert.False(bars.activeSelf);
        health.HealthEnemyAlive();
        Assert.True(bars.activeSelf);
        Assert.Equal(1f, fill.localScale.x);

        // Damage popups: the number rides in the z scale; above health_big (30, truncated) it is big and yellow.
        GameObject popup = Popup();
        TextMesh[] texts = new[] { 45f, 30.9f }.Select(d =>
        {
            GameObject p = Object.Instantiate(popup, Vector3.zero, Quaternion.identity) as GameObject;
            p.transform.localScale = new Vector3(1, 1, d);
            return p.GetComponent<TextMesh>();
        }).ToArray();
        Host.Frame();
        Assert.Equal(new[] { "45", "30.9" }, texts.Select(t => t.text));
        Assert.Equal(new[] { Color.yellow, Color.white }, texts.Select(t => t.color));
        Assert.Equal(0.65f, texts[0].characterSize);

        // The idle timeout: a player's hit (an int, as PlayerAttack sends) restarts it.
        orc.SendMessage("TakeDamage", 5);
        Host.Run(5f);
        Assert.True(idle == null);
        Assert.False(orc == null);
        Assert.Empty(Host.Errors);
    }

    // ---- J38 ------------------------------------------------------------------------------------

    static int Count(string name) { return All("Enemy").Count(g => g.name == name + "(Clone)"); }

    static void Kill(string name)
    {
        foreach (GameObject g in All("Enemy").Where(g => g.name == name + "(Clone)")) g.SendMessage("TakeDamage", 100);
        Host.Run(2.1f);
    }

    [Fact]
    public void J38_TriggerSpawners_CapsAndRearming()
    {
        Random.InitState(38);
        Hud();
        GameObject player = Player(0, 0), wolf = Wolf();
        GameObject goblin = Asset("Goblin", "Enemy", typeof(Animator), typeof(BoxCollider), typeof(AudioSource), typeof(Enemy1));
        goblin.GetComponent<Enemy1>().itemDrop = new[] { Asset("Coin", "Item") };
        SpawnEnemy batch = Spawner<SpawnEnemy>("Batch");
        batch.enemies = new[] { goblin };
        batch.quanityToSpawn = 3;
        SpawnEnemyReset camp = Spawner<SpawnEnemyReset>("Camp");
        camp.enemies = new[] { goblin };
        camp.quanityToSpawn = 10;
        meteoriteSpawn meteors = Spawner<meteoriteSpawn>("Meteors");
        meteors.enemies = new[] { goblin };
        meteors.quanityToSpawn = 2;
        meteors.percentOfActive = 100;
        Host.Frame();

        // Each entry into the plain spawner brings its batch of 3; the camp then fills only up to the global cap of 10.
        Enter(batch, player);
        Host.Run(1f);
        Enter(batch, player);
        Host.Run(1f);
        Assert.Equal(6, Count("Goblin"));
        Enter(camp, player);
        Host.Run(1f);
        Assert.Equal(10, Count("Goblin"));
        Assert.Equal(10, StaticClass.currentEnemy);

        // All killed: each drops its coin (Spawner.Spawn) and frees its place under the cap.
        Kill("Goblin");
        Assert.Equal(0, Count("Goblin"));
        Assert.Equal(10, All("Item").Length);
        Assert.Equal(0, StaticClass.currentEnemy);

        // The camp stays spent for 300 s; the meteors (around the player, a chance halved each time) spawn again.
        Enter(camp, player);
        Host.Run(1f);
        Assert.Equal(0, Count("Goblin"));
        player.transform.position = new Vector3(100, 0, 100);
        Enter(meteors, wolf);
        Enter(meteors, player);
        Host.Run(1f);
        Assert.Equal(2, Count("Goblin"));
        Assert.All(All("Enemy").Where(g => g.name == "Goblin(Clone)"), g => Assert.True(Vector3.Distance(g.transform.position, player.transform.position) < 8));
        Assert.Equal(50, meteors.percentOfActive);
        Kill("Goblin");
        Skip(300f);
        player.transform.position = Vector3.zero;
        Enter(camp, player);
        Host.Run(3f);
        Assert.Equal(10, Count("Goblin"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J38_OnceLevelBossAndDlcSpawners()
    {
        Hud();
        GameObject player = Player(0, 0);
        GameObject orc = Asset("Orc", "Enemy");
        SpawnEnemyOneTime ambush = Spawner<SpawnEnemyOneTime>("Ambush");
        ambush.enemies = new[] { orc };
        ambush.quanityToSpawn = 2;
        ambush.txtTutorial = "Press J to attack";
        CheckSpawnNPC hut = Spawner<CheckSpawnNPC>("Hut");
        hut.npc = Asset("Trader", "Enemy");
        hut.level = 5;
        SpawnBossRonin dojo = Spawner<SpawnBossRonin>("Dojo");
        dojo.boss = Asset("Ronin", "Enemy");
        dojo.spawnTran = Make("DojoCenter").transform;
        dojo.timeToRest = 100;
        DLCSpawn nest = Spawner<DLCSpawn>("Nest");
        nest.enemies = new[] { orc };
        nest.quanityToSpawn = 2;
        nest.posToSpawn = new[] { Make("P0").transform, Make("P1").transform };
        nest.posToSpawn[1].position = new Vector3(20, 0, 0);
        Host.Frame();

        // The ambush shows its hint each time but spawns its 2 only once.
        Enter(ambush, player);
        Host.Run(1f);
        Enter(ambush, player);
        Host.Run(1f);
        Assert.Equal(" Press J to attack", ShowTutorial.instance.txtLog.text);
        Assert.Equal(2, Count("Orc"));

        // The trader comes only from level 5 on.
        StaticClass.currentLevel = 4;
        Enter(hut, player);
        Assert.Equal(0, Count("Trader"));
        StaticClass.currentLevel = 5;
        Enter(hut, player);
        Enter(hut, player);
        Assert.Equal(1, Count("Trader"));

        // One ronin at a time; after a boss death (isBossDie) the dojo rests timeToRest seconds.
        Enter(dojo, player);
        Enter(dojo, player);
        Assert.Equal(1, dojo.transform.childCount);
        Object.Destroy(dojo.transform.GetChild(0).gameObject);
        Host.Frame();
        Enter(dojo, player);
        Assert.Equal(1, dojo.transform.childCount);
        SpawnBossRonin.isBossDie = true;
        Object.Destroy(dojo.transform.GetChild(0).gameObject);
        Host.Frame();
        Enter(dojo, player);
        Assert.Equal(0, dojo.transform.childCount);
        Skip(100f);
        Enter(dojo, player);
        Assert.Equal(1, dojo.transform.childCount);

        // The DLC nest fills to quanityToSpawn + 6 children, alternating its spawn points, once.
        Enter(nest, player);
        Enter(nest, player);
        Host.Run(2f);
        Assert.Equal(8, nest.transform.childCount);
        Assert.Equal(4, nest.transform.Cast<Transform>().Count(t => t.position.x == 20));
        Assert.Empty(Host.Errors);
    }

    static T[] Turns<T>(int n, System.Func<T> turn) { return Enumerable.Range(0, n).Select(i => turn()).ToArray(); }

    static void ClearWave(Component arena)
    {
        foreach (Transform t in arena.transform) Object.Destroy(t.gameObject);
        Host.Frame();
    }

    [Fact]
    public void J38_ArenaWavesAndGate()
    {
        Hud();
        Quest arenaQuest = Quests(14);
        GameObject player = Player(0, 0), orc = Asset("Orc", "Enemy"), ogre = Asset("Ogre", "Enemy");
        MainGateBase gate = Make("Gate", typeof(Animator), typeof(BoxCollider), typeof(MainGateBase)).GetComponent<MainGateBase>();
        Animator gateAnim = gate.GetComponent<Animator>();
        SpawnArenaSauNha pit = Spawner<SpawnArenaSauNha>("Pit");
        pit.listTurn = Turns(9, () => new SpawnArenaSauNha.ArenaTurn { groupEnemies = new[] {
            new SpawnArenaSauNha.GroupEnemies { prefab = orc, quantity = 2 }, new SpawnArenaSauNha.GroupEnemies { prefab = ogre, quantity = 0 } } });
        ArenaSpawn ring = Spawner<ArenaSpawn>("Ring");
        ring.timeToRest = 100;
        ring.listTurn = Turns(2, () => new ArenaSpawn.ArenaTurn { groupEnemies = new[] { new ArenaSpawn.GroupEnemies { prefab = ogre, quantity = 3 } } });
        GameObject hall = Make("Hall");
        GameObject ally = Child(hall, "AllyPost", typeof(FriendlyArena));
        Child(ally, "Ally", typeof(Animator), typeof(FriendlyAiStand));
        Host.BeginScene();
        SpawnEnemyTime waves = Child(hall, "Waves", typeof(SpawnEnemyTime)).GetComponent<SpawnEnemyTime>();
        waves.transform.position = new Vector3(0, 5, 30);
        waves.ennemySpawn = new[] { orc };
        waves.bossSpawn = new[] { ogre };
        waves.quantity = 4;
        waves.bossTime = 2;
        Host.EndScene();
        Host.Frame();

        // The gate opens from level 10 on; below it says so.
        StaticClass.currentLevel = 9;
        Enter(gate, player);
        Assert.False(gateAnim.GetBool("Open"));
        Assert.Equal("需要等级10", ShowLog.instance.txtLog.text);
        StaticClass.currentLevel = 10;
        Enter(gate, player);
        Assert.True(gateAnim.GetBool("Open"));
        Exit(gate, player);
        Assert.True(gateAnim.GetBool("关闭"));

        // The pit locks the gate and sends a wave of 2 (the empty group adds none) whenever the last is gone.
        Enter(pit, player);
        gateAnim.parameters.Clear();
        Enter(gate, player);
        Assert.False(gateAnim.GetBool("Open"));
        Skip(10f);
        Assert.Equal(2, pit.transform.childCount);
        for (int wave = 2; wave <= 9; wave++)
        {
            ClearWave(pit);
            Skip(5f);
            Assert.Equal(2, pit.transform.childCount);
        }
        Assert.Equal(1, arenaQuest.currentProcess);   // the ninth wave counts for quest 14
        ClearWave(pit);
        Skip(5f);
        Assert.Equal(0, pit.transform.childCount);
        Assert.Equal(" 请传送回去", ShowTextLabel.text);
        pit.TurrnOff();
        Enter(gate, player);
        Assert.True(gateAnim.GetBool("Open"));

        // The ring: leaving stops the waves; it rearms after timeToRest and goes on from the next wave.
        Enter(ring, player);
        Host.Frame();
        Assert.Equal(3, ring.transform.childCount);
        Exit(ring, player);
        ClearWave(ring);
        Enter(ring, player);
        Skip(20f);
        Assert.Equal(0, ring.transform.childCount);
        Skip(80f);
        Enter(ring, player);
        Host.Frame();
        Assert.Equal(3, ring.transform.childCount);

        // The timed waves: every second spawn is a boss; the arena's ally is told of each new enemy.
        Assert.Equal(2, Count("Orc"));   // the pit's are gone; the ring's 3 ogres stand at z 0
        Assert.Equal(2, All("Enemy").Count(g => g.name == "Ogre(Clone)" && g.transform.position.z == 30));
        Assert.Equal(4, ally.GetComponentInChildren<FriendlyAiStand>().listEnemies.Count(e => e.transform.position.z == 30));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J38_TimedSpawners()
    {
        Random.InitState(380);
        Hud();
        GameObject troll = Asset("Troll", "Enemy");
        Host.BeginScene();
        SpawnEnemyByBase raid = Make("Raid", typeof(AudioSource), typeof(SpawnEnemyByBase)).GetComponent<SpawnEnemyByBase>();
        raid.listTranform = new[] { Make("North").transform, Make("South").transform };
        raid.listTranform[0].position = new Vector3(0, 0, 100);
        raid.enemies = new[] { troll };
        raid.panelAnoument = Make("Panel");
        raid.anoument = Make("Announce", typeof(Text)).GetComponent<Text>();
        raid.enemyIcon = Make("Icon", typeof(Image)).GetComponent<Image>();
        SpawnSpawnBoss lair = Make("Lair", typeof(SpawnSpawnBoss)).GetComponent<SpawnSpawnBoss>();
        lair.spawn = Asset("Dragon", "Enemy");
        lair.announcement = "A dragon wakes";
        Make("House", typeof(PeopleHouse)).GetComponent<PeopleHouse>().people = Asset("Villager", "Enemy");
        MainFlagReset flagSpot = Make("FlagSpot", typeof(MainFlagReset)).GetComponent<MainFlagReset>();
        flagSpot.mainFlag = Asset("Flag", "Enemy");
        ReSpawnVillager well = Make("Well", typeof(ReSpawnVillager)).GetComponent<ReSpawnVillager>();
        GameObject villager = Child(well.gameObject, "Villager");
        RandomObjects rocks = Make("Rocks", typeof(RandomObjects)).GetComponent<RandomObjects>(), bare = Object.Instantiate(rocks.gameObject).GetComponent<RandomObjects>();
        rocks.transform.position = new Vector3(100, 7, 200);
        rocks.objectToPlace = Asset("Rock", "Rock");
        rocks.ratio = 11;
        rocks.radius = 30;
        bare.objectToPlace = Asset("Stone", "Stone");
        bare.ratio = 8;
        bare.radius = 40;
        Host.EndScene();
        Host.Frame();

        // Rocks: about one cell in 11 of the 30 x 30 grid, at height 0, only toward +x/+z.
        GameObject[] placed = All("Rock");
        Assert.InRange(placed.Length, 50, 120);
        Assert.All(placed, r => { Vector3 q = r.transform.position; Assert.True(q.y == 0 && q.x >= 100 && q.x < 130 && q.z >= 200 && q.z < 230); });
        Assert.InRange(All("Stone").Length, 140, 260);   // about one cell in 8 of 40 x 40
        foreach (GameObject r in placed.Concat(All("Stone"))) Object.Destroy(r);

        // The villager steps out and comes back 5 s later; the raid warns at 5 s and comes 15 s after.
        well.Active();
        Assert.False(villager.activeSelf);
        Host.Run(5.1f);
        Assert.True(villager.activeSelf);
        Assert.True(raid.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(0, Count("Troll"));
        Skip(15f);
        Assert.Equal(1, Count("Troll"));
        Assert.True(raid.panelAnoument.activeSelf);
        bool north = All("Enemy").Single(g => g.name == "Troll(Clone)").transform.position.z > 50;
        Assert.Equal("Troll has spawn at " + (north ? "North" : "South") + " !", raid.anoument.text);
        Assert.NotNull(raid.enemyIcon.sprite);
        Assert.Equal(1, Count("Villager"));   // the house's person came at 15 s
        Skip(5f);
        Assert.False(raid.panelAnoument.activeSelf);

        // The flag comes back at 60 s in place of its marker; the boss between 200 and 500 s.
        Skip(40f);
        Assert.Equal(1, Count("Flag"));
        Assert.True(flagSpot == null);
        Assert.Equal(0, Count("Dragon"));
        while (Count("Dragon") == 0 && Time.time < 501) Skip(1f);
        Assert.InRange(Time.time, 200f, 501f);
        Assert.Equal(" A dragon wakes", ShowTextLabel.text);
        Assert.True(Count("Troll") >= 2);   // the raid repeats every 100 s (20, 120, ...)
        Assert.Empty(Host.Errors);
    }
}

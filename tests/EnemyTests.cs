using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EnemyTests : GameTest
{
    GameObject point, drop;
    DataQuestConver quests;
    LevelCharacter level;

    static float[] Dmg(float time, float damage) { return new[] { time, damage }; }
    static void Touch(Component hitbox, Component other, string message = "OnTriggerEnter") { hitbox.gameObject.SendMessage(message, other.GetComponent<Collider>()); }
    static Animator Anim(Component c) { return c.GetComponent<Animator>(); }
    static int State(Component c) { return Anim(c).GetInteger("state"); }
    static NavMeshAgent Agent(Component c) { return c.GetComponent<NavMeshAgent>(); }
    static int Drops() { return GameObject.FindGameObjectsWithTag("drop").Length; }
    static int Stat(string name) { int v; Steamworks.SteamUserStats.GetStat(name, out v); return v; }
    static float Bar(Component c, int bar = 0) { return c.transform.GetChild(bar).GetChild(1).localScale.x; }
    static GameObject Fx() { GameObject go = new GameObject("fx"); go.SetActive(false); return go; }
    static T Add<T>(string name, params Type[] types) where T : Component { return Make(name, types.Concat(new[] { typeof(T) }).ToArray()).GetComponent<T>(); }
    // runs frames for the given time: did the animator's "state" take one of the values?
    static bool Saw(Component c, float seconds, params int[] states)
    {
        bool seen = false;
        for (float t = 0; t < seconds - 1e-4f; t += 0.02f) { Host.Frame(); seen |= states.Contains(State(c)); }
        return seen;
    }
    // a trigger child (attack range, block or slide zone) of an enemy
    static T Child<T>(Component parent) where T : MonoBehaviour
    {
        GameObject go = Make(typeof(T).Name, typeof(BoxCollider));
        go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }
    static GameObject Tagged(string tag, float x = 0)
    {
        GameObject go = Make(tag, typeof(BoxCollider));
        go.tag = tag;
        go.transform.position = new Vector3(x, 0, 0);
        return go;
    }
    // Steam and the achievement keeper, stats loaded
    static void Steam()
    {
        Make("steam", typeof(SteamManager), typeof(StaticClass).Assembly.GetType("HandleArchievement"));
        Host.Frames(3);
    }

    /// <summary>The HUD enemies report to: text line, log, level bar, quests (quest i has id i; the given ids in progress),
    /// the item table; the damage-number prefab and the drop prefab (tagged "drop").</summary>
    void World(params int[] active)
    {
        PlayerPrefs.SetString("P_S_Player1", "1");
        StaticClass.currentLevel = 5;
        foreach (int id in active) PlayerPrefs.SetInt("P_I_Quest_Step" + id, 1);
        Add<ShowText>("text").txtLog = Add<Text>("t");
        Add<ShowLog>("log").txtLog = Add<Text>("t");
        level = Add<LevelCharacter>("level", typeof(Image));
        level.arrayExp = Enumerable.Repeat(1000, 40).ToArray();
        level.txt_level_player = Add<Text>("t");
        Item_Data items = Add<Item_Data>("items");
        items.item_gems_set.Add(new Item_Data.Item { item_ID = 0 });
        items.item_gems_set.Add(new Item_Data.Item { item_ID = 9 });
        Host.BeginScene();
        quests = Add<DataQuestConver>("quests");
        quests.lQuest = Enumerable.Range(0, 22).Select(i => new Quest { id = i, requierNumber = 5 }).ToList();
        quests.listQuest = Make("list");
        for (int i = 0; i < 3; i++)
        {
            Transform slot = Make("slot").transform;
            slot.parent = quests.listQuest.transform;
            Add<Text>("name").transform.parent = Add<Text>("desc").transform.parent = slot;
        }
        Host.EndScene();
        point = Host.Prefab("point");
        drop = Make("drop", typeof(CreateItem));
        drop.tag = "drop";
        Add<SpriteRenderer>("icon").transform.parent = drop.transform;
        Host.MakeAsset(drop);
    }

    /// <summary>An enemy as its prefab: child 0 the health bar (Enemyhealth, fill at its child 1; child 1 for the sorcerer),
    /// child 1 the muzzle, child 2 the damage-number anchor; tagged "Enemy", agent speed 3, stopping at 1.5. Unset fields
    /// are wired as the prefab has them: effects (inactive), the damage number, the drop (item 9).</summary>
    T Body<T>(float x, int bar = 0) where T : MonoBehaviour
    {
        Host.BeginScene();
        GameObject go = Make(typeof(T).Name, typeof(Animator), typeof(NavMeshAgent), typeof(Rigidbody), typeof(BoxCollider), typeof(AudioSource));
        go.tag = "Enemy";
        for (int i = 0; i < 3; i++)
        {
            GameObject child = Make("child" + i);
            child.transform.parent = go.transform;
            if (i != bar) continue;
            Make("back").transform.parent = Make("fill").transform.parent = child.transform;
            child.AddComponent<Enemyhealth>();
        }
        go.transform.position = new Vector3(x, 0, 0);
        T e = go.AddComponent<T>();
        foreach (FieldInfo f in typeof(T).GetFields().Where(f => f.GetValue(e) == null))
        {
            if (f.Name == "point_health") f.SetValue(e, point);
            else if (f.Name == "objDrop") f.SetValue(e, drop);
            else if (f.Name == "id") f.SetValue(e, new[] { 9 });
            else if (f.Name == "itemDrop" && f.FieldType == typeof(GameObject[])) f.SetValue(e, new[] { drop });
            else if (f.FieldType == typeof(GameObject)) f.SetValue(e, Fx());
            else if (f.FieldType == typeof(GameObject[])) f.SetValue(e, new[] { Fx(), Fx(), Fx(), Fx() });
        }
        Host.EndScene();
        Agent(e).speed = 3;
        Agent(e).stoppingDistance = 1.5f;
        return e;
    }

    /// <summary>Player one as the level scene has it, with the HUD objects its Start finds by name, stamina, inventory.</summary>
    PlayerControlller Player()
    {
        PlayerPrefs.SetInt("MuaGame", 1);
        Terrain.activeTerrain = Add<Terrain>("terrain");
        Make("hurt_canvas", typeof(Animator));
        // the skill panel (not this job's) stays asleep: the player only reads its button flags
        Add<SkillManager>("pnSkillPlayer").enabled = false;
        Make("panels", typeof(AudioSource), typeof(OpenListBuilding));
        UnityEngine.EventSystems.EventSystem.current = Add<UnityEngine.EventSystems.EventSystem>("EventSystem");
        foreach (string n in new[] { "txt_health_current_player_1", "txt_health_start_player_1" }) Make(n, typeof(Text));
        Make("health_bar_player_1", typeof(Image));
        Add<StaminaCharacter>("stamina").staminaBar = Add<Image>("b");
        Inventory inv = Add<Inventory>("inventory");
        inv.listSlot = inv.bag = inv.transform;
        inv.txtHealth = inv.txtDamage = inv.txtArmor = Add<Text>("t");
        PlayerControlller p = Add<PlayerControlller>("Player", typeof(Animator), typeof(Rigidbody), typeof(BoxCollider));
        p.tag = "Player";
        p.health_start = 100;
        p.blood_GO = new[] { Fx(), Fx(), Fx(), Fx() };
        p.stunIcon = Fx();
        p.slowIcon = Add<MeshRenderer>("slow");
        p.confuseIcon = Add<MeshRenderer>("confuse");
        return p;
    }

    [Fact]
    public void J29_MeleeEnemy()
    {
        World(3);
        PlayerControlller player = Player();
        player.transform.position = new Vector3(6, 0, 0);
        FriendlyAiStand ally = Add<FriendlyAiStand>("ally", typeof(Animator), typeof(BoxCollider));
        ally.tag = "友军";
        Enemy e = Body<Enemy>(0);
        e._health_start = 30; e.exp = 20; e.questid = 3;
        SkectonTriggerAttack reach = Child<SkectonTriggerAttack>(e);
        Assert.True(Saw(e, 0.2f, 1));
        Assert.Equal(player.transform.position, Agent(e).destination);
        Assert.True(Saw(e, 2, 5));

        // its weapons: the typed message to the player, the ally and a building; TakeDamage from a contact hitbox
        EnemyAttack sword = Add<EnemyAttack>("sword");
        EnemyDefenseAttack mace = Add<EnemyDefenseAttack>("mace");
        mace.type_action = EnemyDefenseAttack.types.Stun;
        EnemyDamage claw = Add<EnemyDamage>("claw");
        claw.damage = 5;
        Construction wall = Add<Construction>("wall", typeof(Animator), typeof(BoxCollider));
        wall.tag = "建造";
        Host.Frame();
        float health = player.health;
        Touch(sword, player);
        Assert.Equal(health - 10, player.health);
        Touch(mace, player);
        Assert.True(player.stunIcon.activeSelf);
        Touch(claw, player);
        Assert.Equal(health - 25, player.health);
        Touch(claw, ally);
        Touch(sword, ally);
        Assert.True(Saw(ally, 0.1f, 2));
        Touch(sword, wall);
        Assert.True(Anim(wall).GetBool("伤害"));
        Touch(reach, wall);
        Assert.True(Saw(e, 0.1f, 5));

        // status effects: the stun holds it while the clip plays, the slow cuts its speed, confusion turns it on enemies
        e.Stun(Dmg(1, 0));
        Assert.True(e.stun_GO.activeSelf);
        Anim(e).currentState = "stunned";
        Vector3 at = e.transform.position;
        player.transform.position = new Vector3(12, 0, 0);
        Host.Run(0.5f);
        Assert.Equal(at, e.transform.position);
        Host.Run(0.6f);
        Assert.False(e.stun_GO.activeSelf || Anim(e).GetBool("is_stun"));
        Anim(e).currentState = "walk";
        e.Slow(Dmg(1, 0));
        Assert.Equal(0.5f, Agent(e).speed);
        Enemy other = Body<Enemy>(16);
        Agent(other).speed = 0;
        e.Confuse(Dmg(3, 0));
        Assert.True(e.trigger_damage_confuse.activeSelf);
        Host.Run(0.5f);
        Assert.Equal(other.transform.position, Agent(e).destination);
        Host.Run(3);
        Assert.False(e._confuse_GO.activeSelf);
        Assert.Equal(3f, Agent(e).speed);
        Assert.Equal(player.transform.position, Agent(e).destination);

        // hits: a zero hit does nothing, the pet's no blood; the last hit kills: exp, quest, lore, 4 of item 9, untagged, gone.
        // The other one has no drop list and no quest.
        e.Hurt(Dmg(0, 0));
        e.Pet(Dmg(0, 10));
        Assert.False(e.blood_GO[0].activeSelf);
        e.Hurt(Dmg(0, 12));
        Assert.True(e.blood_GO[0].activeSelf && e.slash_GO[0].activeSelf);
        Host.Frame();
        Assert.Equal(2, State(e));
        e.Hurt(Dmg(0, 12));
        e.Hurt(Dmg(0, 12));
        other.exp = 5; other.id = new int[0];
        other.Pet(Dmg(0, 100));
        Assert.Equal(4, State(e));
        Assert.Equal(25, level.exp_current);
        Assert.Equal(1, quests.GetQuest(3).currentProcess);
        Assert.Equal(" Lore Unlocked", ShowText.instance.txtLog.text);
        Host.Frame();
        CreateItem item = GameObject.FindGameObjectWithTag("drop").GetComponent<CreateItem>();
        Assert.True(Drops() == 1 && item.id == 9 && item.amount == 4);
        Host.Run(1);
        Assert.Equal("Untagged", e.tag);
        Host.Run(2);
        Assert.True(e == null);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J30_BaseRaiders()
    {
        World();
        GameObject house = Make("house", typeof(Animator), typeof(BoxCollider), typeof(Construction));
        house.tag = "BuildingSystem";
        house.transform.position = new Vector3(10, 0, 0);
        EnemyAttackBase raider = Body<EnemyAttackBase>(0);
        raider.exp = 15;
        Assert.True(Saw(raider, 0.1f, 1));
        Assert.Equal(house.transform.position, Agent(raider).destination);
        Touch(raider, house.transform);
        Assert.True(Saw(raider, 0.6f, 5));
        raider.Stun(Dmg(1, 0));
        Assert.True(raider.stun_GO.activeSelf);
        raider.Slow(Dmg(1, 0));
        Assert.Equal(0.5f, Agent(raider).speed);
        // confused, it goes for another enemy; then for the nearest building, and the next when that one is gone
        GameObject wolf = Tagged("Enemy", -5), shed = Tagged("BuildingSystem", -3);
        Touch(raider, house.transform, "OnTriggerExit");
        raider.Confuse(Dmg(1, 0));
        Assert.True(raider.trigger_damage_confuse.activeSelf);
        Host.Frame();
        Assert.Equal(wolf.transform.position, Agent(raider).destination);
        Host.Run(1.1f);
        Assert.False(raider.stun_GO.activeSelf || raider._confuse_GO.activeSelf);
        Assert.Equal(3f, Agent(raider).speed);
        Assert.Equal(shed.transform.position, Agent(raider).destination);
        UnityEngine.Object.Destroy(shed);
        Host.Frames(3);
        Assert.Equal(house.transform.position, Agent(raider).destination);
        raider.Hurt(Dmg(0, 60));
        Assert.True(raider.blood_hurt.activeSelf);
        raider.Hurt(Dmg(0, 60));
        raider.Hurt(Dmg(0, 60));
        Assert.True(State(raider) == 4 && level.exp_current == 15 && Drops() == 1);

        // the centaur goes for buildings or players at random (only a building stands here), or else for allies
        CentaurianAttackBase centaur = Body<CentaurianAttackBase>(-10);
        centaur.isAttackBuilding = true; centaur.startHealth = 50;
        CentaurianAttackBase guard = Body<CentaurianAttackBase>(-20);
        GameObject ally = Tagged("友军", -30);
        Host.Frames(20);
        Assert.Equal(house.transform, centaur.target);
        Assert.Equal(ally.transform, guard.target);
        Assert.Equal(house.transform.position, Agent(centaur).destination);
        guard.Slow(25);
        Assert.True(Saw(centaur, 8, 5));
        Assert.Equal(3f, Agent(guard).speed);   // the slow ended at 4 s
        guard.Confuse(1);
        Assert.True(guard.target.CompareTag("Enemy") && guard.target != guard.transform);
        centaur.Stunned(1);
        Host.Frames(2);   // the stun holds before its clip starts
        Assert.True(centaur.stunSprite.activeSelf && State(centaur) == 3);
        Host.Run(1.1f);
        Assert.False(centaur.stunSprite.activeSelf);
        centaur.Slow(40);
        Assert.Equal(1.8f, Agent(centaur).speed, 3);
        centaur.gameObject.SendMessage("TakeDamage", 20);
        Host.Frame();
        Assert.Equal(2, State(centaur));
        centaur.gameObject.SendMessage("TakeDamage", 40);
        Assert.False(centaur.GetComponent<Collider>().enabled);
        Assert.Equal(2, Drops());
        Host.Frames(2);   // dead before the death clip starts
        Assert.Equal(4, State(centaur));
        Anim(centaur).currentState = "down";
        Host.Frame();
        Assert.Equal(4, State(centaur));
        Host.Run(2.1f);
        Assert.True(centaur == null && raider == null);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J31_RangedEnemies()
    {
        World(4, 6, 17);
        Steam();
        GameObject player = Tagged("Player");
        GameObject arrow = Host.Prefab("arrow", typeof(shoot_attack)), bolt = Host.Prefab("bolt", typeof(Rigidbody));
        RavenEnemy raven = Body<RavenEnemy>(18);
        raven.exp = 10; raven.questid = 4; raven.arrow_go = bolt;
        RavenTriggerAttack sight = Child<RavenTriggerAttack>(raven);
        SorcererEnemy sorcerer = Body<SorcererEnemy>(-25, 1);
        sorcerer.arrow_go = bolt; sorcerer.skill_go = arrow;
        SorcererTriggerAttack sight2 = Child<SorcererTriggerAttack>(sorcerer);
        RavenCoverEnemy cover = Body<RavenCoverEnemy>(5);
        cover.questid = 6; cover.arrow_attack = arrow;
        Host.Frames(5);
        // each keeps its distance: the raven 12 units to the player's side, the sorcerer 9
        Assert.Equal(new Vector3(12, 0, 0), Agent(raven).destination);
        Assert.Equal(new Vector3(-9, 0, 0), Agent(sorcerer).destination);
        Assert.Equal(1, State(raven));
        Touch(sight, player.transform);
        Assert.True(Saw(raven, 1.1f, 5));
        raven.ShootArrow();
        Rigidbody shot = GameObject.Find("bolt(Clone)").GetComponent<Rigidbody>();
        Assert.True(Vector3.Distance(shot.velocity, (new Vector3(0, 1, 0) - shot.transform.position).normalized * 50) < 0.01f);
        Touch(cover, player.transform);
        cover.ShootEvent();
        // the cover keeps aiming on a frame without a physics step, until the player leaves
        Touch(cover, player.transform, "OnTriggerStay");
        Host.Frame();
        Host.Frame(0.01f);
        Assert.Equal(5, State(cover));
        Touch(cover, player.transform, "OnTriggerExit");
        Host.Frame();
        Assert.Equal(0, State(cover));
        Touch(cover, player.transform);
        GameObject coverShot = GameObject.Find("arrow(Clone)");
        Host.Run(1);
        Assert.True(coverShot.transform.position.x < 5 - 9);
        Host.Run(2.1f);
        Assert.True(coverShot == null);
        Touch(sight2, player.transform);
        Assert.True(Saw(sorcerer, 1.1f, 5, 6));
        Touch(sight2, player.transform, "OnTriggerExit");

        // status effects: the sorcerer stands stunned, then takes up its spot again; the raven is slowed
        sorcerer.Stun(Dmg(1, 0));
        player.transform.position = new Vector3(-30, 0, 0);
        Host.Run(0.5f);
        Assert.Equal(new Vector3(-9, 0, 0), Agent(sorcerer).destination);
        Host.Run(0.6f);
        Assert.False(sorcerer.stun_GO.activeSelf);
        Assert.Equal(new Vector3(-21, 0, 0), Agent(sorcerer).destination);
        raven.Slow(Dmg(1, 0));
        Assert.Equal(0.5f, Agent(raven).speed);
        Host.Run(1.1f);
        Assert.Equal(3f, Agent(raven).speed);

        // deaths: exp once, quest, lore, achievement, drop; the cover's quest counts once however often it is hit
        raven.Stun(Dmg(0, 40));
        raven.Confuse(Dmg(0, 40));
        Assert.True(raven.blood_GO[1].activeSelf);
        raven.Pet(Dmg(0, 30));
        sorcerer.Hurt(Dmg(0, 100));
        cover.Hurt(Dmg(0, 100));
        cover.Hurt(Dmg(0, 100));
        Host.Frame();
        Assert.True(State(raven) == 4 && State(cover) == 4);
        Assert.Equal(20, level.exp_current);
        foreach (int q in new[] { 4, 6, 17 }) Assert.Equal(1, quests.GetQuest(q).currentProcess);
        Assert.True(PlayerPrefs.GetInt("P_I_Story1") == 1 && PlayerPrefs.GetInt("P_I_Story8") == 1);
        Assert.True(Stat("stat_1_4") == 1 && Stat("stat_1_7") == 1);
        Assert.Equal(2, Drops());
        Host.Run(1.1f);
        Assert.Equal("Untagged", raven.tag);

        // the archer and the scout chase (the archer while its run clip plays), are stunned, confused, slowed, die into a
        // drop (the scout has none listed)
        EnemyRange archer = Body<EnemyRange>(-36);
        archer.startHealth = 20;
        IntelEnemy scout = Body<IntelEnemy>(-24);
        scout.startHealth = 20; scout.itemDrop = new GameObject[0];
        Anim(archer).currentState = "run";
        Host.Frames(3);
        Assert.Equal(player.transform.position, Agent(archer).destination);
        Assert.Equal(player.transform.position, Agent(scout).destination);
        // Z, X (the upgrade panel's keys) and C are no cheats on them
        foreach (KeyCode k in new[] { KeyCode.Z, KeyCode.X, KeyCode.C }) Input.Press(k);
        Host.Frame();
        foreach (KeyCode k in new[] { KeyCode.Z, KeyCode.X, KeyCode.C }) Input.Release(k);
        Assert.False(archer.stunSprite.activeSelf || archer.confuseSprite.activeSelf || State(scout) == 2);
        archer.Stunned(1);
        Assert.Equal(3, State(archer));
        GameObject.Destroy(cover.gameObject); Host.Frame(); // the archer is now the first "Enemy": confused, it still takes another
        scout.Confuse(1);
        archer.Confuse(1);
        Assert.True(scout.target.CompareTag("Enemy") && scout.target != scout.transform);
        Assert.True(archer.confuseSprite.activeSelf && archer.target.CompareTag("Enemy") && archer.target != archer.transform);
        Host.Run(1.1f);
        Assert.False(archer.stunSprite.activeSelf || scout.confuseSprite.activeSelf || archer.confuseSprite.activeSelf);
        Assert.True(State(archer) == 1 && scout.target == player.transform);
        // the stunned scout stands until its stun ends
        scout.Stunned(1);
        Assert.False(Saw(scout, 0.5f, 1));
        Assert.True(Saw(scout, 0.6f, 1));
        archer.Slow(50);
        scout.Slow(50);
        Assert.Equal(1.5f, Agent(archer).speed);
        Host.Run(4.1f);
        Assert.True(Agent(archer).speed == 3 && Agent(scout).speed == 3);
        archer.Hurt(Dmg(0, 25));
        scout.gameObject.SendMessage("TakeDamage", 25);
        Assert.True(State(archer) == 4 && State(scout) == 4);
        Assert.False(archer.GetComponent<Collider>().enabled || scout.GetComponent<Collider>().enabled);
        Assert.Equal(3, Drops());
        Host.Run(2.1f);
        Assert.True(archer == null && scout == null);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J32_Bosses()
    {
        World(8, 9, 10, 19, 20, 21);
        Steam();
        GameObject player = Tagged("Player");

        // the ronin boss (under its camp) chases, leashes home healing when drawn 50 away
        MyEnemy ronin = Body<MyEnemy>(10);
        GameObject camp = Make("camp");
        ronin.transform.parent = camp.transform;
        ronin.isBoss = true; ronin.exp = 50; ronin.questid = 8; ronin.itemBoss = drop;
        Host.Frames(3);
        Assert.Equal(player.transform.position, Agent(ronin).destination);
        ronin.Hurt(Dmg(0, 8));
        Assert.Equal(0.92f, Bar(ronin), 3);
        ronin.transform.position = new Vector3(61, 0, 0);
        Host.Frames(10);
        Assert.Equal(new Vector3(10, 0, 0), Agent(ronin).destination);
        Assert.Equal(0.94f, Bar(ronin), 3);

        // the dragon flies at the player, breathes fire, takes the damage of a hit
        MamaDragon dragon = Body<MamaDragon>(-8);
        dragon._health_start = 50; dragon.position_attack = dragon.transform.GetChild(1); dragon.fire_attack = Host.Prefab("fire", typeof(Rigidbody));
        Host.Run(1.3f);
        Assert.True(Anim(dragon).GetBool("attack") && dragon.transform.position.x > -2);
        dragon.Attack();
        Assert.True(GameObject.Find("fire(Clone)").GetComponent<Rigidbody>().velocity.x > 0);
        dragon.gameObject.SendMessage("Hurt", Dmg(4, 10));
        Assert.Equal(0.8f, Bar(dragon), 3);

        // the centaur circles past the player, then charges; the stun clip holds it
        Centaurian centaur = Body<Centaurian>(-20);
        float born = Time.time;
        centaur.startHealth = 40; centaur.exp = 30; centaur.questid = 10;
        Host.Frame();
        centaur.NavResume();
        Host.Frames(3);
        Assert.Equal(new Vector3(30, 0, 0), Agent(centaur).destination);
        centaur.Slow(50);
        Host.Run(3);
        centaur.Stun(Dmg(2, 0));
        Assert.True(State(centaur) == 3 && Agent(centaur).destination == player.transform.position);
        Anim(centaur).currentState = "stun";
        player.transform.position = new Vector3(0, 0, 5);
        Host.Run(0.5f);
        Assert.Equal(Vector3.zero, Agent(centaur).destination);
        Host.Run(1.6f);
        Anim(centaur).currentState = "walk";
        Host.Frame();
        Assert.Equal(player.transform.position, Agent(centaur).destination);
        Assert.Equal(3f, Agent(centaur).speed);   // the slow ended at 4 s
        Host.Run(born + 8.3f - Time.time);
        // its third phase: it walks to its own random point, not the player
        Assert.NotEqual(player.transform.position, Agent(centaur).destination);
        Host.Run(born + 10.5f - Time.time);
        centaur.Slow(Dmg(1, 0));   // a slow that ends within the speed-up leaves the base speed after it
        Host.Run(4);
        Assert.Equal(3f, Agent(centaur).speed);

        // the crakster blocks every other weapon hit and heals on a zero hit, slides from the first contact
        CraksterEnemy crak = Body<CraksterEnemy>(25);
        crak.exp = 40; crak.questid = 9;
        TriggerBlockCrakster guard = Child<TriggerBlockCrakster>(crak);
        TriggerSlideCrakster skid = Child<TriggerSlideCrakster>(crak);
        GameObject blade = Tagged("WeaponPlayer");
        Host.Frame();
        Touch(guard, blade.transform);
        Host.Frame();
        Assert.Equal(7, State(crak));
        Anim(crak).currentState = "block";
        Host.Frame();
        crak.Hurt(Dmg(0, 30));
        Assert.True(crak.hit_GO[0].activeSelf && Bar(crak) == 1);
        Anim(crak).currentState = "";
        Host.Frame();
        Touch(guard, blade.transform);
        crak.Hurt(Dmg(0, 30));
        Assert.Equal(0.7f, Bar(crak), 3);
        crak.Hurt(Dmg(0, 0));
        Assert.Equal(0.75f, Bar(crak), 3);
        crak.gameObject.SendMessage("OnStun");   // the stun clip's events: frozen, then free again
        Host.Frame();
        crak.gameObject.SendMessage("OffStun");
        Touch(skid, player.transform);
        Host.Frame();
        Assert.Equal(8, State(crak));

        // the dreadgon heals to half once below a quarter; the helligion is knocked down by a heavy hit; its nest hatches one per spot
        DreadgonEnemy dread = Body<DreadgonEnemy>(-40);
        dread.fire_emit = Make("flame", typeof(ParticleEmitter)).GetComponent<ParticleEmitter>();
        Helligion hell = Body<Helligion>(30);
        GameObject nest = Make("nest");
        Make("spot").transform.parent = Make("spot").transform.parent = nest.transform;
        nest.transform.GetChild(1).position = new Vector3(3, 0, 3);
        nest.AddComponent<HeligionSpawn>().enemy_spawn = Host.Prefab("imp");
        Host.Frame();
        Assert.Equal(new Vector3(3, 0, 3), GameObject.FindGameObjectsWithTag("Untagged").Last(g => g.name == "imp(Clone)").transform.position);
        dread.Hurt(Dmg(0, 80));
        Assert.True(dread.buff_health.activeSelf && Bar(dread) == 0.5f);
        hell.Hurt(Dmg(0, 20));
        Host.Frame();
        Assert.Equal(-1, State(hell));
        Helligion stray = Body<Helligion>(150);   // a parentless helligion over 100 units from the player goes
        stray.is_helligion = true;
        Host.Frames(2);
        Assert.True(stray == null);

        // the chainsaw boss charges at the player, saws while touching it, drops its items when killed
        Enemy1 saw = Body<Enemy1>(12);
        Host.Run(1.5f);
        Assert.True(Anim(saw).GetBool("BossChainSawSkill") && Vector3.Distance(saw.transform.position, player.transform.position) < 2);
        Touch(saw, player.transform, "OnTriggerStay");
        Host.Frame();
        Assert.True(Anim(saw).GetBool("isAttackBoss"));
        saw.gameObject.SendMessage("TakeDamage", 4);
        saw.gameObject.SendMessage("TakeDamage", 6);
        Assert.True(Anim(saw).GetBool("Die"));

        // deaths: exp, quests, lore, achievements, drops (two from the ronin, its camp gone after 3 s)
        ronin.Hurt(Dmg(0, 200));
        centaur.Hurt(Dmg(0, 40));
        crak.Hurt(Dmg(0, 100));
        dread.Hurt(Dmg(0, 60));
        hell.Pet(Dmg(0, 100));
        Assert.True(new Component[] { ronin, centaur, crak, dread, hell }.All(b => State(b) == 4));
        Assert.Equal(130, level.exp_current);
        foreach (int q in new[] { 8, 9, 10, 19, 20, 21 }) Assert.Equal(1, quests.GetQuest(q).currentProcess);
        foreach (int story in new[] { 3, 4, 6, 9, 10 }) Assert.Equal(1, PlayerPrefs.GetInt("P_I_Story" + story));
        Input.Press(KeyCode.Space);   // player one's back attack: the dead crakster stays down
        Host.Frame();
        Assert.Equal(4, State(crak));
        foreach (int stat in new[] { 2, 5, 6, 8, 9 }) Assert.Equal(1, Stat("stat_1_" + stat));
        Assert.True(SpawnBossRonin.isBossDie);
        Assert.Equal(7, Drops());
        Anim(centaur).currentState = "down";
        Host.Run(3.1f);
        Assert.True(camp == null && centaur == null && hell == null && saw == null);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J33_FinalBoss()
    {
        World();
        Steam();
        UnityEngine.Random.InitState(3);
        PlayerControlller player = Player();
        GameObject wall = Make("wall");
        GameObject arena = Make("arena", typeof(Animator), typeof(BoxCollider), typeof(OpenCloseGate), typeof(SpawnBoss3));
        Animator gate = arena.GetComponent<OpenCloseGate>().anim = Anim(arena.transform);
        SpawnBoss3 spawn = arena.GetComponent<SpawnBoss3>();
        spawn.spawnTran = Make("spot").transform;
        spawn.spawnTran.position = new Vector3(20, 0, 0);
        // the boss prefab: a holder that takes the wall with it, the boss inside; its item waves land around x = 30
        FinalBoss body = Body<FinalBoss>(0, 1);
        GameObject holder = Make("holder", typeof(DestroyOnBossDeath));
        holder.GetComponent<DestroyOnBossDeath>().ObjectDestroyName = "wall";
        body.transform.parent = holder.transform;
        body.itemDrop = Host.Prefab("relic");
        body.eventTranform = Enumerable.Range(0, 10).Select(i => Make("drop point").transform).ToArray();
        foreach (Transform t in body.eventTranform) t.position = new Vector3(30, 0, 0);
        body.eventPrefab = new[] { typeof(ItemHealthBoss), typeof(ItemDamageBoss), typeof(ItemTrapBoss) }.Select(t => Host.Prefab(t.Name, t)).ToArray();
        foreach (GameObject item in body.eventPrefab) item.tag = "Item";
        body.eventPrefab[0].GetComponent<ItemHealthBoss>().point_health = body.eventPrefab[0].GetComponent<ItemHealthBoss>().fx_health = point;
        Host.MakeAsset(holder);
        spawn.boss = holder;
        Host.Frame();
        Touch(arena.transform, player);
        Host.Run(3.1f);
        FinalBoss boss = FinalBoss.Instance;
        // no items yet: it attacks, the player's controls turn; the first wave comes at 7 s and it walks to a health item
        Host.Frame();
        Assert.True(boss.songam.activeSelf && player.invert == -1);
        Host.Run(7);
        Assert.Equal(10, GameObject.FindGameObjectsWithTag("Item").Length);
        Assert.Equal(3, StaticClass.itemHealthBoss);
        Host.Run(1);
        Assert.True(State(boss) == 1 && player.invert == 1 && boss.transform.position.x > 23);
        Assert.False(boss.songam.activeSelf);

        // the boss reaches a health item: +30 after 2 s; the player stays 2 s on another (+10), steps on a damage item (both -30) and a trap (slowed)
        ItemHealthBoss[] heals = GameObject.FindGameObjectsWithTag("Item").Select(g => g.GetComponent<ItemHealthBoss>()).Where(h => h != null).ToArray();
        Touch(heals[0], boss);
        Assert.Equal(2, StaticClass.itemHealthBoss);
        Host.Run(2.1f);
        Assert.True(boss.health == 130 && heals[0] == null);
        float health = player.health -= 40;
        Touch(heals[1], player);
        for (int i = 0; i < 110 && heals[1] != null; i++) { Touch(heals[1], player, "OnTriggerStay"); Host.Frame(); }
        Assert.Equal(health + 10, player.health);
        Touch(GameObject.FindObjectOfType<ItemDamageBoss>(), player);
        Assert.True(player.health == health - 20 && boss.health == 100);
        Host.Frame();
        Assert.Equal(3, State(boss));
        Touch(GameObject.FindObjectOfType<ItemTrapBoss>(), player);
        Assert.Equal(0.2f, player.slow);

        // it takes hits of at most 30 or exactly 50; at 0: exp, achievement, drop, the gate opens, the wall goes with it, no boss comes again
        boss.Hurt(Dmg(0, 40));
        Assert.Equal(100, boss.health);
        boss.Hurt(Dmg(0, 50));
        boss.Hurt(Dmg(0, 50));
        Assert.True(SpawnBoss3.isBoss3Die && gate.GetBool("Open") && GameObject.Find("relic(Clone)") != null);
        Assert.Equal(500, level.exp_current);
        Host.Run(2.1f);
        Assert.Equal(1, Stat("stat_1_12"));
        Assert.True(boss == null && wall == null);
        Touch(arena.transform, player);
        Host.Run(3.1f);
        Assert.Equal(0, arena.transform.childCount);
        Assert.Empty(Host.Errors);
    }
}

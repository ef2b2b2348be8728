using System;
using System.Linq;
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
    static int State(Component c) { return c.GetComponent<Animator>().GetInteger("state"); }
    /// <summary>Runs frames for the given time; true if the animator's "state" took the value in one of them.</summary>
    static bool Saw(Component c, int state, float seconds, int or = int.MinValue)
    {
        bool seen = false;
        for (float t = 0; t < seconds - 1e-4f; t += 0.02f) { Host.Frame(); seen |= State(c) == state || State(c) == or; }
        return seen;
    }
    static int Stat(string name) { int v; Steamworks.SteamUserStats.GetStat(name, out v); return v; }
    static GameObject Fx() { GameObject go = new GameObject("fx"); go.SetActive(false); return go; }
    static GameObject[] Fxs() { return new[] { Fx(), Fx(), Fx(), Fx() }; }

    /// <summary>The level's HUD that enemies report to: text line, log, level bar, quest list (quest i has id i;
    /// the given ids are in progress), the item table, the damage-number and drop prefabs.</summary>
    void World(params int[] active)
    {
        PlayerPrefs.SetString("P_S_Player1", "1");
        StaticClass.currentLevel = 5;
        foreach (int id in active) PlayerPrefs.SetInt("P_I_Quest_Step" + id, 1);
        Make("text", typeof(ShowText)).GetComponent<ShowText>().txtLog = Make("t", typeof(Text)).GetComponent<Text>();
        Make("log", typeof(ShowLog)).GetComponent<ShowLog>().txtLog = Make("t", typeof(Text)).GetComponent<Text>();
        level = Make("level", typeof(Image), typeof(LevelCharacter)).GetComponent<LevelCharacter>();
        level.arrayExp = Enumerable.Repeat(1000, 40).ToArray();
        level.txt_level_player = Make("t", typeof(Text)).GetComponent<Text>();
        Item_Data items = Make("items", typeof(Item_Data)).GetComponent<Item_Data>();
        foreach (int id in new[] { 0, 7, 9, 2001, 2002, 2003, 2004, 2007, 3001, 3004, 3005, 3006, 3007 })
            items.item_gems_set.Add(new Item_Data.Item { item_ID = id });
        Host.BeginScene();
        quests = Make("quests", typeof(DataQuestConver)).GetComponent<DataQuestConver>();
        quests.lQuest = Enumerable.Range(0, 22).Select(i => new Quest { id = i, requierNumber = 5 }).ToList();
        quests.listQuest = Make("list");
        for (int i = 0; i < 3; i++)
        {
            GameObject slot = Make("slot");
            slot.transform.parent = quests.listQuest.transform;
            Make("name", typeof(Text)).transform.parent = slot.transform;
            Make("desc", typeof(Text)).transform.parent = slot.transform;
        }
        Host.EndScene();
        point = Host.Prefab("point");
        drop = Make("drop", typeof(CreateItem));
        drop.tag = "drop";
        Make("icon", typeof(SpriteRenderer)).transform.parent = drop.transform;
        Host.MakeAsset(drop);
    }

    /// <summary>An enemy laid out as its prefab: child 0 the health bar (Enemyhealth, fill at its child 1; child 1 for
    /// the sorcerer), child 1 the muzzle, child 2 the damage-number anchor; tagged "Enemy".</summary>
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
            Make("back").transform.parent = child.transform;
            Make("fill").transform.parent = child.transform;
            child.AddComponent<Enemyhealth>();
        }
        go.transform.position = new Vector3(x, 0, 0);
        T e = go.AddComponent<T>();
        Host.EndScene();
        go.GetComponent<NavMeshAgent>().speed = 3;
        go.GetComponent<NavMeshAgent>().stoppingDistance = 1.5f;
        return e;
    }

    /// <summary>Player one as the level scene has it: the HUD objects its Start finds by name, stamina, the inventory panel.</summary>
    PlayerControlller Player(float x)
    {
        PlayerPrefs.SetInt("MuaGame", 1);
        Terrain.activeTerrain = Make("terrain", typeof(Terrain)).GetComponent<Terrain>();
        Make("hurt_canvas", typeof(Animator));
        // the skill panel (not this job's) stays asleep: the player only reads its button flags
        Make("pnSkillPlayer", typeof(SkillManager)).GetComponent<SkillManager>().enabled = false;
        Make("panels", typeof(AudioSource), typeof(OpenListBuilding));
        UnityEngine.EventSystems.EventSystem.current = Make("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
        Make("health_bar_player_1", typeof(Image));
        Make("txt_health_current_player_1", typeof(Text));
        Make("txt_health_start_player_1", typeof(Text));
        Make("stamina", typeof(StaminaCharacter)).GetComponent<StaminaCharacter>().staminaBar = Make("b", typeof(Image)).GetComponent<Image>();
        Inventory inv = Make("inventory", typeof(Inventory)).GetComponent<Inventory>();
        inv.listSlot = inv.bag = inv.transform;
        inv.txtHealth = inv.txtDamage = inv.txtArmor = Make("t", typeof(Text)).GetComponent<Text>();
        GameObject go = Make("Player", typeof(Animator), typeof(Rigidbody), typeof(BoxCollider));
        go.tag = "Player";
        go.transform.position = new Vector3(x, 0, 0);
        PlayerControlller p = go.AddComponent<PlayerControlller>();
        p.health_start = 100;
        p.blood_GO = Fxs();
        p.stunIcon = Fx();
        p.slowIcon = Make("slow", typeof(MeshRenderer)).GetComponent<Renderer>();
        p.confuseIcon = Make("confuse", typeof(MeshRenderer)).GetComponent<Renderer>();
        return p;
    }

    [Fact]
    public void J29_MeleeEnemy()
    {
        World(3);
        PlayerControlller player = Player(6);
        FriendlyAiStand ally = Make("ally", typeof(Animator), typeof(BoxCollider), typeof(FriendlyAiStand)).GetComponent<FriendlyAiStand>();
        ally.tag = "友军";
        ally.transform.position = new Vector3(-60, 0, 0);
        Enemy e = Body<Enemy>(0);
        e._health_start = 30; e.exp = 20; e.questid = 3; e.point_health = point; e.objDrop = drop; e.id = new[] { 7 };
        e.stun_GO = Fx(); e.slow_GO = Fx(); e._confuse_GO = Fx(); e.trigger_damage_confuse = Fx();
        e.blood_GO = Fxs(); e.slash_GO = Fxs();
        GameObject hitbox = Make("hitbox", typeof(BoxCollider));
        hitbox.transform.parent = e.transform;
        hitbox.AddComponent<SkectonTriggerAttack>();
        NavMeshAgent agent = e.GetComponent<NavMeshAgent>();
        Host.Frames(10);
        Assert.Equal(1, State(e));
        Assert.Equal(player.transform.position, agent.destination);
        Assert.True(e.transform.position.x > 0.4f);
        Assert.True(Saw(e, 5, 2));
        Assert.True(Vector3.Distance(e.transform.position, player.transform.position) <= 1.5f);

        // its weapons: the typed message to the player and the ally, TakeDamage from a contact hitbox
        GameObject sword = Make("sword", typeof(EnemyAttack));
        sword.GetComponent<EnemyAttack>().damage = 10;
        sword.GetComponent<EnemyAttack>().type_action = EnemyAttack.types.Hurt;
        Host.BeginScene();
        EnemyDefenseAttack mace = Make("mace", typeof(EnemyDefenseAttack)).GetComponent<EnemyDefenseAttack>();
        mace.type_action = EnemyDefenseAttack.types.Stun;
        mace.time_action_skill = 1;
        Host.EndScene();
        EnemyDamage claw = Make("claw", typeof(EnemyDamage)).GetComponent<EnemyDamage>();
        claw.damage = 5;
        Host.Frame();
        System.IO.File.WriteAllLines("/tmp/f-errors.txt", Host.Errors.Distinct());
        float health = player.health;
        Touch(sword.transform, player);
        Assert.Equal(health - 10, player.health);
        Touch(mace.transform, player);
        Assert.True(player.stunIcon.activeSelf);
        Touch(claw.transform, player);
        Assert.Equal(health - 25, player.health);
        Touch(claw.transform, ally);
        Touch(sword.transform, ally);
        Assert.True(Saw(ally, 2, 0.1f));
        GameObject wall = Make("wall", typeof(Animator), typeof(BoxCollider), typeof(Construction));
        wall.tag = "建造";
        Host.Frame();
        Touch(sword.transform, wall.transform);
        Assert.True(wall.GetComponent<Animator>().GetBool("伤害"));
        Touch(hitbox.transform, wall.transform);
        Assert.True(Saw(e, 5, 0.1f));

        // status effects: the stun holds it while the clip plays, the slow cuts its speed, confusion turns it on enemies
        Animator anim = e.GetComponent<Animator>();
        e.Stun(Dmg(1, 0));
        Assert.True(e.stun_GO.activeSelf);
        anim.currentState = "stunned";
        Vector3 at = e.transform.position;
        player.transform.position = new Vector3(12, 0, 0);
        Host.Run(0.5f);
        Assert.Equal(at, e.transform.position);
        Host.Run(0.6f);
        Assert.False(e.stun_GO.activeSelf);
        Assert.False(anim.GetBool("is_stun"));
        anim.currentState = "walk";
        e.Slow(Dmg(2, 0));
        Assert.Equal(0.5f, agent.speed);
        Host.Run(2.1f);
        Assert.Equal(3f, agent.speed);
        Enemy other = Body<Enemy>(16);
        other.GetComponent<NavMeshAgent>().speed = 0;
        e.Confuse(Dmg(3, 0));
        Assert.True(e.trigger_damage_confuse.activeSelf);
        Host.Run(0.5f);
        Assert.Equal(other.transform.position, agent.destination);
        Host.Run(3);
        Assert.False(e._confuse_GO.activeSelf);
        Assert.Equal(player.transform.position, agent.destination);

        // hits: a zero hit does nothing; the pet's and the last hit kill it: exp, quest, lore, drop, untagged, gone
        e.Hurt(Dmg(0, 0));
        Assert.False(e.blood_GO[0].activeSelf);
        e.Pet(Dmg(0, 10));
        Assert.False(e.blood_GO[0].activeSelf);
        e.Hurt(Dmg(0, 12));
        Assert.True(e.blood_GO[0].activeSelf && e.slash_GO[0].activeSelf);
        Host.Frame();
        Assert.Equal(2, State(e));
        e.Hurt(Dmg(0, 12));
        Assert.Equal(4, State(e));
        Assert.Equal(20, level.exp_current);
        Assert.Equal(1, quests.GetQuest(3).currentProcess);
        Assert.Equal(1, PlayerPrefs.GetInt("P_I_Story0"));
        Assert.Equal(" Lore Unlocked", ShowText.instance.txtLog.text);
        CreateItem item = GameObject.FindObjectOfType<CreateItem>();
        Assert.Equal(7, item.id);
        Assert.Equal(4, item.amount);
        e.Hurt(Dmg(0, 12));
        Assert.Equal(20, level.exp_current);
        other.point_health = point; other.exp = 5; other.id = new int[0];
        other.Pet(Dmg(0, 100));
        Assert.Equal(25, level.exp_current);
        Assert.Equal(1, quests.GetQuest(3).currentProcess);
        Host.Frame();
        Assert.Single(GameObject.FindGameObjectsWithTag("drop"));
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
        GameObject loot = Host.Prefab("loot");
        loot.tag = "drop";
        GameObject house = Make("house", typeof(Animator), typeof(BoxCollider), typeof(Construction));
        house.tag = "BuildingSystem";
        house.transform.position = new Vector3(10, 0, 0);
        EnemyAttackBase raider = Body<EnemyAttackBase>(0);
        raider.exp = 15; raider.point_health = point; raider.itemDrop = new[] { loot };
        raider.blood_hurt = Fx(); raider.stun_GO = Fx(); raider.slow_GO = Fx(); raider._confuse_GO = Fx(); raider.trigger_damage_confuse = Fx();
        Host.Frames(5);
        Assert.Equal(1, State(raider));
        Assert.Equal(house.transform.position, raider.GetComponent<NavMeshAgent>().destination);
        Touch(raider, house.transform);
        Assert.True(Saw(raider, 5, 0.6f));
        raider.Stun(Dmg(1, 0));
        Assert.True(raider.stun_GO.activeSelf);
        Host.Run(1.1f);
        Assert.False(raider.stun_GO.activeSelf);
        Assert.True(raider.GetComponent<Animator>().GetBool("no_stun"));
        raider.Slow(Dmg(1, 0));
        Assert.Equal(0.5f, raider.GetComponent<NavMeshAgent>().speed);
        raider.Confuse(Dmg(1, 0));
        Assert.True(raider.trigger_damage_confuse.activeSelf);
        Host.Run(1.1f);
        Assert.Equal(3f, raider.GetComponent<NavMeshAgent>().speed);
        Assert.False(raider._confuse_GO.activeSelf);
        raider.Hurt(Dmg(0, 60));
        Assert.True(raider.blood_hurt.activeSelf);
        Assert.Empty(GameObject.FindGameObjectsWithTag("drop"));
        raider.Hurt(Dmg(0, 60));
        Assert.Equal(4, State(raider));
        Assert.False(raider.GetComponent<NavMeshAgent>().enabled);
        Assert.Equal(15, level.exp_current);
        Assert.Single(GameObject.FindGameObjectsWithTag("drop"));
        raider.Hurt(Dmg(0, 60));
        Assert.Single(GameObject.FindGameObjectsWithTag("drop"));
        Host.Run(3.1f);
        Assert.True(raider == null);

        // the centaur goes for buildings or players at random (only a building stands here), or for allies
        CentaurianAttackBase centaur = Body<CentaurianAttackBase>(-10);
        centaur.isAttackBuilding = true; centaur.startHealth = 50; centaur.itemDrop = new[] { loot };
        centaur.stunSprite = Fx(); centaur.slowSprite = Fx(); centaur.confuseSprite = Fx();
        CentaurianAttackBase guard = Body<CentaurianAttackBase>(-20);
        GameObject ally = Make("ally", typeof(BoxCollider));
        ally.tag = "友军";
        ally.transform.position = new Vector3(-30, 0, 0);
        Host.Frames(20);
        Assert.Equal(house.transform, centaur.target);
        Assert.Equal(ally.transform, guard.target);
        Assert.Equal(1, State(centaur));
        Assert.Equal(house.transform.position, centaur.GetComponent<NavMeshAgent>().destination);
        Assert.True(Saw(centaur, 5, 8));
        centaur.Stunned(1);
        Assert.True(centaur.stunSprite.activeSelf);
        Assert.Equal(3, State(centaur));
        Host.Run(1.1f);
        Assert.False(centaur.stunSprite.activeSelf);
        centaur.Slow(40);
        Assert.Equal(1.8f, centaur.GetComponent<NavMeshAgent>().speed, 3);
        centaur.gameObject.SendMessage("TakeDamage", 20);
        Host.Frame();
        Assert.Equal(2, State(centaur));
        centaur.gameObject.SendMessage("TakeDamage", 40);
        Assert.Equal(4, State(centaur));
        Assert.False(centaur.GetComponent<Collider>().enabled);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("drop").Length);
        centaur.GetComponent<Animator>().currentState = "down";
        Host.Frame();
        Assert.Equal(4, State(centaur));
        Host.Run(2.1f);
        Assert.True(centaur == null);
        Assert.Empty(Host.Errors);
    }

    /// <summary>Steam and the achievement keeper, with the stats loaded.</summary>
    static void Steam()
    {
        Make("steam", typeof(SteamManager), typeof(StaticClass).Assembly.GetType("HandleArchievement"));
        Host.Frames(3);
    }

    [Fact]
    public void J31_RangedEnemies()
    {
        World(4, 6, 17);
        Steam();
        GameObject player = Make("Player", typeof(BoxCollider));
        player.tag = "Player";
        GameObject arrow = Host.Prefab("arrow", typeof(shoot_attack)), bolt = Host.Prefab("bolt", typeof(Rigidbody));
        RavenEnemy raven = Body<RavenEnemy>(18);
        raven.exp = 10; raven.questid = 4; raven.point_health = point; raven.objDrop = drop; raven.id = new[] { 9 };
        raven.arrow_go = bolt; raven.slow_GO = Fx(); raven.blood_GO = Fxs();
        GameObject sight = Make("sight", typeof(BoxCollider));
        sight.transform.parent = raven.transform;
        sight.AddComponent<RavenTriggerAttack>();
        SorcererEnemy sorcerer = Body<SorcererEnemy>(-25, 1);
        sorcerer.point_health = point; sorcerer.objDrop = drop; sorcerer.id = new[] { 9 }; sorcerer.arrow_go = bolt; sorcerer.skill_go = arrow;
        sorcerer.stun_GO = Fx(); sorcerer.slow_GO = Fx(); sorcerer.blood_GO = new GameObject[0];
        RavenCoverEnemy cover = Body<RavenCoverEnemy>(5);
        cover.questid = 6; cover.point_health = point; cover.arrow_attack = arrow;
        Host.Frames(5);
        // each keeps its distance: the raven 12 units to the player's side, the sorcerer 9
        Assert.Equal(new Vector3(12, 0, 0), raven.GetComponent<NavMeshAgent>().destination);
        Assert.Equal(new Vector3(-9, 0, 0), sorcerer.GetComponent<NavMeshAgent>().destination);
        Assert.Equal(1, State(raven));
        Touch(sight.transform, player.transform);
        Assert.True(Saw(raven, 5, 1.1f));
        raven.ShootArrow();
        Rigidbody shot = GameObject.Find("bolt(Clone)").GetComponent<Rigidbody>();
        Assert.True(Vector3.Distance(shot.velocity, (new Vector3(0, 1, 0) - shot.transform.position).normalized * 50) < 0.01f);
        Touch(cover, player.transform, "OnTriggerStay");
        Touch(cover, player.transform);
        Assert.Equal(-1.2f, cover.transform.localScale.x);
        cover.ShootEvent();
        GameObject coverShot = GameObject.Find("arrow(Clone)");
        Host.Run(1);
        Assert.True(coverShot.transform.position.x < 5 - 9);
        Host.Run(2.1f);
        Assert.True(coverShot == null);
        GameObject sight2 = Make("sight", typeof(BoxCollider));
        sight2.transform.parent = sorcerer.transform;
        sight2.AddComponent<SorcererTriggerAttack>();
        Touch(sight2.transform, player.transform);
        Assert.True(Saw(sorcerer, 5, 1.1f, 6));
        sorcerer.Skill();
        Assert.Equal(new Vector3(0, 0.3f, 0), GameObject.Find("arrow(Clone)").transform.position);
        Touch(sight2.transform, player.transform, "OnTriggerExit");

        // status effects: the sorcerer stands stunned, then takes up its spot again; the raven is slowed
        sorcerer.Stun(Dmg(1, 0));
        player.transform.position = new Vector3(-30, 0, 0);
        Host.Run(0.5f);
        Assert.Equal(new Vector3(-9, 0, 0), sorcerer.GetComponent<NavMeshAgent>().destination);
        Host.Run(0.6f);
        Assert.False(sorcerer.stun_GO.activeSelf);
        Assert.Equal(new Vector3(-21, 0, 0), sorcerer.GetComponent<NavMeshAgent>().destination);
        raven.Slow(Dmg(1, 0));
        Assert.Equal(0.5f, raven.GetComponent<NavMeshAgent>().speed);
        Host.Run(1.1f);
        Assert.Equal(3f, raven.GetComponent<NavMeshAgent>().speed);

        // deaths: exp once, quest, lore, achievement, drop; the cover's quest counts once however often it is hit
        raven.Stun(Dmg(0, 40));
        raven.Confuse(Dmg(0, 40));
        Assert.True(raven.blood_GO[1].activeSelf);
        raven.Pet(Dmg(0, 30));
        sorcerer.Hurt(Dmg(0, 100));
        cover.Hurt(Dmg(0, 100));
        cover.Hurt(Dmg(0, 100));
        Host.Frame();
        Assert.Equal(4, State(raven));
        Assert.Equal(4, State(sorcerer));
        Assert.Equal(4, State(cover));
        Assert.Equal(20, level.exp_current);
        Assert.Equal(1, quests.GetQuest(4).currentProcess);
        Assert.Equal(1, quests.GetQuest(17).currentProcess);
        Assert.Equal(1, quests.GetQuest(6).currentProcess);
        Assert.True(PlayerPrefs.GetInt("P_I_Story1") == 1 && PlayerPrefs.GetInt("P_I_Story8") == 1);
        Assert.True(Stat("stat_1_4") == 1 && Stat("stat_1_7") == 1);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("drop").Length);
        Host.Run(1.1f);
        Assert.Equal("Untagged", raven.tag);

        // the archer and the scout chase (the archer while its run clip plays), shoot, are stunned, slowed, confused, die into a drop (none listed for the scout)
        EnemyRange archer = Body<EnemyRange>(-36);
        archer.startHealth = 20; archer.bullet = bolt; archer.gunPosition = archer.transform.GetChild(1); archer.point_health = point;
        archer.itemDrop = new[] { drop }; archer.stunSprite = Fx(); archer.slowSprite = Fx(); archer.confuseSprite = Fx();
        IntelEnemy scout = Body<IntelEnemy>(-24);
        scout.startHealth = 20; scout.itemDrop = new GameObject[0]; scout.stunSprite = Fx(); scout.slowSprite = Fx(); scout.confuseSprite = Fx();
        archer.GetComponent<Animator>().currentState = "run";
        Host.Frames(3);
        Assert.Equal(player.transform.position, archer.GetComponent<NavMeshAgent>().destination);
        Assert.Equal(player.transform.position, scout.GetComponent<NavMeshAgent>().destination);
        archer.gameObject.SendMessage("ShootEvent");
        Vector3 aim = (new Vector3(-30, 1, 0) - archer.gunPosition.position).normalized * 10;
        Assert.True(Vector3.Distance(aim, GameObject.FindGameObjectsWithTag("Untagged").Last(g => g.name == "bolt(Clone)").GetComponent<Rigidbody>().velocity) < 0.01f);
        archer.Stunned(1);
        Assert.Equal(3, State(archer));
        scout.Confuse(1);
        Assert.True(scout.target.CompareTag("Enemy") && scout.target != scout.transform);
        Host.Run(1.1f);
        Assert.False(archer.stunSprite.activeSelf || scout.confuseSprite.activeSelf);
        Assert.Equal(1, State(archer));
        Assert.Equal(player.transform, scout.target);
        archer.Slow(50);
        Assert.Equal(1.5f, archer.GetComponent<NavMeshAgent>().speed);
        archer.Hurt(Dmg(0, 25));
        scout.gameObject.SendMessage("TakeDamage", 25);
        Assert.Equal(4, State(archer));
        Assert.Equal(4, State(scout));
        Assert.False(archer.GetComponent<Collider>().enabled || scout.GetComponent<Collider>().enabled);
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("drop").Length);
        Host.Run(2.1f);
        Assert.True(archer == null && scout == null);
        Assert.Empty(Host.Errors);
    }

    static float Bar(Component c, int bar = 0) { return c.transform.GetChild(bar).GetChild(1).localScale.x; }

    [Fact]
    public void J32_Bosses()
    {
        World(8, 9, 10, 19, 20, 21);
        Steam();
        GameObject player = Make("Player", typeof(BoxCollider));
        player.tag = "Player";
        GameObject relic = Host.Prefab("relic");
        relic.tag = "drop";

        // the ronin boss (under its camp) chases, is stunned, leashes home healing when drawn 50 away
        MyEnemy ronin = Body<MyEnemy>(10);
        GameObject camp = Make("camp");
        ronin.transform.parent = camp.transform;
        ronin.isBoss = true; ronin.exp = 50; ronin.questid = 8; ronin.point_health = point; ronin.objDrop = drop; ronin.id = new[] { 9 }; ronin.itemBoss = relic;
        ronin.blood_GO = Fxs(); ronin.slash_GO = Fxs(); ronin.stun_GO = Fx(); ronin.slow_GO = Fx();
        Host.Frames(3);
        Assert.Equal(player.transform.position, ronin.GetComponent<NavMeshAgent>().destination);
        ronin.Stun(Dmg(1, 0));
        Assert.True(ronin.stun_GO.activeSelf && ronin.GetComponent<Animator>().GetBool("is_stun"));
        Host.Run(1.1f);
        Assert.False(ronin.stun_GO.activeSelf);
        ronin.Hurt(Dmg(0, 8));
        Assert.Equal(0.92f, Bar(ronin), 3);
        ronin.transform.position = new Vector3(61, 0, 0);
        Host.Frames(10);
        Assert.Equal(new Vector3(10, 0, 0), ronin.GetComponent<NavMeshAgent>().destination);
        Assert.Equal(0.94f, Bar(ronin), 3);

        // the dragon flies at the player, breathes fire, takes the damage of a hit
        MamaDragon dragon = Body<MamaDragon>(-8);
        dragon._health_start = 50; dragon.position_attack = dragon.transform.GetChild(1); dragon.fire_attack = Host.Prefab("fire", typeof(Rigidbody));
        Host.Frames(3);
        Assert.True(dragon.transform.position.x > -8 + 0.2f);
        dragon.transform.position = new Vector3(-1.5f, 0, 0);
        Host.Frame();
        Assert.True(dragon.GetComponent<Animator>().GetBool("attack"));
        dragon.Attack();
        Assert.True(GameObject.Find("fire(Clone)").GetComponent<Rigidbody>().velocity.x > 0);
        dragon.gameObject.SendMessage("Hurt", Dmg(4, 10));
        Assert.Equal(0.8f, Bar(dragon), 3);

        // the centaur circles past the player, then charges; the stun clip holds it
        Centaurian centaur = Body<Centaurian>(-20);
        centaur.startHealth = 40; centaur.exp = 30; centaur.questid = 10; centaur.point_health = point; centaur.objDrop = drop; centaur.id = new[] { 9 };
        centaur.stun_GO = Fx(); centaur.blood_GO = Fxs(); centaur.slash_GO = Fxs();
        Host.Frame();
        centaur.NavResume();
        Host.Frames(3);
        NavMeshAgent legs = centaur.GetComponent<NavMeshAgent>();
        Assert.Equal(new Vector3(30, 0, 0), legs.destination);
        Host.Run(3);
        Assert.Equal(player.transform.position, legs.destination);
        centaur.Stun(Dmg(2, 0));
        Assert.Equal(3, State(centaur));
        centaur.GetComponent<Animator>().currentState = "stun";
        player.transform.position = new Vector3(0, 0, 5);
        Host.Run(0.5f);
        Assert.Equal(Vector3.zero, legs.destination);
        Host.Run(1.6f);
        centaur.GetComponent<Animator>().currentState = "walk";
        Host.Frame();
        Assert.Equal(player.transform.position, legs.destination);

        // the crakster blocks every other weapon hit and heals on a zero hit, slides from the first contact
        CraksterEnemy crak = Body<CraksterEnemy>(25);
        crak.exp = 40; crak.questid = 9; crak.point_health = point; crak.objDrop = drop; crak.id = new[] { 9 };
        crak.blood_GO = Fxs(); crak.slash_GO = Fxs(); crak.hit_GO = Fxs();
        GameObject guard = Make("guard"), skid = Make("skid");
        guard.transform.parent = skid.transform.parent = crak.transform;
        guard.AddComponent<TriggerBlockCrakster>();
        skid.AddComponent<TriggerSlideCrakster>();
        GameObject blade = Make("blade", typeof(BoxCollider));
        blade.tag = "WeaponPlayer";
        Host.Frame();
        Touch(guard.transform, blade.transform);
        Host.Frame();
        Assert.Equal(7, State(crak));
        crak.GetComponent<Animator>().currentState = "block";
        Host.Frame();
        crak.Hurt(Dmg(0, 30));
        Assert.True(crak.hit_GO[0].activeSelf);
        crak.GetComponent<Animator>().currentState = "";
        Host.Frame();
        Touch(guard.transform, blade.transform);
        crak.Hurt(Dmg(0, 30));
        Assert.Equal(0.7f, Bar(crak), 3);
        crak.Hurt(Dmg(0, 0));
        Assert.Equal(0.75f, Bar(crak), 3);
        Touch(skid.transform, player.transform);
        Host.Frame();
        Assert.Equal(8, State(crak));

        // the dreadgon heals to half once below a quarter; the helligion is knocked down by a heavy hit; its nest hatches one per spot
        DreadgonEnemy dread = Body<DreadgonEnemy>(-40);
        dread.point_health = point; dread.objDrop = drop; dread.id = new[] { 9 }; dread.buff_health = Fx(); dread.stun_particle = Fx();
        dread.fire_emit = Make("flame", typeof(ParticleEmitter)).GetComponent<ParticleEmitter>();
        Helligion hell = Body<Helligion>(30);
        hell.point_health = point; hell.objDrop = drop; hell.id = new[] { 9 }; hell.blood_GO = Fxs(); hell.slash_GO = Fxs();
        GameObject nest = Make("nest");
        for (int i = 0; i < 2; i++) Make("spot").transform.parent = nest.transform;
        nest.transform.GetChild(1).position = new Vector3(3, 0, 3);
        nest.AddComponent<HeligionSpawn>().enemy_spawn = Host.Prefab("imp");
        Host.Frame();
        Assert.Equal(new Vector3(3, 0, 3), GameObject.FindGameObjectsWithTag("Untagged").Last(g => g.name == "imp(Clone)").transform.position);
        dread.Hurt(Dmg(0, 80));
        Assert.True(dread.buff_health.activeSelf);
        Assert.Equal(0.5f, Bar(dread), 3);
        hell.Hurt(Dmg(0, 20));
        Host.Frame();
        Assert.Equal(-1, State(hell));

        // deaths: exp, quests, lore, achievements, drops (and the ronin's relic, its camp gone after 3 s)
        ronin.Hurt(Dmg(0, 200));
        centaur.Hurt(Dmg(0, 40));
        crak.Hurt(Dmg(0, 100));
        dread.Hurt(Dmg(0, 60));
        hell.Pet(Dmg(0, 100));
        foreach (Component boss in new Component[] { ronin, centaur, crak, dread, hell }) Assert.Equal(4, State(boss));
        Assert.Equal(130, level.exp_current);
        foreach (int q in new[] { 8, 9, 10, 19, 20, 21 }) Assert.Equal(1, quests.GetQuest(q).currentProcess);
        foreach (int story in new[] { 3, 4, 6, 9, 10 }) Assert.Equal(1, PlayerPrefs.GetInt("P_I_Story" + story));
        Host.Frame();
        foreach (int stat in new[] { 2, 5, 6, 8, 9 }) Assert.Equal(1, Stat("stat_1_" + stat));
        Assert.True(SpawnBossRonin.isBossDie);
        Assert.Equal(6, GameObject.FindGameObjectsWithTag("drop").Length);
        centaur.GetComponent<Animator>().currentState = "down";
        Host.Run(3.1f);
        Assert.True(camp == null && centaur == null && hell == null);
        Assert.Empty(Host.Errors);
    }
}

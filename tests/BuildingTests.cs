using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>J24-J28: base building, turrets, bridge, title upgrade, cart.</summary>
public class BuildingTests : GameTest
{
    static Text NewText(string name) { return Make(name, typeof(Text)).GetComponent<Text>(); }

    /// <summary>
    /// Each call appends to the parent's child list, so the order of Node calls fixes the indices
    /// GetChild sees. In BuildingPrefab, icons is child 0 and health is child 1, and under health
    /// the frame is 0 and the fill is 1, which the restore test reads as GetChild(1).GetChild(1).
    /// </summary>
    static GameObject Node(string name, GameObject parent, params System.Type[] types)
    {
        GameObject go = Host.Prefab(name, types);
        go.transform.parent = parent.transform;
        return go;
    }

    static GameObject Find(string name) { return GameObject.Find(name); }

    // The base scene's shared parts: the quest list (quest 16 counts buildings), the log and hint
    // panels, the event system, the player (tag Player), and building 1 under Resources.
    static Collider BaseScene()
    {
        EventSystem.current = Make("EventSystem").AddComponent<EventSystem>();
        Host.BeginScene();
        DataQuestConver quests = Make("DataQuestConver", typeof(DataQuestConver)).GetComponent<DataQuestConver>();
        quests.lQuest = new List<Quest> { new Quest { id = 16 } };
        quests.listQuest = Make("listQuest");
        for (int i = 0; i < 3; i++) Make("slot" + i).transform.parent = quests.listQuest.transform;
        Make("ShowLog", typeof(ShowLog)).GetComponent<ShowLog>().txtLog = NewText("log");
        Make("ShowText", typeof(ShowText)).GetComponent<ShowText>().txtLog = NewText("hint");
        GameObject player = Make("Player", typeof(BoxCollider));
        player.tag = "Player";
        Host.EndScene();
        // The building is registered after EndScene, so it is not an object of the scene; Place
        // and the turret test load it by this path.
        Resources.Register("Building/1", BuildingPrefab());
        return player.GetComponent<Collider>();
    }

    // Building type 1, a miner costing 100 money, as its prefab holds it: tagged BuildingSystem,
    // child 0 the panel icons and claim alert, child 1 the health bar (frame, fill), the explosion
    // and the raiders its claims call.
    static GameObject BuildingPrefab()
    {
        GameObject p = Host.Prefab("Building1", typeof(Building), typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider));
        p.tag = "BuildingSystem";
        Building b = p.GetComponent<Building>();
        // With moneyCost 100, two placements from 400 money leave 200 and one placement from 150
        // leaves 50, as the tests assert.
        b.type = 1; b.moneyCost = 100; b.miner = true;
        GameObject icons = Node("icons", p);
        b.iconUpgrade = Node("iconUpgrade", icons);
        b.iconDestroy = Node("iconDestroy", icons);
        b.ClaimAlert = Node("ClaimAlert", icons);
        GameObject bar = Node("health", p, typeof(Enemyhealth));
        Node("frame", bar); Node("fill", bar);
        b.texture = new Texture2D[2];
        b.explosions = Host.Prefab("explosion");
        b.enemies = new[] { Host.Prefab("raider0"), Host.Prefab("raider1"), Host.Prefab("raider2") };
        return p;
    }

    /// <summary>
    /// The clone is named Building1(Clone), which is the name the tests look up with Find.
    /// </summary>
    static Building Place()
    {
        return ((GameObject)Object.Instantiate(Resources.Load("Building/1"))).GetComponent<Building>();
    }

    static int Money() { return PlayerPrefs.GetInt("P_I_Money"); }

    [Fact]
    public void J24_BaseBuilding_PickPlaceCancelRestore()
    {
        // A temporary PlayerPrefs file lets the saved values outlive Host.Shutdown and Host.Reset
        // once the same path is set again for the restore step.
        string save = System.IO.Path.GetTempFileName();
        PlayerPrefs.File = save;
        Collider player = BaseScene();
        player.transform.position = new Vector3(10, 0, 20);
        GameObject checker = Host.Prefab("Checker", typeof(MeshRenderer), typeof(BoxCollider), typeof(BuildChecker));
        checker.tag = "BuildChecker";
        // The same checker prefab serves ids 1 and 3, the two ids that item_click is given below.
        Resources.Register("Building/Checker/1", checker);
        Resources.Register("Building/Checker/3", checker);
        PlayerBuilding builder = player.gameObject.AddComponent<PlayerBuilding>();
        Host.BeginScene();
        SelectBuildUI menu = Make("SelectBuildUI", typeof(SelectBuildUI)).GetComponent<SelectBuildUI>();
        menu.btn_select_default = Make("btn_default", typeof(Button)).GetComponent<Button>();
        menu.currentBuildingItem = NewText("count");
        menu.fail = NewText("fail");
        Host.EndScene();
        Host.Frame();

        // The menu refuses twice and then passes once: 9 money is too little, a count of 5 is the
        // limit, and a count of 4 with 150 money lets id 1 through, hides the menu and sets
        // currentBuilding to 1.
        PlayerPrefs.SetInt("P_I_Money", 9);
        menu.item_click(1);
        Assert.Equal("没有足够的材料！", menu.fail.text);
        PlayerPrefs.SetInt("P_I_Money", 150);
        PlayerPrefs.SetInt("P_I_BuildingItem", 5);
        menu.item_click(1);
        Assert.Equal("maximum 5 building !", menu.fail.text);
        Assert.Equal(0, StaticClass.currentBuilding);
        PlayerPrefs.SetInt("P_I_BuildingItem", 4);
        menu.item_click(1);
        Assert.False(menu.gameObject.activeSelf);
        Assert.Equal(1, StaticClass.currentBuilding);

        // PlayerBuilding disables itself at Start; the menu's item button enables it (scene wiring).
        builder.enabled = true;
        Host.Frame();
        BuildChecker preview = player.GetComponentInChildren<BuildChecker>();
        // The preview appears at the player's position (10, 0, 20) moved by 2 on x.
        Assert.Equal(new Vector3(12, 0, 20), preview.transform.position);
        // Holding R for three frames turns the preview to 15 degrees about y, and that value is
        // later saved as rotationY.
        Input.Press(KeyCode.R);
        Host.Frames(3);
        Input.Release(KeyCode.R);
        Assert.Equal(15f, preview.transform.eulerAngles.y, 3);

        GameObject wall = Make("Wall", typeof(BoxCollider));
        wall.tag = "BuildingSystem";
        // The physics step reports the overlap; the frames drawn before the next step keep it.
        preview.gameObject.SendMessage("OnTriggerStay", wall.GetComponent<Collider>());
        // The overlap keeps the preview red through two short clicks (0.01 and 0.005 seconds) and
        // nothing is built; the third click, in a frame of default length, builds.
        Input.Press("Mouse0");
        Host.Frame(0.01f);
        Assert.Equal(Color.red, preview.GetComponent<Renderer>().material.color);
        Input.Press("Mouse0");
        Host.Frame(0.005f);
        Assert.Equal(Color.red, preview.GetComponent<Renderer>().material.color);
        Assert.Null(Find("Building1(Clone)"));
        Input.Press("Mouse0");
        Host.Frame();
        // Placing destroys the preview and puts currentBuilding back to 0; the building stands at
        // y -0.5 although the preview was at y 0.
        Assert.True(preview == null);
        Assert.Equal(0, StaticClass.currentBuilding);
        GameObject placed = Find("Building1(Clone)");
        Assert.Equal(new Vector3(12, -0.5f, 20), placed.transform.position);
        // Money and count are checked one frame after placement: 150 - 100 = 50 money, and the
        // count goes from 4 to 5.
        Host.Frame();
        Assert.Equal(50, Money());
        Assert.Equal(5, PlayerPrefs.GetInt("P_I_BuildingItem"));
        // The saved JSON sits under P_S_Building followed by the building's id (here 1) and holds
        // its type, rotation and health.
        JsonData json = JsonMapper.ToObject(PlayerPrefs.GetString("P_S_Building1"));
        Assert.Equal(1, (int)json["id"]);
        Assert.Equal(1, (int)json["type"]);
        Assert.Equal(15, (int)json["rotationY"]);
        Assert.Equal(100, (int)json["health"]);
        // A refused placement (50 money, cost 100) leaves the building count as it was.
        Place();
        Host.Frame();
        Assert.Equal("材料不足", ShowLog.instance.txtLog.text);
        Assert.Equal(5, PlayerPrefs.GetInt("P_I_BuildingItem"));

        // At the limit, ids from 3 up still pass; right click cancels the preview.
        menu.gameObject.SetActive(true);
        // The reopened menu shows the count of 5 saved above.
        Assert.Equal("5", menu.currentBuildingItem.text);
        menu.item_click(3);
        Assert.Equal(3, StaticClass.currentBuilding);
        Host.Frame();
        Assert.NotNull(player.GetComponentInChildren<BuildChecker>());
        // A right click followed by two frames removes the preview without building anything, so
        // no clone named for id 3 is found.
        Input.Press("Mouse1");
        Host.Frame();
        Host.Frame();
        Assert.Null(player.GetComponentInChildren<BuildChecker>());
        Assert.Equal(0, StaticClass.currentBuilding);
        Assert.Null(Find("Building/3(Clone)"));
        Assert.Empty(Host.Errors);

        // The next start: BuildingManager restores the saved building without charging.
        Host.Shutdown();
        Host.Reset();
        PlayerPrefs.File = save;
        BaseScene();
        // Saved at level 2 with health 150: restored with both, its bar at 150 of the level's 200.
        PlayerPrefs.SetString("P_S_Building1", JsonMapper.ToJson(new Building.BuildingItem(1, 1, 2, 12, -0.5, 20, 150, 15)));
        Make("BuildingManager", typeof(BuildingManager));
        Host.Run(1.1f);
        Building restored = Find("Building1(Clone)").GetComponent<Building>();
        Assert.Equal(new Vector3(12, -0.5f, 20), restored.transform.position);
        Assert.Equal(15f, restored.transform.eulerAngles.y, 3);
        Assert.Equal(1, restored.id);
        Assert.Equal(150, restored.health);
        // Health 150 out of the level-2 maximum of 200 gives the fill a width of 150 / 200 = 0.75;
        // GetChild(1).GetChild(1) is the fill under the health bar.
        Assert.Equal(0.75f, restored.transform.GetChild(1).GetChild(1).localScale.x);
        Assert.Equal(50, Money());
        Assert.Empty(Host.Errors);
        System.IO.File.Delete(save);
    }

    [Fact]
    public void J24_BuildingPanel_UpgradeClaimSellRaid()
    {
        Collider player = BaseScene();
        // 400 money pays for both buildings at 100 each and leaves 200; the three material keys
        // start at 1.
        PlayerPrefs.SetInt("P_I_Money", 400);
        foreach (string key in new[] { "P_I_Skin2", "P_I_Metal2", "P_I_Gold2" }) PlayerPrefs.SetInt(key, 1);
        Building mine = Place(), other = Place();
        Host.Frame();
        Assert.Equal(200, Money());
        // Ids follow the order of placement.
        Assert.Equal(new[] { 1, 2 }, new[] { mine.id, other.id });

        GUI.pressed = "升级";
        mine.gameObject.SendMessage("OnGUI");
        Assert.Equal(1, mine.level);
        // Before this, with no player in the trigger, the 升级 press left the level at 1. Once the
        // player enters and E is pressed, OnGUI upgrades to level 2 with full health 200 for 100
        // money (200 - 100 = 100 left) and saves the new level.
        mine.gameObject.SendMessage("OnTriggerEnter", player);
        Assert.True(mine.iconUpgrade.activeSelf);
        PlayerPrefs.SetInt("P_I_Skin2", 0);  // no metal cost: no metal needed
        Input.Press(KeyCode.E);
        Host.Frame();
        mine.gameObject.SendMessage("OnGUI");
        Assert.Equal(2, mine.level);
        Assert.Equal(200, mine.health);
        Assert.Equal(100, Money());
        Assert.Equal(2, (int)JsonMapper.ToObject(PlayerPrefs.GetString("P_S_Building1"))["level"]);
        // A second upgrade in the same state, with 100 money left, is refused and writes the
        // shortage message to the log.
        mine.gameObject.SendMessage("OnGUI");
        Assert.Equal(2, mine.level);
        Assert.Equal("没有足够的材料", ShowLog.instance.txtLog.text);

        // Claiming from skin 0, metal 1 and gold 1 gives 40, 21 and 3, so one claim adds 40 skin,
        // 20 metal and 2 gold and hides the claim alert.
        GUI.pressed = "认领";
        mine.gameObject.SendMessage("OnGUI");
        Assert.Equal(40, PlayerPrefs.GetInt("P_I_Skin2"));
        Assert.Equal(21, PlayerPrefs.GetInt("P_I_Metal2"));
        Assert.Equal(3, PlayerPrefs.GetInt("P_I_Gold2"));
        Assert.False(mine.ClaimAlert.activeSelf);
        // At level 2 gold is compared with the 2 x 2 charged: 3 is short, nothing is taken.
        mine.moneyCost = 0; mine.goldCost = 2;
        GUI.pressed = "升级";
        mine.gameObject.SendMessage("OnGUI");
        Assert.Equal(3, PlayerPrefs.GetInt("P_I_Gold2"));
        // With 认领 still pressed, the building has its own two children (icons and health) plus six
        // more after Host.Run(20, 1f). After the clock moves half an hour the alert returns, and
        // the next claim adds six more.
        GUI.pressed = "认领";
        Host.Run(20, 1f);
        Assert.Equal(2 + 6, mine.transform.childCount);
        Time.time += 1800;  // half an hour on; nothing else here runs on the clock
        Host.Frame();
        Assert.True(mine.ClaimAlert.activeSelf);
        mine.gameObject.SendMessage("OnGUI");
        Host.Run(20, 1f);
        Assert.Equal(2 + 12, mine.transform.childCount);

        // Before the player enters and presses E, the 出售 press leaves the level at 1. After that,
        // the building is gone a frame later, money rises from 100 to 133, its save under
        // P_S_Building2 is cleared and the count drops to 1.
        GUI.pressed = "出售";
        other.gameObject.SendMessage("OnGUI");
        Assert.Equal(1, other.level);
        other.gameObject.SendMessage("OnTriggerEnter", player);
        Input.Press(KeyCode.E);
        Host.Frame();
        other.gameObject.SendMessage("OnGUI");
        Host.Frame();
        Assert.True(other == null);
        Assert.Equal(133, Money());
        Assert.Equal("", PlayerPrefs.GetString("P_S_Building2"));
        Assert.Equal(1, PlayerPrefs.GetInt("P_I_BuildingItem"));

        // An enemy's hitbox hits the building (tag BuildingSystem) down to the explosion.
        Host.BeginScene();
        EnemyAttack hitbox = Make("hitbox", typeof(EnemyAttack)).GetComponent<EnemyAttack>();
        hitbox.damage = 120;
        Host.EndScene();
        // A damage of 120 takes the level-2 building from 200 to 80 and keeps its save. A second
        // hit goes below zero, and a frame later the building is gone, an explosion clone exists,
        // the save is cleared and the count is 0.
        hitbox.gameObject.SendMessage("OnTriggerEnter", mine.GetComponent<Collider>());
        Assert.Equal(80, mine.health);
        Assert.NotEqual("", PlayerPrefs.GetString("P_S_Building1"));
        hitbox.gameObject.SendMessage("OnTriggerEnter", mine.GetComponent<Collider>());
        Host.Frame();
        Assert.True(mine == null);
        Assert.NotNull(Find("explosion(Clone)"));
        Assert.Equal("", PlayerPrefs.GetString("P_S_Building1"));
        Assert.Equal(0, PlayerPrefs.GetInt("P_I_BuildingItem"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J25_TurretFiresAtNearestEnemy_TargetDestroyedByBullet()
    {
        BaseScene();
        // The turret is added to the registered prefab itself, so the building that Place clones
        // from it carries a BunkerFire.
        GameObject turret = Node("turret", (GameObject)Resources.Load("Building/1"), typeof(BunkerFire));
        GameObject bullet = Host.Prefab("bullet", typeof(Rigidbody), typeof(BoxCollider));
        bullet.tag = "BulletBuilding";
        BunkerFire fire = turret.GetComponent<BunkerFire>();
        fire.posFire = turret.transform;
        fire.bullet = new[] { bullet, bullet, bullet };
        // 100 money is exactly the cost of one placement.
        PlayerPrefs.SetInt("P_I_Money", 100);
        Place();
        // An enemy at (20, 0, 0) draws no bullet in three frames.
        GameObject far = Make("far");
        far.tag = "Enemy";
        far.transform.position = new Vector3(20, 0, 0);
        Host.Frames(3);
        Assert.Null(Find("bullet(Clone)"));

        // Once mid (8 on x) and near (5 on z) are added, the bullet leaves along +z at 1500,
        // toward near, which is closer to the origin than mid (5 against 8).
        GameObject mid = Make("mid", typeof(BoxCollider)), near = Make("near");
        mid.tag = near.tag = "Enemy";
        mid.transform.position = new Vector3(8, 0, 0);
        near.transform.position = new Vector3(0, 0, 5);
        Host.Frames(2);
        GameObject shot = Find("bullet(Clone)");
        Assert.Equal(new Vector3(0, 0, 1500), shot.GetComponent<Rigidbody>().velocity);

        // A BuildingTarget survives an Enemy's collider entering its trigger but is destroyed a
        // frame after the bullet, tagged BulletBuilding, enters.
        GameObject target = Make("BuildingTarget", typeof(BuildingTarget), typeof(BoxCollider));
        target.SendMessage("OnTriggerEnter", mid.GetComponent<Collider>());
        Host.Frame();
        Assert.True(target != null);
        target.SendMessage("OnTriggerEnter", shot.GetComponent<Collider>());
        Host.Frame();
        Assert.True(target == null);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J26_BridgeSpawnsAndStretches()
    {
        // The player stands at (3, 0, 4). Holding B for one second gives a bridge 10 long whose
        // centre is at z 9, which equals the player's z of 4 plus half the length.
        GameObject player = Make("Player");
        player.transform.position = new Vector3(3, 0, 4);
        player.AddComponent<PlayerBuildbridge>().build = Host.Prefab("bridge");
        Host.Frame();
        Assert.Null(Find("bridge(Clone)"));
        Input.Press(KeyCode.B);
        Host.Run(1);
        GameObject first = Find("bridge(Clone)");
        Assert.Equal(10f, first.transform.localScale.z, 1);
        Assert.Equal(9f, first.transform.position.z, 3);
        // Releasing B stops the growth, so another second leaves the length at 10.
        Input.Release(KeyCode.B);
        Host.Run(1);
        Assert.Equal(10f, first.transform.localScale.z, 1);

        // A new press replaces the bridge: the first one is destroyed and the new one is 0.2 long
        // after one frame.
        Input.Press(KeyCode.B);
        Host.Frame();
        Input.Release(KeyCode.B);
        Host.Frame();
        Assert.True(first == null);
        Assert.Equal(0.2f, Find("bridge(Clone)").transform.localScale.z, 2);

        // A press in a 0.01-second frame also replaces the bridge, and the new one is 0.1 long.
        GameObject second = Find("bridge(Clone)");
        Input.Press(KeyCode.B);
        Host.Frame(0.01f); // a frame without a physics step
        Assert.True(second == null);
        Assert.Equal(0.1f, Find("bridge(Clone)").transform.localScale.z, 2);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J27_TitleUpgradeSpendsCreditPoints()
    {
        // The character chosen (3) and its credit points; the level HUD of player 1 starts with it.
        PlayerPrefs.SetString("P_S_Player1", "3");
        // Character 3 starts with 250 credit points and title 0.
        PlayerPrefs.SetInt("P_I_CreaditPoint_3", 250);
        PlayerPrefs.SetInt("P_I_Title_3", 0);
        Host.BeginScene();
        LevelCharacter hud = Make("level_p1", typeof(Image), typeof(LevelCharacter)).GetComponent<LevelCharacter>();
        hud.txt_level_player = NewText("txt_level");
        hud.arrayExp = new[] { 100 };
        ChangeStyle general = Make("General", typeof(BoxCollider), typeof(ChangeStyle)).GetComponent<ChangeStyle>();
        general.creaditPointRequire = 100;
        GameObject player = Make("Player", typeof(BoxCollider));
        player.tag = "Player";
        GameObject ally = Make("Ally", typeof(BoxCollider));
        ally.tag = "友军";
        Host.EndScene();
        Host.Frame();
        Collider pc = player.GetComponent<Collider>();
        general.gameObject.SendMessage("OnTriggerEnter", pc);

        GUI.pressed = "升级";
        Input.Press(KeyCode.E);
        Host.Frame();
        // An ally staying in the trigger does not count as the player, so the title stays 0.
        general.gameObject.SendMessage("OnTriggerStay", ally.GetComponent<Collider>());
        general.gameObject.SendMessage("OnGUI");
        Assert.Equal(0, PlayerPrefs.GetInt("P_I_Title_3"));
        // The cost rises with the title: 250 - 150 = 100 for title 1 and, below, 201 - 1 = 200 for
        // title 2. That is why the second OnGUI, with 150 left, changes nothing.
        general.gameObject.SendMessage("OnTriggerStay", pc);
        general.gameObject.SendMessage("OnGUI");
        Assert.Equal(1, PlayerPrefs.GetInt("P_I_Title_3"));
        Assert.Equal(150, PlayerPrefs.GetInt("P_I_CreaditPoint_3"));
        general.gameObject.SendMessage("OnGUI");
        Assert.Equal(1, PlayerPrefs.GetInt("P_I_Title_3"));
        Assert.Equal(150, PlayerPrefs.GetInt("P_I_CreaditPoint_3"));

        PlayerPrefs.SetInt("P_I_CreaditPoint_3", 201);
        general.gameObject.SendMessage("OnGUI");
        Assert.Equal(2, PlayerPrefs.GetInt("P_I_Title_3"));
        Assert.Equal(1, PlayerPrefs.GetInt("P_I_CreaditPoint_3"));
        // After the player leaves the trigger, even 1000 credit points buy nothing.
        general.gameObject.SendMessage("OnTriggerExit", pc);
        PlayerPrefs.SetInt("P_I_CreaditPoint_3", 1000);
        general.gameObject.SendMessage("OnGUI");
        Assert.Equal(2, PlayerPrefs.GetInt("P_I_Title_3"));

        // E in a frame without a physics step opens at the next step; E in a frame with two steps toggles once
        general.gameObject.SendMessage("OnTriggerEnter", pc);
        Input.Press(KeyCode.E);
        Host.Frame(0.01f);
        Input.Release(KeyCode.E);
        Host.Frame(0.01f);
        general.gameObject.SendMessage("OnTriggerStay", pc);
        general.gameObject.SendMessage("OnGUI");
        Assert.Equal(3, PlayerPrefs.GetInt("P_I_Title_3"));
        Input.Press(KeyCode.E);
        Host.Frame(0.04f);
        general.gameObject.SendMessage("OnTriggerStay", pc);
        general.gameObject.SendMessage("OnTriggerStay", pc);
        general.gameObject.SendMessage("OnGUI");
        Assert.Equal(3, PlayerPrefs.GetInt("P_I_Title_3"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J28_CartDrivesTheRouteAndExplodesOnEnemy()
    {
        Host.BeginScene();
        GameObject player = Make("Player", typeof(BoxCollider));
        player.tag = "Player";
        GameObject go = Make("Cart", typeof(Animator), typeof(Rigidbody), typeof(NavMeshAgent), typeof(BoxCollider), typeof(CarAttackBase));
        CarAttackBase cart = go.GetComponent<CarAttackBase>();
        cart.flame = Make("flame");
        cart.flame.SetActive(false);
        cart.explosion = Host.Prefab("explosion");
        cart.healthBar = Make("bar", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        // The health bar starts 2 wide on x.
        cart.healthBar.transform.localScale = new Vector3(2, 1, 1);
        // The route points are at x -10, 0 and 10, all at z 20.
        cart.targets = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            cart.targets[i] = Make("route" + i).transform;
            cart.targets[i].position = new Vector3(i * 10 - 10, 0, 20);
        }
        GameObject enemy = Make("Enemy", typeof(BoxCollider));
        enemy.tag = "Enemy";
        Host.EndScene();
        Host.Frame();
        Collider pc = player.GetComponent<Collider>();
        Animator anim = go.GetComponent<Animator>();
        cart.UpdateHealthBar(); // full health: the bar keeps its own width
        Assert.Equal(2f, cart.healthBar.transform.localScale.x, 3);

        // With only an Enemy in the trigger, E and Left leave the flame off.
        GUI.pressed = "Left";
        go.SendMessage("OnTriggerStay", enemy.GetComponent<Collider>());
        Input.Press(KeyCode.E);
        Host.Frame();
        go.SendMessage("OnGUI");
        Assert.False(cart.flame.activeSelf);
        // A physics step finds the player in the trigger; E on a frame without a step opens the menu.
        Host.Frame();
        // With the player in the trigger, Left lights the flame, sets isRunx2 and sends the agent
        // to the middle point (0, 0, 20). Seven seconds later the cart stands there with isRunx2
        // cleared.
        go.SendMessage("OnTriggerStay", pc);
        Input.Press(KeyCode.E);
        Host.Frame(0.01f);
        go.SendMessage("OnGUI");
        Assert.True(cart.flame.activeSelf);
        Host.Frames(2);
        Assert.True(anim.GetBool("isRunx2"));
        Assert.Equal(new Vector3(0, 0, 20), go.GetComponent<NavMeshAgent>().destination);
        Host.Run(7);
        Assert.Equal(new Vector3(0, 0, 20), go.transform.position);
        Assert.False(anim.GetBool("isRunx2"));

        // Right then moves the cart toward the point at x 10, so within a second its x is above 0.
        GUI.pressed = "Right";
        Input.Press(KeyCode.E);
        Host.Frame();
        go.SendMessage("OnTriggerStay", pc);
        go.SendMessage("OnGUI");
        Host.Run(1);
        Assert.True(go.transform.position.x > 0);

        // An enemy entering the trigger spawns an explosion and sets Die; the cart still exists
        // 0.5 seconds later and is gone by 1.1 seconds.
        go.SendMessage("OnTriggerEnter", enemy.GetComponent<Collider>());
        Assert.NotNull(Find("explosion(Clone)"));
        Assert.True(anim.GetBool("Die"));
        Host.Run(0.5f);
        Assert.True(go != null);
        Host.Run(0.6f);
        Assert.True(go == null);
        Assert.Empty(Host.Errors);
    }
}

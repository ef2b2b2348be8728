/*
 * Drives game components that rely on Steam, cInput and Localization through the GameTest host:
 * each test builds a scene between Host.BeginScene and Host.EndScene, advances it with Host.Frame,
 * Host.Frames or Host.Run, feeds keys, joysticks or messages, and checks state, logs and errors.
 * Chicken and Kill build and kill enemies for the Steam stat test, and Stat and Achieved read
 * SteamUserStats. Every test but the localization one ends by requiring Host.Errors to be empty;
 * that one expects two errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The jobs that run through the plug-in stand-ins: Steam, cInput, Localization.</summary>
public class PluginTests : GameTest
{
    // A chicken as the scene holds it: animator, agent, body, audio, and the three marker children
    // (child 2 places the damage popup).
    static ChickenEnemy Chicken(bool isChicken)
    {
        GameObject go = Make("Chicken", typeof(Animator), typeof(NavMeshAgent), typeof(Rigidbody), typeof(AudioSource), typeof(ChickenEnemy));
        // Parenting the three markers under the chicken makes child index 2 exist.
        for (int i = 0; i < 3; i++) Make("marker" + i).transform.parent = go.transform;
        ChickenEnemy chicken = go.GetComponent<ChickenEnemy>();
        chicken.isChicken = isChicken;
        // Empty arrays, not null, so the chicken has no hurt sounds and no item drops to pick
        // from.
        chicken.hurt_clip = new AudioClip[0];
        chicken.itemDrop = new GameObject[0];
        chicken.point_health = Host.Prefab("point_health");
        return chicken;
    }

    // Two hits of 10 kill a chicken (20 health).
    static void Kill(ChickenEnemy chicken)
    {
        // SendMessage runs Hurt at once, but the test still advances three frames after each Kill
        // before it reads the stat.
        chicken.gameObject.SendMessage("Hurt", new float[] { 0f, 10f });
        chicken.gameObject.SendMessage("Hurt", new float[] { 0f, 10f });
    }

    /// <summary>
    /// Both helpers fail the test if Steam cannot return the value, so a 0 or false result is a
    /// stored value and not a failed read.
    /// </summary>
    static int Stat(string name) { int v; Assert.True(SteamUserStats.GetStat(name, out v)); return v; }
    static bool Achieved(string name) { bool v; Assert.True(SteamUserStats.GetAchievement(name, out v)); return v; }

    [Fact]
    public void J42_SteamAchievement_ChickenKill()
    {
        Host.BeginScene();
        Make("SteamManager", typeof(SteamManager));
        // HandleArchievement is looked up by name in the assembly that holds StaticClass and added
        // as a component type.
        Make("HandleArchievement", typeof(StaticClass).Assembly.GetType("HandleArchievement"));
        Make("Player").tag = "Player";
        LevelCharacter level = Make("level_bar", typeof(Image), typeof(LevelCharacter)).GetComponent<LevelCharacter>();
        // A single threshold of 1000, far above the 40 exp the test ends with.
        level.arrayExp = new[] { 1000 };
        level.txt_level_player = Make("txt_level").AddComponent<Text>();
        DataQuestConver quests = Make("quests").AddComponent<DataQuestConver>();
        quests.lQuest = new List<Quest> { new Quest() };
        quests.listQuest = Make("list_quest");
        for (int i = 0; i < 3; i++) Make("slot" + i).transform.parent = quests.listQuest.transform;
        // Four chickens: early dies before the stats arrive, critter is not a chicken, and first
        // and second are the kills that count.
        ChickenEnemy early = Chicken(true), critter = Chicken(false), first = Chicken(true), second = Chicken(true);
        Host.EndScene();
        // Only this one frame has run before the first kill.
        Host.Frame();

        Kill(early); // before Steam has sent the stats: dropped
        Host.Frames(3);
        Assert.Equal(0, Stat("stat_1_0"));
        Kill(critter); // not a chicken: no achievement event
        Host.Frames(3);
        Assert.Equal(0, Stat("stat_1_0"));
        Assert.False(Achieved("NEW_ACHIEVEMENT_1_0"));

        // The first counted kill takes the stat to 1, and the achievement unlocks at that count.
        Kill(first);
        Host.Frames(3);
        Assert.Equal(1, Stat("stat_1_0"));
        Assert.True(Achieved("NEW_ACHIEVEMENT_1_0"));
        Kill(second);
        Host.Frames(3);
        Assert.Equal(2, Stat("stat_1_0"));
        // The stat reaches 2, but the unlock line for the achievement is logged exactly once, so
        // the second kill does not report it again.
        Assert.Equal(1, Host.Logs.Count(l => l.Contains("NEW_ACHIEVEMENT_1_0") && l.Contains("已解锁")));
        // The level bar's total after all four kills.
        Assert.Equal(40, level.exp_current);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J45_InputBindings()
    {
        Host.BeginScene();
        // The only setup object; the key bindings and cGUI window size checked below are expected
        // to come from it.
        Make("cInput", typeof(cInputDemoSetup));
        WorldMapButton mapButton = Make("btn_world_map").AddComponent<WorldMapButton>();
        mapButton.world_map = Make("world_map");
        mapButton.world_map.SetActive(false);
        XboxTest xbox = Make("xbox_test").AddComponent<XboxTest>();
        xbox.txt_num = Make("txt_num").AddComponent<Text>();
        xbox.pn = Make("pn_controller");
        Make("test123", typeof(test123));
        Host.EndScene();
        Host.Frame();
        Assert.Equal(new Vector2(1024, 600), cGUI.windowMaxSize);
        // Before any joystick is connected, the controller panel is hidden and the count reads 0.
        Assert.False(xbox.pn.activeSelf);
        Assert.Equal("0", xbox.txt_num.text);

        Input.Press(KeyCode.M); // bound to "WorldMap"
        Host.Frame();
        Assert.True(mapButton.world_map.activeSelf);
        Input.Press(KeyCode.N); // bound to nothing
        Host.Frame();
        Assert.True(mapButton.world_map.activeSelf);
        // A second M hides the map again, so the binding toggles rather than only opens.
        Input.Press(KeyCode.M);
        Host.Frame();
        Assert.False(mapButton.world_map.activeSelf);
        Input.Press(KeyCode.Home); // player two's attack
        Host.Frame();
        // Home drives only the P2 attack action, never the P1 one.
        Assert.True(cInput.GetKey("攻击 P2") && !cInput.GetKey("攻击 P1"));

        // One named pad and one empty name; the count reads 1, so only the non-empty name is
        // counted.
        Input.SetJoysticks("pad", "");
        Input.Press("X_Attack");
        Host.Frame();
        Assert.True(xbox.pn.activeSelf);
        Assert.Equal("1", xbox.txt_num.text);
        // Host.Logs must hold a line equal to "attack".
        Assert.Contains("attack", Host.Logs);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J45_DemoEnemyFiresAndRocketHomes()
    {
        GameObject player = Make("Player", typeof(BoxCollider));
        player.tag = "Player";
        // The player stands 60 units ahead of the enemy along z (20 against -40).
        player.transform.position = new Vector3(0, 0, 20);
        // The bullet prefab carries the rocket behaviour and its explosion prefab, which is cloned
        // as explosion(Clone) on the hit.
        GameObject bullet = Host.Prefab("bullet", typeof(cInputDemoRocket));
        bullet.GetComponent<cInputDemoRocket>().explosionPrefab = Host.Prefab("explosion");
        Host.BeginScene();
        cInputDemoEnemy enemy = Make("demo_enemy").AddComponent<cInputDemoEnemy>();
        enemy.bulletPrefab = bullet;
        enemy.playerTransform = player.transform;
        // Whether the enemy counts as seen follows this child renderer's isVisible, which starts
        // false.
        Renderer mesh = Make("Mesh", typeof(MeshRenderer)).GetComponent<Renderer>();
        mesh.transform.parent = enemy.transform;
        Make("炮塔").transform.parent = enemy.transform;
        enemy.transform.position = new Vector3(0, 0, -40);
        Host.EndScene();

        Host.Run(1f); // unseen: it drives on and holds fire
        Assert.Null(GameObject.Find("导弹"));
        // Having moved more than 4 units from -40 in one second shows it drives while unseen.
        Assert.True(enemy.transform.position.z > -36f);
        mesh.isVisible = true;
        Host.Run(0.4f);
        Assert.Null(GameObject.Find("导弹"));
        Host.Run(0.2f); // half a second after it is seen
        GameObject rocket = GameObject.Find("导弹");
        Assert.Equal("Enemy", rocket.tag);
        float before = Vector3.Distance(rocket.transform.position, player.transform.position);
        Host.Run(0.5f);
        // After 0.5 s the rocket is more than 2 units closer, so it homes on the player.
        Assert.True(Vector3.Distance(rocket.transform.position, player.transform.position) < before - 2f);

        rocket.SendMessage("OnTriggerEnter", mesh.gameObject.AddComponent<BoxCollider>()); // not the player
        Host.Frame();
        // Unity objects test false once destroyed, so both still exist after the non-player hit.
        Assert.True(rocket && player);
        rocket.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        Host.Frame();
        // Hitting the player destroys both the rocket and the player.
        Assert.False(rocket);
        Assert.False(player);
        Assert.NotNull(GameObject.Find("explosion(Clone)"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J4_LocalizedTextMesh()
    {
        Host.BeginScene();
        // Each keyValue is set before EndScene, so it is in place when the scene starts.
        LocalizedTextMesh play = Make("txt_play").AddComponent<LocalizedTextMesh>();
        play.keyValue = "Play";
        LocalizedTextMesh missing = Make("txt_missing").AddComponent<LocalizedTextMesh>();
        missing.keyValue = "NoSuchKey";
        LocalizedTextMesh unset = Make("txt_unset").AddComponent<LocalizedTextMesh>();
        unset.GetComponent<TextMesh>().text = "as placed";
        Host.EndScene();

        // No frame runs after EndScene, so the text is already set when the scene ends.
        Assert.Equal("Play", play.GetComponent<TextMesh>().text);
        Assert.DoesNotContain(Host.Logs, l => l.Contains("no sheet"));
        // An unknown key is shown as the key itself.
        Assert.Equal("NoSuchKey", missing.GetComponent<TextMesh>().text);
        // With no keyValue, the placed text is kept and one error naming txt_unset is recorded.
        Assert.Equal("as placed", unset.GetComponent<TextMesh>().text);
        Assert.Single(Host.Errors, e => e.Contains("txt_unset"));

        Assert.Equal(LanguageCode.FR, LocalizationSettings.GetLanguageEnum("fr"));
        Assert.Equal(LanguageCode.EN, LocalizationSettings.GetLanguageEnum("xx"));
        // Two errors in total, one of them the txt_unset error.
        Assert.Equal(2, Host.Errors.Count);
    }
}

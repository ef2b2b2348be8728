/*
 * Drives the game's world scripts through scripted scenes: ally and enemy AI, the pet and player
 * two, the grid mini-game, the camera rig and zoom, music switching, and one-off effects, sounds
 * and animation events. The static helpers at the top build tagged objects with colliders, send
 * trigger and damage messages, and check facing, so each Fact can read as a scenario. Components
 * whose fields are assigned in place are created between Host.BeginScene and Host.EndScene. Each
 * scenario advances time with Host.Frame, Frames or Run, then checks positions, scales, the
 * Animator "state" integer or audio. Each Fact ends with Clean, which fails if Host logged any
 * error.
 */
using System;
using MagicalFX;
using UnityEngine;
using Xunit;

/// <summary>J39-J41, J43, J44, J46: allies, pet, matrix mini-game, camera, music, effects.</summary>
public class WorldTests : GameTest
{
    /// <summary>A scene object with a collider (for trigger messages), tagged, placed.</summary>
    static GameObject Put(string name, string tag, float x, float z, params Type[] components)
    {
        // The BoxCollider is added after the other components so that Enter can pass this object's
        // Collider. Without it, GetComponent<Collider> would return null and trigger handlers
        // would receive no collider.
        GameObject go = Make(name, components);
        go.AddComponent<BoxCollider>();
        go.tag = tag;
        go.transform.position = V(x, z);
        return go;
    }
    static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject go = Make(name, components);
        // Children keep the order they are added in, and tests rely on it through GetChild. In
        // Ally, for example, Bow is child 0 and Sight is child 1.
        go.transform.parent = parent.transform;
        return go;
    }
    /// <summary>
    /// T is added after the listed components, so it can read them when it is created.
    /// </summary>
    static T Add<T>(string name, params Type[] others) where T : Component { return Make(name, others).AddComponent<T>(); }
    /// <summary>
    /// Mirrors on x only, the sign the scripts use for facing: +1.2 faces +x and -1.2 faces -x in
    /// the scale checks.
    /// </summary>
    static readonly Vector3 Flip = new Vector3(-1, 1, 1);
    static T On<T>(GameObject go) where T : Component { return go.GetComponent<T>(); }
    /// <summary>
    /// Gives the angle in degrees between the world rotation and Euler(x, y, z). Faces accepts
    /// anything under 0.01 degree.
    /// </summary>
    static float Angle(Component c, float x, float y, float z) { return Quaternion.Angle(c.transform.rotation, Quaternion.Euler(x, y, z)); }
    static void Faces(Component c, float x, float y, float z) { Assert.True(Angle(c, x, y, z) < 0.01f); }
    static Vector3 V(float x, float z) { return new Vector3(x, 0, z); }
    /// <summary>
    /// The axis is held for exactly one frame and then reset to 0, so a script reading it sees a
    /// single press rather than a held key.
    /// </summary>
    static void Axis(string axis, float value) { Input.SetAxis(axis, value); Host.Frame(); Input.SetAxis(axis, 0); }
    /// <summary>
    /// A length of 100 is longer than any Host.Run in these tests, so no clip can finish on its own
    /// during a scenario.
    /// </summary>
    static AudioClip Clip(string name) { AudioClip c = new AudioClip(); c.name = name; c.length = 100; return c; }
    /// <summary>
    /// Calls the trigger handler the way physics would, passing the other object's Collider. Pass
    /// "OnTriggerExit" to simulate leaving.
    /// </summary>
    static void Enter(GameObject trigger, GameObject other, string message = "OnTriggerEnter") { trigger.SendMessage(message, other.GetComponent<Collider>()); }
    static void Clean() { Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors)); }
    /// <summary>
    /// Values these tests expect: 0 idle, 1 walking, 2 after a non-lethal hit on the stand guard, 4
    /// once health runs out (removal follows), and 5 or 6 for attack or block.
    /// </summary>
    static int State(Component c) { return c.GetComponent<Animator>().GetInteger("state"); }
    /// <summary>
    /// Only the second element carries the damage amount; the first is always sent as 0 here.
    /// </summary>
    static void Hit(Component c, float damage) { c.gameObject.SendMessage("Hurt", new float[] { 0, damage }); }

    [Fact]
    public void J39_Friendly()
    {
        // At -50 this enemy is 50 units away, beyond the 40-unit reach, so only Near at x = 6 is a
        // target at first.
        GameObject far = Put("Far", "Enemy", -50, 0);
        GameObject near = Put("Near", "Enemy", 6, 0);
        Friendly ally = Add<Friendly>("Ally", typeof(Animator), typeof(NavMeshAgent));
        ally.startHealth = 50;
        // The ally should stop 1.5 units short of Near, at about x = 4.5. That is the distance
        // checked after NavResume.
        ally.GetComponent<NavMeshAgent>().stoppingDistance = 1.5f;
        Host.Frames(5);
        // Walks toward the nearest enemy, but sets no destination before the NavResume event.
        Assert.Equal(1, State(ally));
        Assert.Equal(Vector3.zero, ally.transform.position);
        ally.NavResume();
        Host.Run(2f);
        Assert.Equal(1.5, Vector3.Distance(ally.transform.position, near.transform.position), 0.1);
        Assert.Contains(State(ally), new[] { 5, 6 });
        // Attack or block is rolled once on reaching the target, not anew each physics step.
        int pose = State(ally);
        for (int i = 0; i < 10; i++) { Host.Frame(); Assert.Equal(pose, State(ally)); }
        // Facing +x toward Near gives a positive x scale.
        Assert.Equal(1.2f, ally.transform.localScale.x);

        // The target gone, the next one is 40 units or more away: idle.
        UnityEngine.Object.Destroy(near);
        Host.Frames(3);
        Assert.Equal(0, State(ally));
        // At -20 the enemy is now within 40 units, so the ally walks again and flips to -x.
        far.transform.position = V(-20, 0);
        Host.Frames(3);
        Assert.Equal(1, State(ally));
        Assert.Equal(-1.2f, ally.transform.localScale.x);

        // 30 of the 50 starting health is lost, so the ally survives. The next 30 brings the total
        // to 60 and switches to state 4 at once, with no frame needed.
        Hit(ally, 30);
        Host.Frame();
        Assert.NotEqual(4, State(ally));
        Hit(ally, 30);
        Assert.Equal(4, State(ally));
        // Removal comes about 5 s after state 4.
        Host.Run(5.1f);
        Assert.True(ally == null);
        Clean();
    }

    /// <summary>An archer or melee ally as its prefab holds it: bow, sight trigger, popup anchor, four hidden blood marks.</summary>
    static T Ally<T>(Type sight) where T : Component
    {
        // Player one exists before the scene is built, at (0, -5).
        Put("P1", "Player", 0, -5);
        Host.BeginScene();
        // The tag "友军" is used as it stands; EnemyPicksNearestAlly targets it through
        // Enemy.targetTagType.
        GameObject a = Put("Ally", "友军", 0, 0, typeof(Animator), typeof(NavMeshAgent), typeof(T));
        a.GetComponent<NavMeshAgent>().speed = 10;
        Child(a, "Bow");
        Child(a, "Sight", sight);
        Child(a, "Head");
        // Accessed through dynamic so one helper can fill the same-named fields on both
        // FriendlyArcher and FriendlyMelee.
        dynamic d = a.GetComponent<T>();
        GameObject[] blood = new GameObject[4];
        // Four blood marks start hidden. The first is expected to show once damage is greater than
        // zero.
        for (int i = 0; i < 4; i++) { blood[i] = Child(a, "Blood"); blood[i].SetActive(false); }
        d.blood_GO = blood;
        d.point_health = Host.Prefab("Point");
        d.arrow_go = Host.Prefab("Arrow", typeof(Rigidbody));
        Host.EndScene();
        return (T)d;
    }

    [Fact]
    public void J39_FriendlyArcher()
    {
        GameObject enemy = Put("Enemy", "Enemy", 40, 0);
        FriendlyArcher archer = Ally<FriendlyArcher>(typeof(TriggerFriendlyArcher));
        // One placed over 100 units from the origin stays: its spot is where it stands until chosen.
        Host.BeginScene();
        // The copy sits at x = 150, more than 100 from the origin, and is expected not to move at
        // all.
        GameObject far = UnityEngine.Object.Instantiate(archer.gameObject, V(150, 0), Quaternion.identity) as GameObject;
        Host.EndScene();
        // Both shooting spots 12 units either side of the enemy are over 20 units away: it holds.
        Host.Frames(10);
        Assert.Equal(Vector3.zero, archer.transform.position);
        Assert.True(far != null && far.transform.position == V(150, 0));
        // Now the spots are x = 8 and x = 32. x = 8 is within 20, so the archer walks and ends
        // near it after 2 s at speed 10.
        enemy.transform.position = V(20, 0);
        Host.Frames(3);
        Assert.Equal(1, State(archer));
        Host.Run(2f);
        Assert.InRange(archer.transform.position.x, 8f, 11f);

        // Child 1 is the Sight trigger added by Ally.
        Enter(archer.transform.GetChild(1).gameObject, enemy);
        Host.Run(1f);
        Assert.Equal(5, State(archer));
        archer.ShootArrow();
        GameObject arrow = GameObject.Find("Arrow(Clone)");
        // The arrow leaves at speed 30, mostly along +x toward the enemy at x = 20.
        Assert.Equal(30, arrow.GetComponent<Rigidbody>().velocity.magnitude, 0.01);
        Assert.True(arrow.GetComponent<Rigidbody>().velocity.x > 25);
        Enter(archer.transform.GetChild(1).gameObject, enemy, "OnTriggerExit");
        Assert.False(archer.is_attack);

        // Zero damage leaves every blood mark hidden. Then 40 damage shows the first mark, and the
        // popup's z scale equals that damage.
        Hit(archer, 0);
        Assert.False(archer.blood_GO[0].activeSelf);
        Hit(archer, 40);
        Assert.True(archer.blood_GO[0].activeSelf);
        Assert.Equal(40, GameObject.Find("Point(Clone)").transform.localScale.z);
        // 70 more damage (110 in all) brings state 4. This ally is removed after about 3 s, sooner
        // than Friendly.
        Hit(archer, 70);
        Assert.Equal(4, State(archer));
        Host.Run(3.1f);
        Assert.True(archer == null);
        Clean();
    }

    [Fact]
    public void J39_FriendlyMelee()
    {
        GameObject enemy = Put("Enemy", "Enemy", 20, 0);
        FriendlyMelee melee = Ally<FriendlyMelee>(typeof(TriggerFriendlyMelee));
        Host.Run(3f);
        // The approach point is the enemy's nearer side, one unit off.
        Assert.Equal(V(19, 0), melee.transform.position);
        Enter(melee.transform.GetChild(1).gameObject, enemy);
        Host.Run(1f);
        Assert.Equal(5, State(melee));
        // An Enemy_Attack message while fighting keeps the ally in attack or block.
        melee.gameObject.SendMessage("Enemy_Attack");
        Assert.Contains(State(melee), new[] { 5, 6 });
        Hit(melee, 100);
        Assert.Equal(4, State(melee));
        Assert.True(melee.blood_GO[0].activeSelf);
        Host.Run(3.1f);
        Assert.True(melee == null);
        Clean();
    }

    [Fact]
    public void J39_FriendlyArena()
    {
        // A at 10 and B at -1.5 are near the arena; C at 60 is expected to be left out of the
        // list.
        GameObject a = Put("A", "Enemy", 10, 0), b = Put("B", "Enemy", -1.5f, 0), c = Put("C", "Enemy", 60, 0);
        Host.BeginScene();
        FriendlyArena arena = Add<FriendlyArena>("Arena");
        // friendlyAI is the prefab that replaces a guard after it is removed.
        arena.friendlyAI = Host.Prefab("Guard", typeof(Animator), typeof(FriendlyAiStand));
        FriendlyAiStand guard = Child(arena.gameObject, "Guard", typeof(Animator), typeof(FriendlyAiStand)).GetComponent<FriendlyAiStand>();
        Host.EndScene();
        Host.Frame();
        // Enemies nearer than maxDistance only; the nearest within attackRange is attacked, facing it.
        Assert.Equal(new[] { a, b }, guard.listEnemies);
        Assert.Equal(5, State(guard));
        // B, 1.5 units away on the -x side, is the nearest target in range, so the guard attacks
        // facing -x.
        Assert.Equal(-1.2f, guard.transform.localScale.x);
        // Removing B's tag drops it as a target within one frame. A at 10 is not attacked, so the
        // guard goes idle.
        b.tag = "Untagged";
        Host.Frame();
        Assert.Equal(0, State(guard));

        Hit(guard, 30);
        Host.Frame();
        Assert.Equal(2, State(guard));
        // Two 100-damage hits are enough for state 4 whatever the remaining health.
        Hit(guard, 100);
        Hit(guard, 100);
        Assert.Equal(4, State(guard));
        Host.Run(5.1f);
        Assert.True(guard == null);
        // After removal plus 1 s, exactly one replacement exists. B is no longer tagged and C is
        // too far, so only A is in its list.
        Host.Run(1f);
        // One replacement, with the enemies near the arena that are still tagged.
        Assert.Equal(1, arena.transform.childCount);
        FriendlyAiStand next = arena.GetComponentInChildren<FriendlyAiStand>();
        Assert.Equal(new[] { a }, next.listEnemies);
        Clean();
    }

    [Fact]
    public void J39_EnemyPicksNearestAlly()
    {
        // Two objects carry the ally tag, at 10 and 4. The nearer one, at 4, should be chosen as
        // the destination.
        Put("FarAlly", "友军", 10, 0);
        GameObject near = Put("NearAlly", "友军", 4, 0);
        Host.BeginScene();
        Enemy enemy = Add<Enemy>("Raider", typeof(Animator), typeof(NavMeshAgent));
        enemy.targetTagType = "友军";
        Child(enemy.gameObject, "Bar");
        Host.EndScene();
        Host.Frames(2);
        Assert.Equal(near.transform.position, enemy.GetComponent<NavMeshAgent>().destination);
        Clean();
    }

    static PetMove Pet()
    {
        Host.BeginScene();
        PetMove pet = Put("Pet", "Pet", 0, 0, typeof(Animator), typeof(PetMove)).GetComponent<PetMove>();
        // The fire prefab and the mouth transform are where Attack spawns its projectile.
        pet.fire_attack = Host.Prefab("Fire");
        pet.position_attack = Child(pet.gameObject, "Mouth").transform;
        Host.EndScene();
        return pet;
    }

    [Fact]
    public void J40_PetAndPlayerTwo()
    {
        GameObject p1 = Put("P1", "Player", 10, 0);
        // Player two starts 20 units from player one, within the 30-unit limit, so it is not
        // moved.
        GameObject p2 = Put("P2", "Player", 10, 20, typeof(P2FollowP1));
        // Without the P_I_Pet preference the pet deactivates itself. After it is set to 1, a new
        // pet stays active.
        Assert.False(Pet().gameObject.activeSelf);
        PlayerPrefs.SetInt("P_I_Pet", 1);
        PetMove pet = Pet();
        Assert.True(pet.gameObject.activeSelf);
        // The pet waits 1.5 s, then follows player one.
        Host.Run(1.5f);
        Assert.Equal(Vector3.zero, pet.transform.position);
        Host.Run(2f);
        float x = pet.transform.position.x;
        // After the wait the pet has moved toward player one at x = 10 but not reached it, and it
        // faces +x.
        Assert.InRange(x, 0.5f, 9.9f);
        Assert.Equal(1.2f, pet.transform.localScale.x);

        // An enemy entering: attack toward it; following pauses while the attack plays.
        GameObject enemy = Put("Enemy", "Enemy", -3, 0);
        Enter(pet.gameObject, enemy);
        Assert.True(pet.GetComponent<Animator>().GetBool("attack"));
        Assert.Equal(-1.2f, pet.transform.localScale.x);
        // Marks the attack animation as playing. The x position must not change while it plays.
        pet.GetComponent<Animator>().currentState = "attack";
        Host.Frames(10);
        Assert.Equal(x, pet.transform.position.x);
        // The fire copies the pet's -x facing, since the enemy at -3 is on the left.
        pet.Attack();
        Assert.Equal(-1.2f, GameObject.Find("Fire(Clone)").transform.localScale.x);

        // Player two, 20 units from player one, stays; over 30, it is brought to player one.
        Assert.Equal(V(10, 20), p2.transform.position);
        // From (10, 20) to (50, 5) is about 42.7 units, over 30, so player two is placed on player
        // one's position.
        p1.transform.position = V(50, 5);
        Host.Frame();
        Assert.Equal(V(50, 5), p2.transform.position);
        Clean();
    }

    [Fact]
    public void J41_MatrixMiniGame()
    {
        GameObject cell = Host.Prefab("Cell");
        cell.tag = "Cell";
        Host.BeginScene();
        MatrixArena arena = Add<MatrixArena>("Arena");
        // With width 7 and height 4, six cells including (6, 3) are expected. This fits columns at
        // x 0, 3, 6 and rows at z 0, 3.
        arena.cell = cell; arena.with = 7; arena.height = 4;
        MatrixArena wrong = Add<MatrixArena>("Wrong");
        wrong.cell = cell; wrong.with = -3;
        ObjectPlayer player = Put("Player", "Player", 3, 3, typeof(ObjectPlayer)).GetComponent<ObjectPlayer>();
        player.rightPos = Make("Right").transform;
        player.leftPos = Make("Left").transform;
        // leftPos at (0, 9) is where the player is sent back to after contact with an enemy.
        player.leftPos.position = V(0, 9);
        GameObject goblin = Host.Prefab("Goblin", typeof(BoxCollider), typeof(ObjectEnemy));
        goblin.tag = "Enemy";
        goblin.GetComponent<ObjectEnemy>().lastPosition = Host.Prefab("Mark");
        SpawnEnemyInMatrix spawn = Add<SpawnEnemyInMatrix>("Spawn");
        spawn.enemies = new[] { goblin };
        spawn.spawnPosition = Make("SpawnPoint").transform;
        // New enemies appear at x = 18, as the check after the enemy phase shows.
        spawn.spawnPosition.position = V(18, 0);
        EndTurn endTurn = Add<EndTurn>("EndTurn");
        // The first enemy starts at (12, 3), two cells right of the player's row.
        GameObject enemy = UnityEngine.Object.Instantiate(goblin, V(12, 3), Quaternion.identity) as GameObject;
        Host.EndScene();
        // Cells every 3 units of the grid; a negative size makes none.
        Assert.Equal(6, GameObject.FindGameObjectsWithTag("Cell").Length);
        Assert.Contains(GameObject.FindGameObjectsWithTag("Cell"), c => c.transform.position == V(6, 3));

        // One step a turn; a step blocked at the edge keeps the turn.
        Axis("Horizontal", -1);
        Axis("Vertical", -1);
        Assert.Equal(V(6, 3), player.transform.position);
        // PlayerTurn grants a new turn. Vertical -1 then raises z by 3, from 3 to 6.
        player.PlayerTurn();
        Axis("Vertical", -1);
        Assert.Equal(V(6, 6), player.transform.position);
        player.PlayerTurn();
        // From (0, 6), Horizontal +1 would leave the grid, so the move is refused and the turn is
        // kept. Vertical +1 then moves to (0, 3).
        player.transform.position = V(0, 6);
        Axis("Horizontal", 1);
        Axis("Vertical", 1);
        Assert.Equal(V(0, 3), player.transform.position);

        // The enemy phase: 1 s later the enemy steps 6 left leaving a mark; 1 s on, the player's turn and a new enemy in its row.
        endTurn.EnemyTurn();
        Host.Run(1.5f);
        Assert.Equal(V(6, 3), enemy.transform.position);
        Assert.NotNull(GameObject.Find("Mark(Clone)"));
        Host.Run(0.6f);
        Assert.False(StaticClass.enemyTurn);
        // Index 1 is expected to be the new enemy at the spawn x of 18, in row z = 3.
        Assert.Equal(V(18, 3), GameObject.FindGameObjectsWithTag("Enemy")[1].transform.position);
        // Both axes at once: one step only.
        Input.SetAxis("Vertical", -1);
        Axis("Horizontal", -1);
        Input.SetAxis("Vertical", 0);
        Assert.Equal(V(3, 3), player.transform.position);

        // Contact: the player goes back to the start and loses one health; the enemy is gone.
        Enter(player.gameObject, enemy);
        Enter(enemy, player.gameObject);
        Host.Frame();
        Assert.Equal(V(0, 9), player.transform.position);
        // The player is expected to start with 100 health and lose one point per contact.
        Assert.Equal(99, player.health);
        Assert.True(enemy == null);
        Clean();
    }

    /// <summary>The players' camera rig: CameraControl on the rig, its Camera on a child.</summary>
    static CameraControl Rig(string name)
    {
        Host.BeginScene();
        CameraControl rig = Make(name, typeof(CameraControl)).GetComponent<CameraControl>();
        Child(rig.gameObject, "View", typeof(Camera));
        rig.transform.position = V(5, 5);
        // Scripts added at run time start without this array, which is why UnsetRig has no targets
        // until its look-up.
        rig.m_Targets = new GameObject[0]; // as the scene file holds the serialized array
        Host.EndScene();
        return rig;
    }

    [Fact]
    public void J43_Camera()
    {
        // No player yet: the rig drifts to the origin, the follow camera waits; a shake with no FX camera does nothing.
        CameraControl empty = Rig("EmptyRig");
        CameraFollow follow = Add<CameraFollow>("Follow");
        Make("Boom", typeof(FX_ShakeCamera));
        Make("UnsetRig", typeof(CameraControl)); // added at run time: no targets until the look-up 1 s later
        Host.Run(1.5f);
        // From (5, 0, 5) the empty rig eases to within 1 unit of the origin in 1.5 s.
        Assert.True(empty.transform.position.magnitude < 1);
        Assert.Equal(Vector3.zero, follow.transform.position);
        Clean();

        GameObject p1 = Put("P1", "Player", 10, 0), p2 = Put("P2", "Player", 20, 10);
        CameraControl rig = Rig("Rig");
        Host.Run(3f);
        // The rig settles on the average of (10, 0) and (20, 10), which is (15, 5).
        Assert.True(Vector3.Distance(rig.transform.position, V(15, 5)) < 0.5f);
        Assert.True(Vector3.Distance(follow.transform.position, new Vector3(10, 55, -93)) < 1);
        // An inactive player is dropped from the average, leaving only (10, 0).
        p2.SetActive(false);
        Host.Run(3f);
        Assert.True(Vector3.Distance(rig.transform.position, V(10, 0)) < 0.5f);
        // A destroyed player throws when read, so the rig looks the players up again and follows the one left.
        p2.SetActive(true);
        UnityEngine.Object.Destroy(p1);
        Host.Run(3f);
        Assert.True(Vector3.Distance(rig.transform.position, V(20, 10)) < 0.5f);
        // The last target destroyed: the average is taken over the new look-up alone.
        GameObject p3 = Put("P3", "Player", 30, 10);
        CameraControl rig3 = Rig("Rig3");
        Host.Run(1.1f);
        UnityEngine.Object.Destroy(p3);
        Host.Run(3f);
        Assert.True(Vector3.Distance(rig3.transform.position, V(20, 10)) < 0.5f);
        Clean();

        // Wheel zoom eases out and stops at maxFOV.
        GameObject main = Make("Main", typeof(Camera), typeof(CameraZoom), typeof(ChangeFieldCamera));
        main.tag = "MainCamera";
        Camera cam = main.GetComponent<Camera>();
        cam.fieldOfView = 10;
        // One frame of wheel input starts the zoom. Over the next 5 s it eases out and settles
        // between 20 and 20.2.
        Axis("Mouse ScrollWheel", -1);
        Assert.True(cam.fieldOfView > 10.1f);
        Host.Run(5f);
        Assert.InRange(cam.fieldOfView, 20f, 20.2f);
        // The X_CameraRoll axis zooms too, a tenth as fast.
        cam.fieldOfView = 10;
        Axis("X_CameraRoll", -1);
        Assert.True(cam.fieldOfView > 10.01f);

        // A player entering the trigger widens the view for 1 s, and 3 s later narrows it back; once only.
        cam.fieldOfView = 30;
        GameObject kick = Put("Kick", "Untagged", 0, 0, typeof(TriggerChangeFieldCamera));
        Enter(kick, Put("Crow", "Enemy", 0, 0));
        Enter(kick, p1);
        Host.Run(1.2f);
        // 1.2 s after the player enters, the view is at about 67.5 degrees. 3 s later it is back
        // to 30.
        Assert.Equal(67.5, cam.fieldOfView, 1.0);
        Enter(kick, p1);
        Host.Run(3f);
        Assert.Equal(30, cam.fieldOfView, 1.0);

        // Shake: the FX camera swings about its 35-degree tilt and settles back.
        GameObject fx = Make("FxCam", typeof(FX_Camera));
        Host.Frame();
        FX_ShakeCamera quiet = Make("Quiet").AddComponent<FX_ShakeCamera>();
        // A shake with shake_anim set leaves the FX camera at its 35-degree tilt. A default shake
        // (Boom2) swings it away by more than 0.1 degree.
        quiet.shake_anim = true;
        Host.Frames(3);
        Faces(fx.transform, 35, 0, 0);
        Make("Boom2", typeof(FX_ShakeCamera));
        Host.Frames(2);
        Assert.True(Angle(fx.transform, 35, 0, 0) > 0.1f);
        Host.Run(3f);
        Faces(fx.transform, 35, 0, 0);
        Clean();
    }

    [Fact]
    public void J44_Music()
    {
        // The current music volume is read on start and used as the target volume.
        StaticClass.volume_sound_music_current = 0.8f;
        Host.BeginScene();
        MusicBackgroundSwitch music = Add<MusicBackgroundSwitch>("Music", typeof(AudioSource));
        music.peace_music = new[] { Clip("Peace") };
        music.fight_music = new[] { Clip("Fight") };
        Host.EndScene();
        AudioSource audio = music.GetComponent<AudioSource>();
        GameObject zone = Put("BattleZone", "Untagged", 0, 0, typeof(TriggerChangeMusic));
        GameObject player = Put("P1", "Player", 0, 0);
        Host.Frames(2);
        Assert.Equal("Peace", audio.clip.name);
        Assert.True(audio.isPlaying);
        Assert.Equal(0.8f, audio.volume);

        // Something else entering changes nothing; the player entering fades the peace music out, then fight music in.
        Enter(zone, Put("Wolf", "Enemy", 0, 0));
        Host.Frames(5);
        Assert.Equal(0.8f, audio.volume);
        Enter(zone, player);
        Host.Run(0.5f);
        Assert.Equal("Peace", audio.clip.name);
        // Half a second into the fade the peace clip is still playing at about half volume. By 3.5
        // s the fight clip plays at full volume.
        Assert.InRange(audio.volume, 0.4f, 0.6f);
        Host.Run(3f);
        Assert.Equal("Fight", audio.clip.name);
        Assert.Equal(0.8, audio.volume, 0.02);
        // The pause menu closes with a new music volume: the fight music plays on at it.
        StaticClass.volume_sound_music_current = 0.6f;
        // Setting isChangeVolumeMusic makes the script pick up the new 0.6 level while fight music
        // plays on.
        StaticClass.isChangeVolumeMusic = true;
        Host.Run(3f);
        Assert.Equal(0.6, audio.volume, 0.02);

        // Leaving reverses the fade. The fight clip drops to 0.3–0.5 after half a second, then
        // peace resumes at 0.6.
        Enter(zone, player, "OnTriggerExit");
        Host.Run(0.5f);
        Assert.Equal("Fight", audio.clip.name);
        Assert.InRange(audio.volume, 0.3f, 0.5f);
        Host.Run(3f);
        Assert.Equal("Peace", audio.clip.name);
        Assert.Equal(0.6, audio.volume, 0.02);
        Clean();
    }

    [Fact]
    public void J46_EffectsOnStartAndInTime()
    {
        Put("Enemy", "Enemy", 10, 0);
        Host.BeginScene();
        GameObject flipped = Make("Flipped");
        // The parent is mirrored on x and tilted 35 degrees. Most children below are expected to
        // mirror or counter that state in their first frame.
        flipped.transform.localScale = Flip;
        flipped.transform.rotation = Quaternion.Euler(35, 0, 0);
        GameObject crystal = Child(flipped, "Crystal", typeof(Flip_crystal_fall_fx)), look = Child(flipped, "Look", typeof(LookAtCamera));
        GameObject lookFlip = Child(flipped, "LookFlip", typeof(LookAtCameraFlip)), scale = Child(flipped, "Scale", typeof(ScaleFollow));
        GameObject rock = Child(Child(flipped, "Mid"), "Rock", typeof(RockScale)), rock2 = Child(Child(Make("Plain"), "Mid"), "Rock", typeof(RockScale));
        GameObject thunder = Child(flipped, "Thunder", typeof(ParticleSystem), typeof(ThanderAttack));
        ThanderAttack t = On<ThanderAttack>(thunder);
        t.parent = flipped;
        t.par = On<ParticleSystem>(thunder);
        // Under the mirrored parent, the particle start rotation of 2 becomes -2. After the parent
        // is unmirrored and the thunder is re-enabled, it is 2 again.
        t.par.startRotation = 2;
        GameObject arrows = Make("Arrows", typeof(rotation_arrow_3));
        arrows.transform.localScale = Flip;
        // Three arrows, each with a head. The first head turns to -20 degrees of yaw and the third
        // to +20.
        for (int i = 0; i < 3; i++) Child(Child(arrows, "Arrow"), "Head");
        GameObject axe = Make("Axe", typeof(rotation_axe)), sun = Make("Sun", typeof(DirectionalRotate)), spin = Make("Spin", typeof(SkillRotate));
        GameObject delay = Make("Delay", typeof(DelayParticlePlay));
        // All three parts start hidden. After 0.28 s only the first is still hidden, so parts
        // after the first are turned on over time.
        On<DelayParticlePlay>(delay).number_child = 3;
        for (int i = 0; i < 3; i++) Child(delay, "Part").SetActive(false);
        Add<Skill6Boom>("Boom").skill = Host.Prefab("Skill");
        FX_RandomRotation spark = Add<FX_RandomRotation>("Spark");
        // The random rotation stays within 90 degrees of identity.
        spark.Rotation = new Vector3(0, 90, 0);
        GameObject big = Make("Spark2", typeof(FX_RandomScale));
        // With ScaleMin 0.5 the random x scale falls between 0.5 and 1.
        On<FX_RandomScale>(big).ScaleMin = 0.5f;
        SkillMovement[] skills = new SkillMovement[4];
        // Types 1 to 4. Types 1 and 2 move along x to about 0.9 by 0.28 s, type 3 keeps its Blade
        // child unrotated, type 4 starts at y = 10, and all four are removed within about 3 s.
        for (int i = 0; i < 4; i++) (skills[i] = Add<SkillMovement>("Skill")).typeSkill = i + 1;
        Child(skills[2].gameObject, "Blade");
        Big_Rock bigRock = Add<Big_Rock>("BigRock");
        // The rock starts 25 above the ground. Later its shadow is hidden and the dust is shown,
        // and the dust is off again a second after that.
        bigRock.transform.position = new Vector3(0, 25, 0);
        bigRock.ground = Make("Ground").transform;
        bigRock.hit_particle = Make("Dust");
        Child(bigRock.gameObject, "Shadow");
        GameObject fire = Make("Fire");
        Add<FireRepeating>("Fireplace").fireObject = fire;
        GameObject gone = Make("Gone", typeof(DestroyAfterSecond)), convoy = Make("Convoy", typeof(ConveyFinish));
        GameObject poison = Make("Poison", typeof(ParticleEmitter), typeof(TurnOffPoision), typeof(StaticEnvironment), typeof(MatrixGameManager));
        Host.EndScene();
        Host.Frame();
        Assert.Equal(Flip, crystal.transform.localScale);
        Faces(look.transform, 0, 0, 0);
        Assert.Equal(Flip, scale.transform.localScale);
        Assert.True(Quaternion.Angle(lookFlip.transform.localRotation, Quaternion.Euler(-35, 180, 0)) < 0.01f);
        Assert.Equal(Flip, rock.transform.localScale);
        // A Rock without a mirrored grandparent keeps a unit scale.
        Assert.Equal(Vector3.one, rock2.transform.localScale);
        Assert.Equal(-2, t.par.startRotation);
        Faces(arrows.transform.GetChild(0).GetChild(0), 0, -20, 0);
        Faces(arrows.transform.GetChild(2).GetChild(0), 0, 20, 0);
        Faces(axe.transform, 0, 45, 0);
        Assert.NotNull(GameObject.Find("Skill(Clone)"));
        Assert.True(Angle(spark, 0, 0, 0) <= 90);
        Assert.InRange(big.transform.localScale.x, 0.5f, 1f);
        Assert.Equal(10, skills[3].transform.position.y);

        // Facing follows the parent's flip; the thunder takes the parent's facing each time it is enabled.
        flipped.transform.localScale = Vector3.one;
        thunder.SetActive(false);
        thunder.SetActive(true);
        Host.Frame();
        Assert.Equal(Vector3.one, scale.transform.localScale);
        Faces(lookFlip.transform, 0, 0, 0);
        Assert.Equal(2, t.par.startRotation);

        Host.Run(0.28f);
        Assert.Equal("False True True", string.Join(" ", Array.ConvertAll(new[] { 0, 1, 2 }, i => delay.transform.GetChild(i).gameObject.activeSelf)));
        Assert.True(Angle(spin.transform, 0, -1.2f, 0) < 0.1f);
        Assert.Equal(0.9, skills[0].transform.position.x, 0.1);
        Assert.Equal(0.9, skills[1].transform.position.x, 0.1);
        Faces(skills[2].transform.GetChild(0), 0, 0, 0);
        Host.Run(1.8f);
        Assert.True(gone == null);
        Assert.False(bigRock.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(bigRock.hit_particle.activeSelf);
        Host.Run(1f);
        Assert.False(bigRock.hit_particle.activeSelf);
        Assert.False(On<ParticleEmitter>(poison).emit);
        Assert.True(Array.TrueForAll(skills, k => k == null));
        Host.Run(3f);
        Assert.True(convoy == null);
        // 9 s in steps of 0.1 leaves the fire on. A further 10 s turns it off.
        Host.Run(9f, 0.1f);
        Assert.True(fire.activeSelf);
        Host.Run(10f, 0.1f);
        Assert.False(fire.activeSelf);
        Assert.Equal(32.5, sun.transform.rotation.eulerAngles.x, 0.1);
        Clean();
    }

    [Fact]
    public void J46_MessagesAndEvents()
    {
        // Effect volume 1 lets one-shot sounds through at full level.
        StaticClass.volume_sound_effect_current = 1;
        AudioClip hit = Clip("Hit"), walk = Clip("Walk");
        GameObject player = Put("P1", "Player", 0, 0), enemy = Put("Enemy", "Enemy", 0, 0);
        Host.BeginScene();
        ActiveTrap trap = Put("TrapZone", "Untagged", 0, 0, typeof(ActiveTrap)).GetComponent<ActiveTrap>();
        trap.Trap = Make("Spikes");
        trap.Trap.SetActive(false);
        Trap_Archer slow = Put("TrapArcher", "Untagged", 0, 0, typeof(Trap_Archer)).GetComponent<Trap_Archer>();
        slow.img_slow = Make("Img");
        slow.slow_fx = Make("SlowFx");
        slow.slow_fx.SetActive(false);
        GameObject tree = Make("Tree");
        GameObject seen = Child(tree, "Sprite", typeof(BecameVisible)), body = Child(tree, "Body");
        sound_fx_item chest = Add<sound_fx_item>("Chest");
        chest.auto_play_clip = true;
        chest.audio_clip = hit;
        sound_fx_item quiet = Add<sound_fx_item>("Quiet");
        quiet.audio_clip = hit;
        AnimationPlayAudio anim = Add<AnimationPlayAudio>("Orc");
        anim.attack1 = hit;
        anim.randomHurt = new AudioClip[0]; // empty arrays, as a scene serializes them
        AnimPlayerAudio pa = Add<AnimPlayerAudio>("Hero");
        pa.attack1 = hit; pa.attack2 = hit; pa.walk = walk; pa.randomHurt = new AudioClip[0];
        pa.source1 = Add<AudioSource>("S1");
        pa.source2 = Add<AudioSource>("S2");
        ArcherShootUp shooter = Add<ArcherShootUp>("Shooter", typeof(Animator));
        Host.EndScene();
        Host.Frame();

        // An enemy entering does not arm the trap; only the player shows the spikes.
        Enter(trap.gameObject, enemy);
        Assert.False(trap.Trap.activeSelf);
        Enter(trap.gameObject, player);
        Assert.True(trap.Trap.activeSelf);
        Enter(slow.gameObject, player);
        Assert.True(slow.img_slow.activeSelf);
        Enter(slow.gameObject, enemy);
        // After the enemy enters, the slow effect shows, the slow image hides and the trap's
        // collider is disabled.
        Assert.True(slow.slow_fx.activeSelf && !slow.img_slow.activeSelf && !On<BoxCollider>(slow.gameObject).enabled);

        // Visibility messages on the sprite show or hide its sibling Body.
        seen.SendMessage("OnBecameInvisible");
        Assert.False(body.activeSelf);
        seen.SendMessage("OnBecameVisible");
        Assert.True(body.activeSelf);

        // auto_play_clip plays the clip once on start. Without it, nothing plays until PlayAudio
        // is called.
        Assert.Equal(new[] { hit }, On<AudioSource>(chest.gameObject).oneShots);
        Assert.Empty(On<AudioSource>(quiet.gameObject).oneShots);
        quiet.PlayAudio(walk);
        Assert.Equal(new[] { walk }, On<AudioSource>(quiet.gameObject).oneShots);

        // Animation events: clips left empty are skipped; the player's attacks go to their own sources.
        foreach (string e in new[] { "PlayAttack1", "PlayAttack2", "PlayRandomHurt", "PlayWalk" })
        {
            anim.gameObject.SendMessage(e);
            pa.gameObject.SendMessage(e);
        }
        // Only attack1 is set on the orc, so its source gets that one clip alone. The hero's two
        // attacks go to source1 and source2, and its walk goes to its own source.
        Assert.Equal(new[] { hit }, On<AudioSource>(anim.gameObject).oneShots);
        Assert.Equal(new[] { hit }, pa.source1.oneShots);
        Assert.Equal(new[] { hit }, pa.source2.oneShots);
        Assert.Equal(new[] { walk }, On<AudioSource>(pa.gameObject).oneShots);
        On<AudioSource>(anim.gameObject).Play();
        anim.gameObject.SendMessage("StopAudio");
        Assert.False(On<AudioSource>(anim.gameObject).isPlaying);

        // Shoot sets the shootup bool and turns the shooter to the 35-degree tilt.
        shooter.Shoot();
        Assert.True(On<Animator>(shooter.gameObject).GetBool("shootup"));
        Faces(shooter, 35, 0, 0);
        // The five entities are decoded in one pass, so "&amp;lt;" becomes "&lt;" and is not
        // decoded a second time. A null string is returned as null.
        Assert.Equal("<b> &lt; \"x' &", "&lt;b&gt; &amp;lt; &quot;x&apos; &amp;".UnescapeXML());
        Assert.Null(((string)null).UnescapeXML());

        // 30 s in steps of 0.1 is long enough for the spent trap zone to be removed.
        Host.Run(30f, 0.1f);
        Assert.True(trap == null);
        Clean();
    }
}

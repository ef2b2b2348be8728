/*
 * Drives one player character: each frame it reads keyboard, joystick and on-screen skill buttons
 * and turns them into Rigidbody velocity, dashes, attacks, skills and an integer "state" parameter
 * on the Animator. FixedUpdate reads the Animator's current states back into the _isPlaying_*
 * flags, and Update uses those flags to gate movement and input. Stats come from the PlayerPrefs
 * level, the armor tier and equipped-item bonuses, and UpdateInformation recomputes them and
 * resets health and damage. Damage and status effects arrive as float arrays, with index 0 a
 * duration and index 1 a damage amount, and Invoke timers undo them. The same component serves
 * both players, and isPlayer2 picks the input suffixes, UI elements, stamina singleton and prefs
 * keys.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Runtime.InteropServices;

public class PlayerControlller : MonoBehaviour {

	/// <summary>
	/// Each constant equals the integer that changeState writes to the Animator "state" parameter.
	/// STATE_ATTACK_3 is 9 even though it is declared after the skills, so keep each constant and
	/// its case in changeState in step.
	/// </summary>
	const int STATE_IDLE = 0;
	const int STATE_WALK = 1;
	const int STATE_HURT = 2;
	const int STATE_STUN = 3;
	const int STATE_DIE = 4;
    const int STATE_ATTACK_1 = 5;
    const int STATE_ATTACK_2 = 6;
    const int STATE_SKILL_1 = 7;
    const int STATE_SKILL_2 = 8;
    const int STATE_SKILL_3 = 10;
    const int STATE_SKILL_4 = 11;
    const int STATE_ATTACK_3 = 9;
    const int STATE_UP = 12;
    const int STATE_DOWN = 13;

	/// <summary>
	/// Chooses player-2 input suffixes, health UI, stamina singleton, skill slots and prefs keys.
	/// ReLive sets it on a respawned prefab before that instance's Start runs.
	/// </summary>
	public bool isPlayer2;

    public GameObject pnSkillPlayer;
	SkillManager skillManagerScript;

	/// <summary>
	/// Start overwrites both names with "Player" plus the selected character from prefs, and the
	/// result is the suffix of the per-player skill prefs keys such as "P_I_Skill1_" + name.
	/// </summary>
	public string player1Name = "Player0";
	public string player2Name = "Player1";
	/// <summary>
	/// Suffix appended to the "Horizontal"/"Vertical" axis names: empty for player 1 and "_P2" for
	/// player 2.
	/// </summary>
	public string subPlayerControl = "";

	public float damage = 1;
	/// <summary>
	/// Recomputed by UpdateInformation from level, base, item bonus and armor tier. damage is
	/// derived from it by hunger, buffs and UpdateItem.
	/// </summary>
	public float startDamage;
	/// <summary>
	/// Captured from the inspector value of startDamage in Start, before UpdateInformation first
	/// overwrites startDamage, so that the level and tier bonuses are not added twice.
	/// </summary>
	private float baseDamage = 1f;

	public float health = 10;
	/// <summary>
	/// Maximum health, recomputed by UpdateInformation. UpdateBarLevel clamps health to its integer
	/// part.
	/// </summary>
	public float health_start;
	float baseHealth;

	public GameObject stunIcon;
	public Renderer confuseIcon;
    public Renderer slowIcon;

	public GameObject levelUpGO;

	public GameObject fire_hurt_GO;
    public string name_character;

    public int armor = 1;
    /// <summary>
    /// Start copies the inspector armor here, and UpdateInformation sets armor to this value plus
    /// the summed item armor.
    /// </summary>
    public int startArmor = 1;

    /// <summary>
    /// Starts at 100. HungryUp subtracts 5 each minute and each dash subtracts 1, and the value
    /// sets the damage penalty tier.
    /// </summary>
    public int hungry = 100;

    /// <summary>
    /// Multiplies the movement velocity. It is -1 while confused, which reverses both axes, and 1
    /// otherwise.
    /// </summary>
    public int invert = 1;

    /// <summary>
    /// Velocity multiplier set by ChangeSlow and reset to 1 by TurnOffSlow. It is separate from the
    /// walkSpeed reduction in Slow.
    /// </summary>
    public float slow = 1f;

    public float walkSpeed;
    public float startSpeed = 5f;
    float baseSpeed;

    Animator animator;
    Animator animator_hurt_canvas;
    /// <summary>
    /// These flags are refreshed each physics step in FixedUpdate from the Animator's current state
    /// names. Update reads them to block movement, flipping and input.
    /// </summary>
    bool _isPlaying_run = false;
    bool _isPlaying_attack_1 = false;
    bool _isPlaying_attack_2 = false;
    bool _isPlaying_skill_1 = false;
    bool _isPlaying_skill_2 = false;
    bool _isPlaying_stuned = false;
    bool _isPlaying_hurt = false;
    bool _isDie = false;
    bool _isRevival = false;

    /// <summary>
    /// Static, so it is shared by every controller. It holds the 1-based per-character skill index
    /// that Action_Animation uses to pick the skill animation.
    /// </summary>
    public static int number_skill_call = 0;

    public int[] array_skill;
   

    PlayerSkill PlayerSkill_script;

    public bool isRangeChar = false;

    /// <summary>
    /// Toggled by FlipLeft and FlipRight. Positive x scale means facing right.
    /// </summary>
    private bool facingRight = true;
    /// <summary>
    /// The last state passed to changeState, so that repeated calls with the same state return
    /// early.
    /// </summary>
    int _currentAnimationState;

    
    Image health_bar;
    Text txt_health_current;
    Text txt_health_start;
    bool is_hurt;
    bool is_stun;

    public GameObject fx_change_armor;

    /// <summary>
    /// Sprite sets for the current armor tier, loaded by WaitArmorCharacter. LateUpdate swaps
    /// renderer sprites for the entries with matching names.
    /// </summary>
    Sprite[] subSprite;
    Sprite[] subSpriteUpDown;
    /// <summary>
    /// Number of skill IDs per character. Get_Number_Skill subtracts multiples of it to turn a
    /// global skill ID into a 1-based index.
    /// </summary>
    int sum_skill = 6;
    Rigidbody rig;
    Terrain terr;
    
    /// <summary>
    /// Stays true until Update1s runs. While it is true, each UpdateInformation call schedules
    /// another Update1s.
    /// </summary>
    bool isFirt;

    UnityEngine.GameObject Pet;

    /// <summary>
    /// Whether the X_ joystick axes and buttons are read as well. joystickControl is the suffix
    /// appended to those axis names.
    /// </summary>
    bool isXbox;
    string joystickControl = "";
    float h;
    float v;
    /// <summary>
    /// The "Listener" transform. Player 2 is teleported onto it in FixedUpdate when it is more than
    /// 20 units away.
    /// </summary>
    Transform camPos;

    /// <summary>
    /// Armor tier from prefs. UpdateInformation gives tier 1, tier 2 and any other value different
    /// stat bonuses, and WaitArmorCharacter loads the sprites for it.
    /// </summary>
    public int armor_character = 1;

    void Start()
    {
        // Any value of "MuaGame" other than 1 loads the "Out" scene. The rest of Start still runs
        // in this frame.
        if (PlayerPrefs.GetInt("MuaGame") != 1)
        {
            Application.LoadLevel("Out");
        }
        if (StaticClass.dlc)
        {
            GetComponent<PlayerTele>().enabled = false;
        }
        
        isFirt = true;
        // With two players, Instance points to whichever controller ran Start last.
        Instance = this;
        is_hurt = false;
        startArmor = armor;
        if (isPlayer2)
        {
            camPos = GameObject.Find("Listener").transform;
        }
        // Resets to positive x scale, which matches facingRight being true at startup.
        transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);

        terr = Terrain.activeTerrain;
        rig = GetComponent<Rigidbody>();

        // Base values must be captured before UpdateInformation runs. For example, with inspector
        // startDamage 3, level 5, no item and tier 1, UpdateInformation gives 5 + 3 + 0 + 2 = 10,
        // and capturing afterwards would make the base 10.
        baseHealth = health_start;
        baseDamage = startDamage;
        baseSpeed = startSpeed;

        health = health_start;
        walkSpeed = startSpeed;

        // Found by name, so the scene must contain an object called "hurt_canvas" with an
        // Animator, or Start throws here.
        animator_hurt_canvas = GameObject.Find("hurt_canvas").GetComponent<Animator>();
        player1Name = "Player" + PlayerPrefs.GetString("P_S_Player1");

        if (StaticClass.is2Player)
        {
            player2Name = "Player" + PlayerPrefs.GetString("P_S_Player2");
        }
        
        PlayerSkill_script = GetComponent<PlayerSkill>();

        pnSkillPlayer = GameObject.Find("pnSkillPlayer");
        // SkillManager is taken from the parents of the object named "pnSkillPlayer". Update uses
        // its cooldown arrays t1/t2 and its isButtonSkill flags.
        skillManagerScript = pnSkillPlayer.GetComponentInParent<SkillManager>();

        animator = GetComponent<Animator>();

        // Each player binds to its own health bar and text objects by name.
        if (!isPlayer2)
        {    
            health_bar = GameObject.Find("health_bar_player_1").GetComponent<Image>();

            txt_health_current = GameObject.Find("txt_health_current_player_1").GetComponent<Text>();
            txt_health_start = GameObject.Find("txt_health_start_player_1").GetComponent<Text>();
           
        }else{
            
            health_bar = GameObject.Find("health_bar_player_2").GetComponent<Image>();

            txt_health_current = GameObject.Find("txt_health_current_player_2").GetComponent<Text>();
            txt_health_start = GameObject.Find("txt_health_start_player_2").GetComponent<Text>();
            
        }     

		health = health_start;

        
        // With no stored tier, tier 1 is written and no armor effect or sprite load happens. With
        // a stored tier, ArmorCharacter spawns the effect and loads that tier's sprites 0.3 s
        // later.
        if (!PlayerPrefs.HasKey("P_I_Armor" + character))
        {
            PlayerPrefs.SetInt("P_I_Armor" + character, 1);
            armor_character = 1;
        }
        else {
            armor_character = PlayerPrefs.GetInt("P_I_Armor" + character);
            ArmorCharacter();
        }

        UpdateInformation();

        // Player 1 never uses a joystick suffix. Player 2 on a joystick gets "_P2" only when
        // player 1 also uses one, so a single pad on player 2 reads the unsuffixed X_ axes. Player
        // 2 on keyboard reuses "_P2".
        if (!isPlayer2)
        {
            subPlayerControl = "";
            if (StaticClass.useJoystick1)
            {

                isXbox = true;
                joystickControl = "";
            }
            else {
                isXbox = false;
                joystickControl = "";
            }
        }else{
            subPlayerControl = "_P2";

            if (StaticClass.useJoystick2)
            {
                isXbox = true;
                if (StaticClass.useJoystick1)
                {
                    joystickControl = "_P2";
                }
                else {
                    joystickControl = "";
                }
            }else{
                isXbox = false;
                joystickControl = subPlayerControl;
            }
            
        }

        // First hunger tick after 5 s, then one every 60 s.
        InvokeRepeating("HungryUp",5,60f);
        if (!isPlayer2)
        {
            StaminaCharacter.instance.AddStamina(100f);
        }else
        {
            StaminaCharacterP2.instance.AddStaminaP2(100f);
        }
        invert = 1;
        if (isPlayer2)
        {

            // After 4 s CamPos sets the shared flag that enables player 2's distance snap in
            // FixedUpdate.
            Invoke("CamPos", 4f);
        }

        if (!isPlayer2 && PlayerPrefs.GetInt("P_I_Pet") == 1)
        {
            Pet = UnityEngine.GameObject.FindWithTag("Pet");
            if (Pet)
            {
                Pet.gameObject.transform.GetChild(0).gameObject.SetActive(true);
            }
        }


        //Những trang bị đang đeo
        if (!isPlayer2)
        {
            // Each pass reads the item ID for slot i + 1 (default 0). Only the check matching i
            // can pass, so each slot adds its item once, and only when the looked-up item_ID is
            // above 0. Each AddEffect call recomputes the stats.
            for (int i = 0; i < 3; i++)
            {
                int ID_Item = PlayerPrefs.GetInt("P_I_Item" + (i + 1).ToString() + "_Player1", 0);
                Debug.Log(ID_Item);
                Item_Data.Item item_1 = Item_Data.instance.Get_Item(ID_Item);
                if (item_1.item_ID > 0 && i == 0)
                {
                    AddEffect(item_1.damage, item_1.health, item_1.armor);
                }
                Item_Data.Item item_2 = Item_Data.instance.Get_Item(ID_Item);
                if (item_2.item_ID > 0 && i == 1)
                {
                    AddEffect(item_2.damage, item_2.health, item_2.armor);
                }
                Item_Data.Item item_3 = Item_Data.instance.Get_Item(ID_Item);
                if (item_3.item_ID > 0 && i == 2)
                {
                    AddEffect(item_3.damage, item_3.health, item_3.armor);
                }
            }
        }

        if (isPlayer2)
        {
            for (int i = 0; i < 3; i++)
            {
                int ID_Item = PlayerPrefs.GetInt("P_I_Item" + (i + 1).ToString() + "_Player2", 0);
                Item_Data.Item item_1 = Item_Data.instance.Get_Item(ID_Item);
                if (item_1.item_ID > 0 && i == 0)
                {
                    AddEffect(item_1.damage, item_1.health, item_1.armor);
                }
                Item_Data.Item item_2 = Item_Data.instance.Get_Item(ID_Item);
                if (item_2.item_ID > 0 && i == 1)
                {
                    AddEffect(item_2.damage, item_2.health, item_2.armor);
                }
                Item_Data.Item item_3 = Item_Data.instance.Get_Item(ID_Item);
                if (item_3.item_ID > 0 && i == 2)
                {
                    AddEffect(item_3.damage, item_3.health, item_3.armor);
                }
            }
        }
    }

    /// <summary>
    /// Adds to the running item bonuses. The recompute in UpdateInformation then restores health to
    /// the new maximum.
    /// </summary>
    public void AddEffect(int p_dame,int p_health, int p_amor )
    {
        Debug.Log("Add effect");
        dameEffect += p_dame;
        healthEffect += p_health;
        amorEffect += p_amor;
        UpdateInformation();
        Inventory.instance.UpdatePlayerInfo();
    }
    /// <summary>
    /// Each bonus is clamped at 0, so dropping more than was added cannot go negative. For example,
    /// dameEffect 3 minus 5 gives -2, which becomes 0.
    /// </summary>
    public void DropEffect(int p_dame, int p_health, int p_amor)
    {
        dameEffect -= p_dame;
        if (dameEffect < 0)
        {
            dameEffect = 0;
        }
        healthEffect -= p_health;
        if (healthEffect < 0)
        {
            healthEffect = 0;
        }
        amorEffect -= p_amor;
        if (amorEffect < 0)
        {
            amorEffect = 0;
        }
        UpdateInformation();
        Inventory.instance.UpdatePlayerInfo();
    }

    void CamPos()
    {
        // The flag is static, so it is shared with the other player's controller. TakeDamage
        // clears it when player 2 dies in two-player mode.
        StaticClass.is_camPos = true;
    }



    /// <summary>
    /// Requires at least two children, because the effect is parented to child 1 and zeroed there.
    /// The sprite reload is delayed 0.3 s behind the effect.
    /// </summary>
    public void ArmorCharacter()
    {
        GameObject armorEffect = Instantiate(fx_change_armor, transform.GetChild(1).gameObject.transform.localPosition, Quaternion.identity) as GameObject;
        armorEffect.transform.parent = transform.GetChild(1).gameObject.transform;
        armorEffect.transform.localPosition = Vector3.zero;
        armorEffect.transform.localRotation = Quaternion.Euler(0, 0, 0);
        Invoke("WaitArmorCharacter", 0.3f);
        
    }

    void WaitArmorCharacter()
    {
        // Loads every sprite under the tier's art path, plus a second "_extra" set. LateUpdate
        // matches sprites in both sets by name.
        subSprite = Resources.LoadAll<Sprite>("characters/player/" + name_character + "/" + name_character + "_art/" + name_character + "_art_" + armor_character);
        subSpriteUpDown = Resources.LoadAll<Sprite>("characters/player/" + name_character + "/" + name_character + "_art/" + name_character + "_art_" + armor_character + "_extra");
        UpdateInformation();
    }


    /// <summary>
    /// The damage penalty changes only when the tier changes, tracked through preHungerState. With
    /// startDamage 10: below 11 gives 10 - 5 = 5, below 50 gives 10 - (int)2.5 = 8, below 75 gives
    /// 10 - (int)1.0 = 9, and anything higher gives 10.
    /// </summary>
    void HungryUp()
    {
        hungry -= 5;
        if (!isPlayer2)
        {
            StaminaCharacter.instance.AddStamina(-5);
        }else{
            StaminaCharacterP2.instance.AddStaminaP2(-5);
        }
        

        // The tiers are numbered 0, 1, 3 and 4. Each one writes damage straight from startDamage,
        // replacing whatever damage held, including an active damage buff.
        if (hungry < 11)
        {
            if (preHungerState != 0)
            {
                HungerState = 0;
                damage = startDamage - (int)(startDamage * 0.5f);
            }
        }else if (hungry < 50)
        {
            if (preHungerState != 1)
            {
                HungerState = 1;
                damage = startDamage - (int)(startDamage * 0.25f);
            }
            
        }
        else if (hungry < 75)
        {
            if (preHungerState != 3)
            {
                HungerState = 3;
                damage = startDamage - (int)(startDamage * 0.1f);
            }

        }else 
        {
            if (preHungerState != 4)
            {
                HungerState = 4;
                damage = startDamage;
            }
        }
        preHungerState = HungerState;
    }


    public static PlayerControlller Instance = null;

    /// <summary>
    /// percent is the velocity multiplier, so 0.5 halves movement. Each call restarts the 4 s
    /// timer.
    /// </summary>
    public void ChangeSlow(float percent)
    {
        slowIcon.enabled = true;
        slow = percent;
        CancelInvoke("TurnOffSlow");
        Invoke("TurnOffSlow", 4f);
    }
    /// <summary>
    /// Restarts only the TurnOffInvert timer. Confuse uses its own OffConfuse timer, so whichever
    /// of the two fires first restores invert and hides the icon.
    /// </summary>
    public void ChangeConfuse(float time)
    {
        confuseIcon.enabled = true;
        invert = -1;
        CancelInvoke("TurnOffInvert");
        Invoke("TurnOffInvert", time);
    }
    void TurnOffInvert()
    {
        confuseIcon.enabled = false;
        invert = 1;
    }
    void TurnOffSlow()
    {
        slowIcon.enabled = false;
        slow = 1f;
    }
    /// <summary>
    /// Only incremented here. BasicAttack reads its parity to alternate melee triggers.
    /// </summary>
    int basicAttack = 0;
    void ChangeBasicAttack()
    {
        basicAttack++;
    }

    /// <summary>
    /// Archers use the second attack while the run animation plays and the first one otherwise.
    /// Wizards always use the first. Every other character alternates triggers: an odd counter
    /// fires "attack1", and an even one, including 0, fires "attack2".
    /// </summary>
    void BasicAttack()
    {
        if (name_character == "archer")
        {
            if (!_isPlaying_run)
            {
                changeState(STATE_ATTACK_1);
            }
            else
            {
                changeState(STATE_ATTACK_2);
            }
        }
        else if (name_character == "wizard")
        {
            changeState(STATE_ATTACK_1);
        }
        else
        {
            if (basicAttack % 2 != 0)
            {
                animator.SetTrigger("attack1");
            }
            else
            {
                animator.SetTrigger("attack2");
            }
        }
    }
    float fadeTimer;
    /// <summary>
    /// fadeTimer is the dash cooldown. It is set to 1.5 s in FixedUpdate and counted down here.
    /// </summary>
    void Update()
    {
        if (fadeTimer > 0)
        {
            fadeTimer -= Time.deltaTime;
        }
        // A dash press in a frame without a physics step is kept for the next FixedUpdate (none
        // while paused).
        if (cInput.GetKeyDown(isPlayer2 ? "滑行 P2" : "滑行 P1") && Time.timeScale > 0)
        {
            dashPressed = true;
        }
        if (!_isDie)
        {
            movement = new Vector3(h, 0, v);
           
            Vector3 tempPos = transform.position;
            // The character is pinned each frame to the terrain height under it plus 0.23, so
            // vertical physics motion is overridden.
            tempPos.y = terr.SampleHeight(transform.position) + 0.23f;
            transform.position = tempPos;
            // The joystick axis is read only when the keyboard axis is exactly 0, so a held key
            // wins over the stick.
            h = Input.GetAxis("Horizontal" + subPlayerControl);
            if (h == 0 && isXbox)
            {
                h = Input.GetAxis("X_Horizontal" + joystickControl);
            }
            v = Input.GetAxis("Vertical" + subPlayerControl);
            if (v == 0 && isXbox)
            {
                v = Input.GetAxis("X_Vertical" + joystickControl);
            }
            // The walk state is set after the vertical ones, so it wins. With h = 0.5 and v = 1,
            // DOWN is set and then WALK, and the Animator ends the frame with state 1.
            if (!_isPlaying_stuned)
            {
                if (h != 0 || v != 0)
                {
                    if (v > 0)
                    {
                        changeState(STATE_DOWN);
                    }
                    else if (v < 0)
                    {
                        changeState(STATE_UP);
                    }
                    if (h != 0)
                    {
                        changeState(STATE_WALK);
                    }
                }
                else
                {
                    changeState(STATE_IDLE);
                }
            }

            if (h != 0)
            {
                // Flipping is frozen during attack or stun animations so the character keeps
                // facing its target.
                if (!_isPlaying_attack_1 && !_isPlaying_attack_2 && !_isPlaying_stuned)
                {

                    if (h > 0 && !facingRight)
                        FlipLeft();
                    else if (h < 0 && facingRight)
                        FlipRight();
                }
                // A ranged character that holds its own back-attack input turns toward h and moves
                // sideways at a third of the speed.
                if (isRangeChar)
                {
                    if (cInput.GetKey(isPlayer2 ? "向后攻击 P2" : "向后攻击 P1") || (isXbox && Input.GetAxis("X_BackAttack" + joystickControl) > 0))
                    {
                        if (h < 0)
                        {
                            FlipLeft();
                        }
                        else
                        {
                            FlipRight();
                        }
                        movement = new Vector3(h / 3, 0, v);
                    }
                }
            }

            // For example, h = 1, walkSpeed 5, slow 0.5 and invert -1 give an x velocity of -2.5.
            // During attack_1, stun or hurt the velocity is not written, so the Rigidbody keeps
            // its previous velocity.
            if (!_isPlaying_attack_1 && !_isPlaying_stuned && !_isPlaying_hurt)
            {
                rig.velocity = movement * walkSpeed * slow * invert;
            }
            if (!isPlayer2)
            {
                if (!_isPlaying_stuned && !_isPlaying_hurt)
                {
                   
                    // The pointer-over-UI and panel checks gate only the basic and back attacks.
                    // Skills below check the craft and shop panels themselves and ignore the
                    // pointer.
                    if (!EventSystem.current.IsPointerOverGameObject() && !OpenListBuilding.instance.OpenCraft && !OpenListBuilding.instance.OpenShop)
                    {
                        if (!isRangeChar)
                        {
                            if (cInput.GetKeyDown("向后攻击 P1") || (isXbox && Input.GetAxis("X_BackAttack" + joystickControl) > 0))
                            {
                                changeState(STATE_ATTACK_3);
                            }
                        }

                        if (cInput.GetKeyDown("攻击 P1") || (isXbox && Input.GetKeyDown(KeyCode.Joystick1Button2)))
                        {

                            BasicAttack();

                        }
                    }

                    // A skill fires when its slot cooldown is at most 0.1. An on-screen button
                    // press stays latched in isButtonSkill until the cooldown and panel checks
                    // pass, and is then consumed.
                    if (cInput.GetKeyDown("技能1 P1") || (isXbox && Input.GetKeyDown(KeyCode.Joystick1Button0)) || skillManagerScript.isButtonSkill[0])
                    {
                        if (skillManagerScript.t1[0] <= 0.1 && !OpenListBuilding.instance.OpenCraft && !OpenListBuilding.instance.OpenShop && !_isPlaying_attack_1)
                        {
                            skillManagerScript.isButtonSkill[0] = false;
                            int skillMap = PlayerPrefs.GetInt("P_I_Skill1_" + player1Name);

                            // pressedSkillId and pressedSlot record the skill ID and the slot for CoolDownSkill, which
                            // reads them later to set that slot's cooldown.
                            pressedSkillId = skillMap;
                            pressedSlot = 0;

                            // Example: a knight with stored skill ID 8 gets index 8 - 6 = 2.
                            number_skill_call = Get_Number_Skill(skillMap);


                            Action_Animation();
                        }
                    }

                    if (cInput.GetKeyDown("技能2 P1") || (isXbox && Input.GetKeyDown(KeyCode.Joystick1Button1)) || skillManagerScript.isButtonSkill[1])
                    {
                        if (skillManagerScript.t1[1] <= 0.1 && !OpenListBuilding.instance.OpenCraft && !OpenListBuilding.instance.OpenShop && !_isPlaying_attack_1)
                        {
                            skillManagerScript.isButtonSkill[1] = false;
                            int skillMap = PlayerPrefs.GetInt("P_I_Skill2_" + player1Name);

                            pressedSkillId = skillMap;

                            pressedSlot = 1;

                            number_skill_call = Get_Number_Skill(skillMap);
                            Action_Animation();
                        }
                    }

                    if (cInput.GetKeyDown("技能3 P1") || (isXbox && Input.GetKeyDown(KeyCode.Joystick1Button3)) || skillManagerScript.isButtonSkill[2])
                    {
                        if (skillManagerScript.t1[2] <= 0.1 && !OpenListBuilding.instance.OpenCraft && !OpenListBuilding.instance.OpenShop && !_isPlaying_attack_1)
                        {
                            skillManagerScript.isButtonSkill[2] = false;
                            int skillMap = PlayerPrefs.GetInt("P_I_Skill3_" + player1Name);
                            pressedSkillId = skillMap;

                            pressedSlot = 2;

                            number_skill_call = Get_Number_Skill(skillMap);
                            Action_Animation();
                        }

                    }

                    // The level-up flag is consumed here. Stats are recomputed, which refills
                    // health, and the effect is spawned under child 1.
                    if (!isPlayer2 && StaticParameterUI.is_level_up_p1)
                    {
                        UpdateInformation();
                        GameObject upEffec = Instantiate(levelUpGO, transform.GetChild(1).gameObject.transform.localPosition, Quaternion.identity) as GameObject;
                        upEffec.transform.parent = transform.GetChild(1).gameObject.transform;
                        upEffec.transform.localPosition = Vector3.zero;
                        upEffec.transform.localRotation = Quaternion.Euler(0, 0, 0);

                        StaticParameterUI.is_level_up_p1 = false;
                    }

                }

            }
            else if (!StaticClass.is2JoystickConnect)
            {
                if (!_isPlaying_stuned && !_isPlaying_hurt)
                {
                    // The craft and shop checks sit inside the joystick term, so the keyboard
                    // attack key fires even while those panels are open.
                    if (cInput.GetKeyDown("攻击 P2") || (isXbox && Input.GetButtonDown("X_Attack" + joystickControl) && !OpenListBuilding.instance.OpenCraft && !OpenListBuilding.instance.OpenShop))
                    {

                        
                        BasicAttack();
                        Debug.Log("vao 2");
                        Debug.Log(joystickControl);


                    }
                    if (!isRangeChar)
                    {
                        if (cInput.GetKeyDown("向后攻击 P2") || (isXbox && Input.GetAxis("X_BackAttack" + joystickControl) > 0))
                        {
                            changeState(STATE_ATTACK_3);
                        }
                    }

                    // Player 2 uses button flags 3 to 5 and the t2 cooldown array, but the same
                    // slots 0 to 2 for pressedSlot.
                    if (cInput.GetKeyDown("技能1 P2") || (isXbox && Input.GetButtonDown("Skill_1" + joystickControl)) || skillManagerScript.isButtonSkill[3])
                    {
                       
                        if (skillManagerScript.t2[0] <= 0.1 && !OpenListBuilding.instance.OpenCraft && !OpenListBuilding.instance.OpenShop && !_isPlaying_attack_1)
                        {
                            skillManagerScript.isButtonSkill[3] = false;
                            int skillMap = PlayerPrefs.GetInt("P_I_Skill1_" + player2Name);

                            pressedSkillId = skillMap;
                            pressedSlot = 0;
                            number_skill_call = Get_Number_Skill(skillMap);

                            Action_Animation();
                        }
                    }



                    if (cInput.GetKeyDown("技能2 P2") || (isXbox && Input.GetButtonDown("Skill_2" + joystickControl)) || skillManagerScript.isButtonSkill[4])
                    {
                        if (skillManagerScript.t2[1] <= 0.1 && !OpenListBuilding.instance.OpenCraft && !OpenListBuilding.instance.OpenShop && !_isPlaying_attack_1)
                        {
                            skillManagerScript.isButtonSkill[4] = false;
                            int skillMap = PlayerPrefs.GetInt("P_I_Skill2_" + player2Name);

                            pressedSkillId = skillMap;

                            pressedSlot = 1;

                            number_skill_call = Get_Number_Skill(skillMap);
                            Action_Animation();
                        }
                    }

                    if (cInput.GetKeyDown("技能3 P2") || (isXbox && Input.GetButtonDown("Skill_3" + joystickControl)) || skillManagerScript.isButtonSkill[5])
                    {
                        if (skillManagerScript.t2[2] <= 0.1 && !OpenListBuilding.instance.OpenCraft && !OpenListBuilding.instance.OpenShop && !_isPlaying_attack_1)
                        {
                            skillManagerScript.isButtonSkill[5] = false;
                            int skillMap = PlayerPrefs.GetInt("P_I_Skill3_" + player2Name);

                            pressedSkillId = skillMap;

                            pressedSlot = 2;

                            number_skill_call = Get_Number_Skill(skillMap);

                            Action_Animation();
                        }

                    }
                }
            }
            else if (!_isPlaying_stuned && !_isPlaying_hurt)
            {
                // Because && binds tighter than ||, the panel checks apply only to the joystick
                // button and not to the keyboard key.
                if (cInput.GetKeyDown("攻击 P2") || (isXbox && Input.GetKeyDown(KeyCode.Joystick2Button2)) && !OpenListBuilding.instance.OpenCraft && !OpenListBuilding.instance.OpenShop)
                {

                    BasicAttack();
                   


                }
                if (!isRangeChar)
                {
                    if (cInput.GetKeyDown("向后攻击 P2") || (isXbox && Input.GetAxis("X_BackAttack" + joystickControl) > 0))
                    {
                        changeState(STATE_ATTACK_3);
                    }
                }

                if (cInput.GetKeyDown("技能1 P2") || (isXbox && Input.GetKeyDown(KeyCode.Joystick2Button0)) || skillManagerScript.isButtonSkill[3])
                {
                    if (skillManagerScript.t2[0] <= 0.1 && !OpenListBuilding.instance.OpenCraft && !OpenListBuilding.instance.OpenShop && !_isPlaying_attack_1)
                    {
                        skillManagerScript.isButtonSkill[3] = false;
                        int skillMap = PlayerPrefs.GetInt("P_I_Skill1_" + player2Name);
                        pressedSkillId = skillMap;
                        pressedSlot = 0;

                        number_skill_call = Get_Number_Skill(skillMap);
                        Action_Animation();
                    }

                }



                if (cInput.GetKeyDown("技能2 P2") || (isXbox && Input.GetKeyDown(KeyCode.Joystick2Button1)) || skillManagerScript.isButtonSkill[4])
                {
                    if (skillManagerScript.t2[1] <= 0.1 && !OpenListBuilding.instance.OpenCraft && !OpenListBuilding.instance.OpenShop && !_isPlaying_attack_1)
                    {
                        skillManagerScript.isButtonSkill[4] = false;
                        int skillMap = PlayerPrefs.GetInt("P_I_Skill2_" + player2Name);

                        pressedSkillId = skillMap;

                        pressedSlot = 1;

                        number_skill_call = Get_Number_Skill(skillMap);
                        Action_Animation();
                    }
                }

                if (cInput.GetKeyDown("技能3 P2") || (isXbox && Input.GetKeyDown(KeyCode.Joystick2Button3)) || skillManagerScript.isButtonSkill[5])
                {
                    if (skillManagerScript.t2[2] <= 0.1 && !OpenListBuilding.instance.OpenCraft && !OpenListBuilding.instance.OpenShop && !_isPlaying_attack_1)
                    {
                        skillManagerScript.isButtonSkill[5] = false;
                        int skillMap = PlayerPrefs.GetInt("P_I_Skill3_" + player2Name);

                        pressedSkillId = skillMap;

                        pressedSlot = 2;

                        number_skill_call = Get_Number_Skill(skillMap);

                        Action_Animation();
                    }
                }
            }

            if (isPlayer2 && StaticParameterUI.is_level_up_p2)
            {
                UpdateInformation();
                GameObject upEffec = Instantiate(levelUpGO, transform.GetChild(1).gameObject.transform.localPosition, Quaternion.identity) as GameObject;
                upEffec.transform.parent = transform.GetChild(1).gameObject.transform;
                upEffec.transform.localPosition = Vector3.zero;
                upEffec.transform.localRotation = Quaternion.Euler(0, 0, 0);

                StaticParameterUI.is_level_up_p2 = false;
            }

            // Hurt and Fire only set is_hurt, and the state changes here on the next Update. Stun
            // is handled after hurt, so when both are set in one frame the stun state is the one
            // left.
            if (is_hurt == true)
            {
                changeState(STATE_HURT);
                is_hurt = false;
            }
            if (is_stun == true)
            {
                changeState(STATE_STUN);
                is_stun = false;
            }

         }
        else
        {
            // Runs every frame once dead. The early return in changeState makes the repeats
            // no-ops.
            changeState(STATE_DIE);
        }
    }

    void FixedUpdate()
    {
        // Player 2 is teleported onto the listener once CamPos has enabled the shared flag, which
        // keeps it from drifting far off-screen.
        if (isPlayer2)
        {
            if (StaticClass.is_camPos)
            {
                if (Vector3.Distance(transform.position, camPos.position) > 20)
                {
                    transform.position = camPos.position;
                }
            }

        }
        // Layer 0 holds locomotion and layer 1 holds actions. skill_2 counts as both attack_1 and
        // attack_2 for the gating in Update.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("run"))
        {
            _isPlaying_run = true;
        }
        else
        {
            _isPlaying_run = false;
        }
        if (animator.GetCurrentAnimatorStateInfo(1).IsName("attack_1") || 
            animator.GetCurrentAnimatorStateInfo(1).IsName("skill_4") || 
            animator.GetCurrentAnimatorStateInfo(1).IsName("skill_1") ||
            animator.GetCurrentAnimatorStateInfo(1).IsName("skill_2") ||
            animator.GetCurrentAnimatorStateInfo(1).IsName("skill_3") || 
            animator.GetCurrentAnimatorStateInfo(1).IsName("attack_1_2")||
            animator.GetCurrentAnimatorStateInfo(1).IsName("attack_1_3"))
        {
            _isPlaying_attack_1 = true;
        }
        else
        {
            _isPlaying_attack_1 = false;
        }
        
        if (animator.GetCurrentAnimatorStateInfo(1).IsName("attack_2") || animator.GetCurrentAnimatorStateInfo(1).IsName("attack_2_1") || animator.GetCurrentAnimatorStateInfo(1).IsName("skill_2"))
        {
            _isPlaying_attack_2 = true;
        }
        else
        {
            _isPlaying_attack_2 = false;
        }
        if (animator.GetCurrentAnimatorStateInfo(1).IsName("hurt"))
        {
            _isPlaying_hurt = true;
        }
        else
        {
            _isPlaying_hurt = false;
        }
        if (animator.GetCurrentAnimatorStateInfo(1).IsName("stunned"))
        {
            _isPlaying_stuned = true;
        }
        else
        {
            _isPlaying_stuned = false;
        }


        if (!isPlayer2)
        {
            // A dash needs the 1.5 s cooldown to be over and no stun or attack_1 animation. It
            // costs 1 hunger and 1 stamina even when no direction is held, in which case the
            // velocity is unchanged but the cooldown still starts.
            if (dashPressed || cInput.GetKeyDown("滑行 P1") || (isXbox && Input.GetAxis("Fade" + joystickControl) > 0))
            {
                if (fadeTimer <= 0 && !_isPlaying_stuned && !_isPlaying_attack_1)
                {
                    hungry--;

                    if (!isPlayer2)
                    {
                        StaminaCharacter.instance.AddStamina(-1);
                    }
                    else
                    {
                        StaminaCharacterP2.instance.AddStaminaP2(-1);
                    }
                    fadeTimer = 1.5f;
                    // The horizontal check comes after the vertical one and overwrites the
                    // velocity. Only v with h exactly 0 dashes along z, and any nonzero h dashes
                    // 300 along x in its sign.
                    if (v > 0 && h == 0)
                    {
                        Vector3 forwardtBoost = new Vector3(0, 0, 300);
                        rig.velocity = forwardtBoost;
                        animator.SetTrigger("move_down");
                    }
                    else if (v != 0 && h == 0)
                    {
                        Vector3 forwardtBoost = new Vector3(0, 0, -300);
                        rig.velocity = forwardtBoost;
                        animator.SetTrigger("move_up");
                    }

                    if (h > 0)
                    {
                        Vector3 forwardtBoost = new Vector3(300, 0, 0);
                        rig.velocity = forwardtBoost;
                        animator.SetTrigger("move");
                    }
                    else if (h != 0)
                    {
                        Vector3 forwardtBoost = new Vector3(-300, 0, 0);
                        rig.velocity = forwardtBoost;
                        animator.SetTrigger("move");
                    }
                }
            }
        }
        else
        {
            if (dashPressed || cInput.GetKeyDown("滑行 P2") || (isXbox && Input.GetAxis("Fade" + joystickControl) > 0))
            {
                if (fadeTimer <= 0 && !_isPlaying_stuned && !_isPlaying_attack_1)
                {
                    hungry--;

                    if (!isPlayer2)
                    {
                        StaminaCharacter.instance.AddStamina(-1);
                    }
                    else
                    {
                        StaminaCharacterP2.instance.AddStaminaP2(-1);
                    }
                    fadeTimer = 1.5f;
                    if (v > 0 && h == 0)
                    {
                        Vector3 forwardtBoost = new Vector3(0, 0, 300);
                        rig.velocity = forwardtBoost;
                        animator.SetTrigger("move_down");
                    }else if (v != 0 && h == 0)
                    {
                        Vector3 forwardtBoost = new Vector3(0, 0, -300);
                        rig.velocity = forwardtBoost;
                        animator.SetTrigger("move_up");
                    }

                    if (h > 0)
                    {
                        Vector3 forwardtBoost = new Vector3(300, 0, 0);
                        rig.velocity = forwardtBoost;
                        animator.SetTrigger("move");
                    }else if (h != 0)
                    {
                        Vector3 forwardtBoost = new Vector3(-300, 0, 0);
                        rig.velocity = forwardtBoost;
                        animator.SetTrigger("move");
                    }
                }
            }
        }
        // Cleared after every physics step, whether or not a dash happened, so a buffered press
        // lasts at most one FixedUpdate.
        dashPressed = false;
        
        
    }
	/// <summary>
	/// Built in Update and reduced to a third on x while a ranged character holds back-attack, then
	/// used for the velocity.
	/// </summary>
	Vector3 movement;
    bool dashPressed;
    
    /// <summary>
    /// Runs after the Animator has set the frame's sprites. Each child renderer's sprite is
    /// replaced by the same-named sprite from the armor sets. The "_extra" set is checked second,
    /// so it wins when both sets contain the name.
    /// </summary>
    void LateUpdate()
    {
        SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            string spriteName = renderers[i].sprite.name;
            if (subSprite != null)
            {
                Sprite subSpriteChar = System.Array.Find(subSprite, item => item.name == spriteName);
                if (subSpriteChar)
                {
                    renderers[i].sprite = subSpriteChar;
                }

            }

            if (subSpriteUpDown != null)
            {
                Sprite subSpriteChar = System.Array.Find(subSpriteUpDown, item => item.name == spriteName);
                if (subSpriteChar)
                {
                    renderers[i].sprite = subSpriteChar;
                }
            }

        }

    }

    /// <summary>
    /// Because of the early return, the Animator parameter is written only when the state changes.
    /// Each case writes the same number as its constant.
    /// </summary>
    public void changeState(int state)
    {
        if (_currentAnimationState == state)
        {
            return;
        }
        switch (state)
        {
            case STATE_WALK:
                animator.SetInteger("state", 1);
                break;
            case STATE_HURT:
                animator.SetInteger("state", 2);
                break;
            case STATE_IDLE:
                animator.SetInteger("state", 0);
                break;
            case STATE_STUN:
                animator.SetInteger("state", 3);
                break;
            case STATE_DIE:
                animator.SetInteger("state", 4);
                break;
            case STATE_ATTACK_1:
                animator.SetInteger("state", 5);
                break;
            case STATE_ATTACK_2:
                animator.SetInteger("state", 6);
                break;
            case STATE_SKILL_1:
                animator.SetInteger("state", 7);
                break;
            case STATE_SKILL_2:
                animator.SetInteger("state", 8);
                break;
            case STATE_SKILL_3:
                animator.SetInteger("state", 10);
                break;
            case STATE_SKILL_4:
                animator.SetInteger("state", 11);
                break;
            case STATE_ATTACK_3:
                animator.SetInteger("state", 9);
                break;
            case STATE_UP:
                animator.SetInteger("state", 12);
                break;
            case STATE_DOWN:
                animator.SetInteger("state", 13);
                break;
        }

        _currentAnimationState = state;
    }
    /// <summary>
    /// Sets positive x scale, which is facing right. facingRight is toggled rather than assigned,
    /// so it stays correct only when each flip is called from the opposite facing.
    /// </summary>
    void FlipLeft()
    {
        facingRight = !facingRight;
        Vector3 characterScale = new Vector3(1.2f, 1.2f, 1.2f);
        transform.localScale = characterScale;
    }
    void FlipRight()
    {
        facingRight = !facingRight;
        Vector3 characterScale = new Vector3(-1.2f, 1.2f, 1.2f);
        transform.localScale = characterScale;
    }


    /// <summary>
    /// time_damage[1] is truncated to int. The hurt animation starts on the next Update through
    /// is_hurt.
    /// </summary>
    public void Hurt(float[] time_damage)
    {
        TakeDamage((int)time_damage[1]);
        is_hurt = true;
    }

    public void Stun(float[] time_damage)
    {

        ChangeStun(time_damage[0]);
        TakeDamage((int)time_damage[1]);

    }
    /// <summary>
    /// Sets the Animator bool at once and queues the stun state for Update. Each call restarts the
    /// timer, so the latest duration wins.
    /// </summary>
    public void ChangeStun(float time)
    {

        animator.SetBool("is_stun", true);

        is_stun = true;
        stunIcon.SetActive(true);
        CancelInvoke("TurnOffStun");
        Invoke("TurnOffStun", time);
    }
    /// <summary>
    /// Only the icon and the Animator bool are reset. _isPlaying_stuned clears when the Animator
    /// leaves the "stunned" state.
    /// </summary>
    void TurnOffStun()
    {

        stunIcon.SetActive(false);
        animator.SetBool("is_stun", false);

    }
    /// <summary>
    /// Uses only time_damage[0] and deals no damage.
    /// </summary>
    public void Confuse(float[] time_damage)
    {

        confuseIcon.enabled = true;
        invert = -1;
        CancelInvoke("OffConfuse");
        Invoke("OffConfuse", time_damage[0]);
    }
    void OffConfuse()
    {
        confuseIcon.enabled = false;
        invert = 1;
    }
    bool is_fire = false;
    /// <summary>
    /// Calls while already burning are ignored. A burn deals the initial hit plus three more at 1 s
    /// intervals, so 3 per hit gives 12 before armor, and a new burn can start 5 s after the first
    /// hit.
    /// </summary>
    public void Fire(float[] time_damage)
    {
        if (!is_fire)
        {
            is_fire = true;
            TakeDamage((int)time_damage[1]);
            is_hurt = true;
            fire_hurt_GO.SetActive(true);

            StartCoroutine("WaitHurtFire", (int)time_damage[1]);
        }
    }

    /// <summary>
    /// The parameter shadows the damage field. It carries the per-tick amount passed from Fire.
    /// </summary>
    IEnumerator WaitHurtFire(int damage)
    {
        yield return new WaitForSeconds(1f);
        TakeDamage(damage);
        yield return new WaitForSeconds(1f);
        TakeDamage(damage);
        yield return new WaitForSeconds(1f);
        TakeDamage(damage);
        yield return new WaitForSeconds(2f);

        fire_hurt_GO.SetActive(false);

        is_fire = false;

    }

    /// <summary>
    /// Halves the animation speed and sets walkSpeed to a third of startSpeed, for example 6 to 2,
    /// until OffSlow. An active speed buff is overwritten, and OffSlow resets walkSpeed to
    /// startSpeed.
    /// </summary>
    public void Slow(float[] time_damage)
    {

        TakeDamage((int)time_damage[1]);

        animator.speed = 0.5f;
        walkSpeed = startSpeed / 3;

        slowIcon.enabled = true;

        CancelInvoke("OffSlow");
        Invoke("OffSlow", time_damage[0]);
    }

    void OffSlow()
    {
        slowIcon.enabled = false;
        animator.speed = 1f;
        walkSpeed = startSpeed;
    }


    bool is_buff_armor = false;
    /// <summary>
    /// While BuffArmor is active all damage is ignored, including the bar update, effects and
    /// death. Otherwise health drops by the amount passed through Utils.TakeDamageByArmor with the
    /// current armor.
    /// </summary>
    public void TakeDamage(int amount)
    {
        if (!is_buff_armor)
        {
            health -= Utils.TakeDamageByArmor(amount, armor);


            UpdateBarLevel();
            animator_hurt_canvas.SetTrigger("hurt_canvas");
            BloodHurt();

            animator.SetTrigger("damage");

            // _isDie is set before other players are damaged below, so the 1000-damage call that
            // reaches this object again skips this block.
            if (!_isDie && health <= 0)
            {
                if (!StaticClass.dlc)
                {
                    if (DataQuestConver.instance.lQuest[2].isActive == true)
                    {
                        StaticClass.isChangeMusic = false;
                        GameObject oCar1 = GameObject.FindGameObjectWithTag("护卫");
                        if (oCar1 != null)
                        {
                            FoodCar.instance.PlayerDead();
                        }


                    }
                    SpawnArenaSauNha.instance.TurrnOff();
                }
   
                // With the collider disabled, further collisions and hits through it stop.
                GetComponent<Collider>().enabled = false;


                changeState(STATE_DIE);

                _isDie = true;
                if (!isPlayer2)
                {
                    Utils.AddMoney(-150);
                    LevelCharacter.instance.AddExp(-30);
                    ShowLog.instance.AddLog("你失去了$150 30xp");
                }
                // Outside DLC mode ReLive is scheduled 1.8 s after death, before the 2 s Destroy,
                // so the respawn spawns in time. In DLC mode the scene reloads after 1 s.
                if (!StaticClass.dlc)
                {
                    Invoke("ReLive", 1.8f);

                    Destroy(gameObject, 2f);
                }else
                {
                    Invoke("ReLoad", 1f);
                }

                // Deals 1000 to every Player-tagged controller, so one death brings down both
                // players in two-player mode. It assumes at least one, or two in two-player mode,
                // such objects carry this component.
                GameObject[] oPlayer = GameObject.FindGameObjectsWithTag("Player");
                if (!StaticClass.is2Player)
                {
                    oPlayer[0].GetComponent<PlayerControlller>().TakeDamage(1000);
                }
                else
                {
                    oPlayer[0].GetComponent<PlayerControlller>().TakeDamage(1000);
                    oPlayer[1].GetComponent<PlayerControlller>().TakeDamage(1000);
                   
                        if (isPlayer2)
                        {
                            StaticClass.is_camPos = false;
                        }
                    
                    
                }
                StaticClass.game_over = true;
                if (Pet && !isPlayer2 && PlayerPrefs.GetInt("P_I_Pet") == 1)
                {
                    Pet.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                }

            }

        }

    }

    void ReLoad()
    {

        Application.LoadLevel (Application.loadedLevel);
    }

    /// <summary>
    /// Spawns a fresh prefab named by the stored character selection at a fixed spawn point, which
    /// depends on whether currentLevel is at least 2. Fields set on the new instance right after
    /// Instantiate are seen by its Start.
    /// </summary>
    void ReLive () {
        GameObject temp;
        if (isPlayer2)
		{
			if (StaticClass.currentLevel >= 2) {
				temp = Instantiate (Resources.Load ("characters/character_prefab/player_prefab/" + PlayerPrefs.GetString ("P_S_Player2").ToString ()), new Vector3 (131, 0, 110), Quaternion.Euler (35, 0, 0)) as GameObject;
                temp.GetComponent<PlayerControlller> ().isPlayer2 = true;
                temp.GetComponent<PlayerControlller> ().subPlayerControl = "_P2";
			}else
			{
				temp = Instantiate (Resources.Load ("characters/character_prefab/player_prefab/" + PlayerPrefs.GetString ("P_S_Player2").ToString ()), new Vector3 (4, 0, -18), Quaternion.Euler (35, 0, 0)) as GameObject;
                temp.GetComponent<PlayerControlller> ().isPlayer2 = true;
                temp.GetComponent<PlayerControlller> ().subPlayerControl = "_P2";
			}
		} else if (StaticClass.currentLevel >= 2) {
            Instantiate (Resources.Load ("characters/character_prefab/player_prefab/" + PlayerPrefs.GetString ("P_S_Player1").ToString ()), new Vector3 (130, 0, 109), Quaternion.Euler (35, 0, 0));

		}else{            
            Instantiate (Resources.Load ("characters/character_prefab/player_prefab/" + PlayerPrefs.GetString ("P_S_Player1").ToString ()), new Vector3 (0, 0, -18), Quaternion.Euler (35, 0, 0));
        }
        
    }



	/// <summary>
	/// Any exception is swallowed. For example, Get_Number_Skill returns -1 for an unknown
	/// character, so index -2 fails and no state changes. A type string that matches no case also
	/// leaves the state unchanged.
	/// </summary>
	private void Action_Animation()
    {
		try{
        switch (PlayerSkill_script.types_skill[number_skill_call-1].ToString ()) {
			case "position_player":
				{
					changeState (STATE_SKILL_1);
					break;
				}
			case "distance_player":
				{
					changeState (STATE_SKILL_2);
					break;
				}
			case "position_getchild_0_player":
				{
					changeState(STATE_SKILL_3);
					break;
				}
			case "inside_player":
				{
					changeState(STATE_SKILL_4);
					break;
				}
			default:
				{
				
					break;
				}

			}
		}catch{

		}
    }
	/// <summary>
	/// Skill IDs come in blocks of sum_skill per character in the order samurai, knight, viking,
	/// wizard, archer. A viking with ID 14 gets 14 - 12 = 2, and samurai IDs pass through
	/// unchanged.
	/// </summary>
	private int Get_Number_Skill(int skillId)
	{
		switch (name_character) {
		case "samurai":
			{
				return skillId;
			}
		case "knight":
			{
				return skillId - sum_skill;
			}
		case "viking":
			{
				return skillId - sum_skill * 2;
			}
		case "wizard":
			{
				return skillId - sum_skill * 3;
			}
		case "archer":
			{
				return skillId - sum_skill * 4;
			}
		}
		return -1;
	}
    float damage_temp;
    bool is_buff_damage;
    public GameObject[] blood_GO;

    public int character;
	public void UpdateBarLevel()
	{
		// The fill ratio is taken before clamping. Health is then held between 0 and the integer
		// part of health_start.
		float healthPercent = health / health_start;
        
        health_bar.fillAmount = healthPercent ;
        if (health < 0)
        {
            health = 0;
        }
        if (health > (int)health_start)
        {
            health = (int)health_start;
        }
        
        txt_health_current.text =  health.ToString ();
        txt_health_start.text = health_start.ToString ();
    }

    public GameObject drink_speed;
    public GameObject drink_health;
    public GameObject eat_food;
    public GameObject damage_pick;
    /// <summary>
    /// These effect methods only activate their object. Nothing here deactivates it again.
    /// </summary>
    public void EffectBuffSpeed()
    {
        if (drink_speed != null && !drink_speed.activeSelf)
        {
            drink_speed.SetActive(true);
        }
    }
    public void EffectEatFood()
    {
        if (eat_food != null && !eat_food.activeSelf)
        {
            eat_food.SetActive(true);
        }
    }

	/// <summary>
	/// Each call restarts the 10 s timer. With startSpeed 5 the walk speed becomes 6.5, and
	/// OffSpeed returns it to startSpeed.
	/// </summary>
	public void BuffSpeed()
	{
		CancelInvoke ("OnSpeed");
		OnSpeed ();
		CancelInvoke ("OffSpeed");
		Invoke ("OffSpeed",10);
	}
	private void OnSpeed(){

		animator.speed = 1.3f;
		walkSpeed = startSpeed*1.3f;

		EffectBuffSpeed ();
	}
	private void OffSpeed()
	{
		animator.speed = 1f;
		walkSpeed = startSpeed;
	}

	/// <summary>
	/// Adds 100, but UpdateBarLevel caps health at the integer part of health_start.
	/// </summary>
	public void BuffHealth()
	{
		health += 100f;
		UpdateBarLevel ();
	}
    public void EffectBuffHealth()
    {
        if (drink_health != null && !drink_health.activeSelf)
        {
            drink_health.SetActive(true);
        }
    }

	/// <summary>
	/// Each call queues its own OffArmor and none is cancelled, so the earliest pending timer ends
	/// the protection.
	/// </summary>
	public void BuffArmor()
	{
        is_buff_armor = true;

        Invoke ("OffArmor", 8);
	}
	void OffArmor()
	{
        is_buff_armor = false;
	}
	/// <summary>
	/// Adds 50 for 10 s. A second buff during that window keeps the stored unbuffed value and
	/// restarts the timer, so OffDamage restores the base.
	/// </summary>
	public void BuffDamage()
	{
		if (!is_buff_damage)
			damage_temp = damage;
		is_buff_damage = true;
		// Always adds 50 to the stored value, so stacked calls do not compound.
		damage = damage_temp + 50f;
		CancelInvoke ("OffDamage");
		Invoke ("OffDamage", 10);
	}
    public void EffectBuffDamage()
    {
        if (damage_pick != null && !damage_pick.activeSelf)
        {
            damage_pick.SetActive(true);
        }
    }
	/// <summary>
	/// Restores the value stored when the buff began and discards any change made to damage in the
	/// meantime, such as by HungryUp or UpdateInformation.
	/// </summary>
	void OffDamage()
	{
		is_buff_damage = false;
		damage = damage_temp;
    }

    /// <summary>
    /// Activates the first inactive of the first four blood objects, so the array needs at least
    /// four entries. When all four are active, nothing happens.
    /// </summary>
    private void BloodHurt()
    {


        if (!blood_GO[0].activeSelf)
        {
            blood_GO[0].SetActive(true);
        }
        else if (!blood_GO[1].activeSelf)
        {
            blood_GO[1].SetActive(true);
        }
        else if (!blood_GO[2].activeSelf)
        {
            blood_GO[2].SetActive(true);
        }
        else if (!blood_GO[3].activeSelf)
        {
            blood_GO[3].SetActive(true);
        }
    }

    /// <summary>
    /// Resets damage to startDamage, which drops any current hunger penalty or buff value.
    /// </summary>
    public void UpdateItem()
    {
        damage = startDamage;
        UpdateBarLevel();
    }



    /// <summary>
    /// Running totals from AddEffect and DropEffect, added to the base stats in UpdateInformation.
    /// </summary>
    private int dameEffect;
    private int healthEffect;
    private int amorEffect;

    private int HungerState = 0;
    private int preHungerState = 0;
    /// <summary>
    /// Example: level 3, baseDamage 2, dameEffect 1 and tier 2 give startDamage 3 + 2 + 1 + 7 = 13.
    /// With baseHealth 50 and no item health, health_start is 18 + 50 + 0 + 40 = 108. Health and
    /// damage are then reset to those values, and speed becomes level × 0.01 + baseSpeed.
    /// </summary>
    void UpdateInformation()
    {

        int level = PlayerPrefs.GetInt("P_I_Level_" + character);

        startDamage = (level) + baseDamage + dameEffect;

        health_start = (level*6) + baseHealth + healthEffect;

        armor = startArmor + amorEffect;

        if (armor_character == 1)
        {
            startDamage = startDamage + 2;
            health_start = health_start + 10;
        }
        else if (armor_character == 2)
        {
            startDamage = startDamage + 7;
            health_start = health_start + 40;
        }
        else
        {
            startDamage = startDamage + 15;
            health_start = health_start + 20;
        }
		health = health_start;
		damage = startDamage;
        startSpeed = (level)*0.01f +baseSpeed ;
        if (isFirt)
        {
            Invoke("Update1s",1.5f);
        }
        UpdateBarLevel();
        Inventory.instance.UpdatePlayerInfo();
    }

    /// <summary>
    /// Refills health 1.5 s after startup so that it matches health_start once the stat recomputes
    /// from Start have settled.
    /// </summary>
    void Update1s()
    {
        health = health_start;
        isFirt = false;
        UpdateBarLevel();
    }

    int pressedSkillId;
    int pressedSlot;
    /// <summary>
    /// Uses the skill ID and slot stored by the most recent skill press to set that slot's cooldown
    /// in t1 for player 1 or t2 for player 2.
    /// </summary>
    public void CoolDownSkill()
    {
        if (!isPlayer2)
        {
            SkillCharactors skill_characters_temp = SkillManager.intance.GetSkillID(pressedSkillId);
            skillManagerScript.t1[pressedSlot] = skill_characters_temp.cooldown;
        }
        else
        {
            SkillCharactors skill_characters_temp = SkillManager.intance.GetSkillID(pressedSkillId);
            skillManagerScript.t2[pressedSlot] = skill_characters_temp.cooldown;
        }
    }
}

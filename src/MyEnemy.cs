/*
 * An enemy driven by a NavMeshAgent and an animator integer named state. Repeating invokes set up
 * in Start pick wander points, toggle an angry dash mode and request skills. Update chases the
 * target within RangeFollow and wanders otherwise, attacks in range, and turns pending hurt,
 * skill, stun and knock-down requests into animator states. FixedUpdate copies the playing
 * animation back into flags that block dashing and pause the AI. Damage arrives through Hurt, Pet
 * and the debuff methods, whose arrays hold a duration at index 0 and damage at index 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MyEnemy : MonoBehaviour
{
    //Animation State
    private const int STATE_DOWN = -1;
    /// <summary>
    /// Each state is written to the animator integer with the same value, except that STATE_SKILL
    /// may write 7 when is_helligion is set.
    /// </summary>
    private const int STATE_IDLE = 0;
    private const int STATE_WALK = 1;
    private const int STATE_HURT = 2;
    private const int STATE_STUN = 3;
    private const int STATE_DIE = 4;
    private const int STATE_ATTACK = 5;
    private const int STATE_SKILL = 6;
    private const int STATE_SKILL_1 = 7;

    public bool isBoss;

    /// <summary>
    /// Start sets this to _health_start, and it can drop below zero on the killing hit.
    /// </summary>
    [SerializeField]
    private float _health;
    public float _health_start = 100f;

    /// <summary>
    /// Minimum seconds between attacks. Timer grows each frame and is zeroed when an attack starts.
    /// </summary>
    public float timeBetweenAttacks = 0.5f;
    public bool is_down_character = true;
    /// <summary>
    /// When is_down_character is set, a single hit larger than this knocks the enemy down. With 10,
    /// a hit of 15 does and a hit of 10 does not.
    /// </summary>
    public int health_down = 10;


    /// <summary>
    /// Within this distance the enemy chases its target. Beyond it, the enemy walks to a random
    /// wander point.
    /// </summary>
    public float RangeFollow = 20f;
    /// <summary>
    /// With "Player", Utils.NearestPlayer picks the target. Any other tag goes through
    /// Utils.NearestEnemy.
    /// </summary>
    public string targetTagType = "Player";
    private Transform player;
    public string name_character;
    private string sprite_character;
    private Animator animator;
    private NavMeshAgent agent;
    private float _distance;
    private float timer;
    private float timer_walk;
    
    /// <summary>
    /// The agent's speed from Start. Slowing divides it by 6, and the dash moves at three times
    /// this value.
    /// </summary>
    private float speed;
    private bool playerInRange;
    private bool isHurt;

    /// <summary>
    /// FixedUpdate copies these from the playing animation, unlike the one-shot request flags
    /// below.
    /// </summary>
    private bool _is_stun = false, _is_down = false, _is_skill = false, _is_walk = false, _is_still = false;

    /// <summary>
    /// Starts at 0, which is STATE_IDLE, so a first idle request writes nothing.
    /// </summary>
    private int _currentAnimationState;
    //DeBuff
    public GameObject _confuse_GO;
    public GameObject stun_GO, slow_GO, fire_GO;
    /// <summary>
    /// Handlers raise is_stun, is_down and is_skill as requests, and Update clears each one after
    /// passing it to changeState. The agent only receives destinations while is_follow is set.
    /// </summary>
    private bool is_confuse, is_stun, is_slow, is_fire, is_down, is_skill, is_follow = false;
    private bool is_dead = false;
    private bool state_angry;
    public bool is_run_away_character;
    private bool is_left;
    /// <summary>
    /// While this is set, FollowPlayer steers to awayPosition instead of the target until it is
    /// within stoppingDistance plus 1 of that point.
    /// </summary>
    private bool is_run_away;
    private Vector3 awayPosition;
    public GameObject skill_stomping;
    public GameObject point_health;
    Rigidbody rig;
    //Health
    Enemyhealth enemyhealth;
    Vector3 randomPosition;
    bool is_move;
    Vector3 startPos;
    SpriteRenderer sprite_player;
    public int exp;
    public bool is_skill_lava;
    public bool is_helligion;
    //Attack
    bool isAttack;

    /// <summary>
    /// Boss leash: beyond 50 units from startPos, isFarAway is set and the boss walks home. It is
    /// cleared only once the boss is back within 30.
    /// </summary>
    float distanceStartPos;
    bool isFarAway;
    HandleArchievement m_handle;
    public GameObject itemBoss;
    public GameObject objDrop;
    public int[] id;
    /// <summary>
    /// Target positions sampled half a second apart for SwordFall's aimed strike.
    /// </summary>
    Vector3 position_1, position_2, skill_position;
    public GameObject lava_skill;
    bool is_skill_1;

    //effect
    public GameObject[] blood_GO, slash_GO;
    //questid
    public int questid;

    /// <summary>
    /// SelectTarget runs first; if nothing carries the tag, player stays null and Update destroys
    /// the parent. The mood toggle starts after 8 s and repeats every 4 s, and wander points start
    /// at once and repeat every 7 s. Skill requests start after 10 s and repeat every 4 s, or after
    /// 5 s every 7 s with is_helligion.
    /// </summary>
    private void Start()
    {
        if(StaticClass.dlc)
        {
            questid = 0;
        }
        SelectTarget();
        enemyhealth = gameObject.transform.GetChild(0).gameObject.GetComponent<Enemyhealth>();
        sprite_player = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        rig = GetComponent<Rigidbody>();
        startPos = transform.position;
        agent = GetComponent<NavMeshAgent>();
        // Flip mirrors the x scale to handle facing, so the agent must not rotate the body, which
        // has a fixed 35 degree x tilt.
        agent.updateRotation = false;
        speed = agent.speed;
        is_follow = true;
        _health = _health_start;
        transform.rotation = Quaternion.Euler(35, 0, 0);
        InvokeRepeating("ChangeStateEnemy", 8, 4);
        InvokeRepeating("RandomPosition", 0, 7);
        if(!is_helligion)
        {
            InvokeRepeating("LavaSkill", 10, 4);
        }
        else
        {
            InvokeRepeating("LavaSkill", 5, 7);
        }
       
    }
    void OnTriggerEnter(Collider other)
    {
        // An object with any of these three tags sets isAttack when it enters and turns the enemy
        // toward it. Leaving clears isAttack.
        if (other.CompareTag("Player") || other.CompareTag("友军") || other.CompareTag("BuildingSystem"))
        {

            isAttack = true;
            Flip(other.transform.position);
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player") || other.CompareTag("友军") || other.CompareTag("BuildingSystem"))
        {

            isAttack = false;
        }
    }
    private void Update()
    {
        if (isBoss)
        {
            // Only bosses measure this, so isFarAway stays false for other enemies.
            distanceStartPos = Vector3.Distance(transform.position, startPos);
            if (distanceStartPos > 50 && !isFarAway)
            {
                isFarAway = true;
            }
        }

        if (!is_dead)
        {
            if (!_is_stun)
            {
                if (player)
                {
                    timer += Time.deltaTime;

                    _distance = Vector3.Distance(transform.position, player.position);

                    // Destroy takes effect after the current frame, so the rest of Update still
                    // runs and the repeating calls are cancelled here.
                    if (_distance > 100)
                    {
                        Destroy(transform.parent.gameObject);
                        CancelInvoke("RandomPosition");
                        CancelInvoke("ChangeStateEnemy");
                        CancelInvoke("LavaSkill");

                    }
                    if(!isFarAway)
                    {
                        // MoveSpeed runs before the chase, so an angry enemy 4 to 10 units away
                        // also moves its transform toward the target on top of the agent.
                        MoveSpeed(_distance);
                        if (_distance <= RangeFollow)
                        {
                            FollowPlayer(player.position);
                        }
                        else if (_distance > 100)
                        {
                            Destroy(transform.parent.gameObject);
                        }
                        else
                        {
                            FollowTarget(randomPosition);
                        }

                        // With stoppingDistance 2 and timeBetweenAttacks 0.5, attacks happen
                        // within 2.7 units at most every 0.5 s. Clearing state_angry and is_move
                        // ends the dash and lets the next dash fire its move trigger.
                        if (_distance <= agent.stoppingDistance + 0.7f && timer >= timeBetweenAttacks)
                        {
                            Enemy_Attack();
                            state_angry = false;
                            is_move = false;
                            timer = 0f;
                        }
                    }
                    else
                    {
                        if(distanceStartPos > 30)
                        {
                            FollowTarget(startPos);
                            //Regeneration when coming back
                            if (_health < _health_start)
                            {
                                // Regains 0.2 per frame, not scaled by time, so about 12 per
                                // second at 60 frames per second.
                                _health += 0.2f;
                                enemyhealth.HealthEnemyUpdate(_health / _health_start);
                            }
                        }
                        else
                        {
                            
                            isFarAway = false;
                        }
                        
                    }
                    
                    // Pending requests are applied in this order each frame, so a skill request
                    // can replace a hurt state set just above.
                    if (isHurt)
                    {
                        changeState(STATE_HURT);
                        isHurt = false;
                    }
                    if (is_skill)
                    {
                        // The request is consumed even when the target is outside the 4 to 25 unit
                        // band, so it is dropped rather than kept.
                        if (_distance < 25f && _distance > 4f)
                        {
                            changeState(STATE_SKILL);
                        }

                        is_skill = false;
                    }
                    // is_skill_1 is only cleared when is_skill_lava is also set.
                    if (is_skill_1 && is_skill_lava)
                    {
                        if (_distance < 25f && _distance > 4f)
                        {
                            changeState(STATE_SKILL_1);
                        }

                        is_skill_1 = false;
                    }
                }
                else
                {
                    // Without a target, the enemy removes its parent whether or not is_helligion
                    // is set.
                    if (!is_helligion)
                    {
                        Destroy(transform.parent.gameObject);
                    }
                    else
                    {
                        Destroy(transform.parent.gameObject);
                    }
                }


            }
            // These checks sit outside the stun check, so new stun and knock-down requests reach
            // the animator while a stun animation plays.
            if (is_stun)
            {
                changeState(STATE_STUN);
                is_stun = false;
            }
            if (is_down)
            {
                changeState(STATE_DOWN);
                is_down = false;
            }

        }
    }
    private void FixedUpdate()
    {
        // Only layer 0 is read. _is_down and _is_skill block the dash, and _is_stun pauses chasing
        // and attacks in Update. _is_walk or _is_still lets LavaSkill raise the second skill.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("down") || animator.GetCurrentAnimatorStateInfo(0).IsName("up"))
        {
            _is_down = true;

        }
        else
        {
            _is_down = false;
        }
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("skill") || animator.GetCurrentAnimatorStateInfo(0).IsName("skill_1"))
        {
            _is_skill = true;

        }
        else
        {
            _is_skill = false;
        }
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("stun"))
        {
            _is_stun = true;

        }
        else
        {
            _is_stun = false;

        }
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("walk"))
        {
            _is_walk = true;

        }
        else
        {
            _is_walk = false;
        }

        if (animator.GetCurrentAnimatorStateInfo(0).IsName("still"))
        {
            _is_still = true;

        }
        else
        {
            _is_still = false;
        }

    }

    private void changeState(int state)
    {
        // A repeated request writes nothing, because the animator integer already holds that
        // value.
        if (_currentAnimationState == state)
        {
            return;
        }
        switch (state)
        {
            case STATE_WALK:
                animator.SetInteger("state", 1);
                break;
            case STATE_IDLE:
                animator.SetInteger("state", 0);
                break;
            case STATE_STUN:
                animator.SetInteger("state", 3);
                break;
            case STATE_ATTACK:
                animator.SetInteger("state", 5);
                break;
            case STATE_SKILL:
                
                if(!is_helligion)
                {
                    animator.SetInteger("state", 6);
                }
                else
                {
                    // Random.Range with ints excludes the upper bound, so this is an even choice
                    // between 6 and 7. _currentAnimationState records STATE_SKILL either way.
                    if(Random.Range(0,2) == 1)
                    {
                        animator.SetInteger("state", 6);
                    }
                    else
                    {
                        animator.SetInteger("state", 7);
                    }
                }
                break;
            case STATE_SKILL_1:

                if (!is_helligion)
                {
                    animator.SetInteger("state", 7);
                }
                else
                {
                    animator.SetInteger("state", 7);
                    
                }
                break;
            case STATE_DIE:
                animator.SetInteger("state", 4);
                break;
            case STATE_HURT:
                animator.SetInteger("state", 2);
                break;
            case STATE_DOWN:
                animator.SetInteger("state", -1);
                break;


        }
        _currentAnimationState = state;
    }

    void Flip(Vector3 player)
    {
        // Mirroring x at scale 1.2 faces the target. is_left records that the target is on the
        // left, and RunAway uses it.
        if (transform.position.x > player.x)
        {
            is_left = true;
            transform.localScale = new Vector3(-1.2f, 1.2f, 1.2f);
        }
        else
        {
            is_left = false;
            transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }

    }
    void FollowPlayer(Vector3 player)
    {

        if (is_follow)
        {
            if (agent.isActiveAndEnabled)
            {
                // While fleeing, the destination is awayPosition, but the enemy still faces the
                // target.
                if (!is_run_away)
                {
                    agent.SetDestination(player);
                }
                else
                {
                    agent.SetDestination(awayPosition);
                    float dis = Vector3.Distance(transform.position, awayPosition);
                    if (dis < agent.stoppingDistance + 1)
                    {
                        is_run_away = false;
                    }
                }

                Flip(player);
            }

        }
        // Walk or idle follows the target distance even when the agent is off.
        if (_distance > agent.stoppingDistance)
        {
            changeState(STATE_WALK);
        }
        else
        {
            changeState(STATE_IDLE);
        }

    }
    void FollowTarget(Vector3 target)
    {

        if (is_follow)
        {
            if (agent.isActiveAndEnabled)
            {
                agent.SetDestination(target);

            }
        }
        // Unlike FollowPlayer, facing and the walk or idle choice here follow this point whether
        // or not the agent is active.
        Flip(target);
        float dis = Vector3.Distance(transform.position, target);

        if (dis > agent.stoppingDistance)
        {
            changeState(STATE_WALK);
        }
        else
        {
            changeState(STATE_IDLE);
        }
    }
    void RandomPosition()
    {
        // A point within 7 units on x and 5 units on z of where the enemy stands, at ground
        // height.
        randomPosition = new Vector3((transform.position.x + Random.Range(-7f, 7f)), 0, (transform.position.z + Random.Range(-5f, 5f)));
    }
    void ChangeStateEnemy()
    {
        if (Random.Range(0, 2) == 1)
        {
            state_angry = true;


        }
        else
        {
            state_angry = false;
        }
    }
    void MoveSpeed(float distance)
    {
        // Example: with an agent speed of 3.5, the dash covers 10.5 units per second, moving the
        // transform directly rather than through the agent. The move trigger fires once per dash
        // until an attack clears is_move.
        if (state_angry && !_is_down && !_is_skill && distance > 4f && distance < 10 && !is_slow)
        {


            if (!is_move)
            {
                animator.SetTrigger("move");
                is_move = true;
            }
            gameObject.transform.position = Vector3.MoveTowards(transform.position, player.position, speed * 3 * Time.deltaTime);
        }
    }
    void Enemy_Attack()
    {
        timer = 0f;
        // Only this name gets an even choice between attack and skill.
        if (name_character == "mynaxtor")
        {
            if (Random.Range(0, 2) == 1)
            {
                changeState(STATE_ATTACK);
            }
            else
            {
                changeState(STATE_SKILL);
            }
        }
        else
        {
            changeState(STATE_ATTACK);
        }

    }
    void Enemy_Dead()
    {
        if (isBoss)
        {
            // SpawnBossRonin reads this static flag when a player enters its trigger.
            SpawnBossRonin.isBossDie = true;
        }
        // The three second delay leaves time for the death state before the parent is removed.
        Destroy(transform.parent.gameObject, 3f);
        Utils.UnlockStory(4);

        if (questid != 0)
        {
            DataQuestConver.instance.ProcessQuest(questid, 1);
        }
        // TakeDamage and Pet check this flag so death runs only once, and Update stops steering.
        is_dead = true;
        changeState(STATE_DIE);
        // Experience goes to LevelCharacter.instance, not to LevelCharacterP2.
        LevelCharacter.instance.AddExp(exp);

        DropItem();
        if (itemBoss)
        {
            Instantiate(itemBoss, transform.position, Quaternion.identity);
        }
        CancelInvoke("RandomPosition");
        CancelInvoke("ChangeStateEnemy");
        CancelInvoke("LavaSkill");

        m_handle = FindObjectOfType<HandleArchievement>();
        if (m_handle)
        {
            m_handle.OnGameStateChange(EClientGameState.NEW_ACHIEVEMENT_1_2);
        }
    }
    public void Hurt(float[] time_damage)
    {
        // Integer Random.Range(0, 3) yields 0, 1 or 2, so a hit plays the hurt state one time in
        // three.
        if (Random.Range(0, 3) == 1)
        {
            isHurt = true;
        }

        if (is_run_away_character)
        {
            // On each hit, enemies that run away step two units away from the side they last
            // faced.
            RunAway(is_left);
        }
        TakeDamage(time_damage[1]);
    }
    public void Stun(float[] time_damage)
    {

        OnStun();
        // Cancelling first restarts the timer: a 2 s stun at t=0 followed by another 2 s stun at
        // t=1 ends at t=3.
        CancelInvoke("OffStun");
        Invoke("OffStun", time_damage[0]);


    }
    void OnStun()
    {
        stun_GO.SetActive(true);
        is_stun = true;
        animator.SetBool("is_stun", true);
    }

    /// <summary>
    /// Only the effect and the animator bool are reset here; Update already consumed the is_stun
    /// request.
    /// </summary>
    void OffStun()
    {
        stun_GO.SetActive(false);
        animator.SetBool("is_stun", false);
    }
    public void Slow(float[] time_damage)
    {

        OnSlow();
        CancelInvoke("OffSlow");
        Invoke("OffSlow", time_damage[0]);


    }
    void OnSlow()
    {
        is_slow = true;
        slow_GO.SetActive(true);
        animator.speed = 0.5f;
        // Example: a base speed of 6 becomes 1 while slowed, and is_slow also blocks the dash.
        agent.speed = speed / 6;


    }
    void OffSlow()
    {

        slow_GO.SetActive(false);
        animator.speed = 1f;
        agent.speed = speed;
        is_slow = false;
    }
    public void Confuse(float[] time_damage)
    {
        Stun(time_damage);
    }
    /// <summary>
    /// Damage here skips the hurt chance, the blood and slash effects and knock-down. Zero or
    /// negative damage does nothing.
    /// </summary>
    public void Pet(float[] time_damage)
    {
        if (time_damage[1] > 0)
        {
            _health -= time_damage[1];
            ShowPointHealth(time_damage[1]);
            enemyhealth.HealthEnemyUpdate(_health / _health_start);
            animator.SetTrigger("damage");
            if (_health <= 0f && !is_dead)
            {
                Enemy_Dead();
            }
        }
    }
    void TakeDamage(float damage)
    {
        if (damage > 0)
        {
            _health -= damage;
            ShowPointHealth(damage);
            //blood
            BloodHurt();
            enemyhealth.HealthEnemyUpdate(_health / _health_start);
            if (_health > 0f)
            {
                if (damage > health_down && is_down_character)
                {
                    is_down = true;
                }
                animator.SetTrigger("damage");
            }
            else if (!is_dead)
            {
                Enemy_Dead();
            }
        }
    }
    void DropItem()
    {
        GameObject newObj;
        // The drop is placed at ground height under the enemy, holding 3 of a random id, so id
        // must not be empty.
        newObj = Instantiate(objDrop, new Vector3(transform.position.x, 0, transform.position.z),Quaternion.identity) as GameObject;
        CreateItem createItem = newObj.GetComponent<CreateItem>();
        createItem.id = id[Random.Range(0, id.Length)];
        createItem.amount = 3;
        newObj.SetActive(true);
    }
    public void NavStop()
    {
        // Disabling the agent and clearing is_follow together stop both chase methods from setting
        // destinations.
        agent.enabled = false;
        is_follow = false;
    }
    public void NavResume()
    {
        agent.enabled = true;
        is_follow = true;
    }
    public void DestroyDead()
    {
        Destroy(transform.parent.gameObject);
    }
    public void Stomping()
    {
        Instantiate(skill_stomping, transform.position, Quaternion.FromToRotation(Vector3.up, Vector3.zero));
    }
    public void SwordFall()
    {
        if(!is_helligion)
        {
            position_1 = new Vector3(player.position.x, 0, player.position.z);
            StartCoroutine(Instantiate_Skill());
        }
        else
        {
            GameObject obj;
            // The is_helligion variant spawns the effect 2.1 units up and parents it to the enemy,
            // so the effect moves with it.
            obj = Instantiate(skill_stomping, gameObject.transform.position + new Vector3(0,2.1f,0), Quaternion.Euler(90,90,0)) as GameObject;
            obj.transform.parent = gameObject.transform;
        }
        
    }
    IEnumerator Instantiate_Skill()
    {
        yield return new WaitForSeconds(0.5f);
        position_2 = new Vector3(player.position.x, 0, player.position.z);
        Vector3 temp = new Vector3();
        // The strike continues the target's motion one more step: samples at x 0 and then x 3 put
        // it at x 6.
        temp.x = 2 * position_2.x - position_1.x;
        temp.z = 2 * position_2.z - position_1.z;
        skill_position.x = temp.x;
        skill_position.y = 0;
        skill_position.z = temp.z;
        Instantiate(skill_stomping, skill_position, Quaternion.FromToRotation(Vector3.up, Vector3.zero));
    }
    void RunAway(bool direction_left)
    {
        // When is_left is false the target is to the right, so the enemy moves 2 units left, with
        // up to 2 units of random z.
        if (!direction_left)
        {
            awayPosition = new Vector3((transform.position.x - 2), 0, (transform.position.z + Random.Range(-2f, 2f)));
        }
        else
        {
            awayPosition = new Vector3((transform.position.x + 2), 0, (transform.position.z + Random.Range(-2f, 2f)));
        }
        is_run_away = true;
    }
    void SelectTarget()
    {
        GameObject[] gameObjects;
        gameObjects = GameObject.FindGameObjectsWithTag(targetTagType);
        if (gameObjects.Length > 0)
        {
            if (targetTagType == "Player")
            {
                player = Utils.NearestPlayer(transform, gameObjects).transform;
            }
            else
            {
                player = Utils.NearestEnemy(transform, gameObjects).transform;
            }
        }
    }
    void LavaSkill()
    {
        // Half the time this requests the second skill, but only while walking or standing still,
        // and otherwise it raises nothing. The other half requests the first skill.
        if(Random.Range(0,2) == 1)
        {
            if(_is_walk || _is_still)
            {
                is_skill_1 = true;
            }
           
        }
        else
        {
            is_skill = true;
        }
    }
    void InsSkillLava()
    {
        if (lava_skill)
        {
            GameObject UI_Prefab;
            UI_Prefab = Instantiate(lava_skill, player.transform.position, Quaternion.Euler(0, 45, 0)) as GameObject;

        }
        // After placing lava at the target, the enemy flees.
        RunAway(is_left);
    }
    void ShowPointHealth(float health)
    {
        GameObject UI_Prefab;
        UI_Prefab = Instantiate(point_health, gameObject.transform.GetChild(2).gameObject.transform.position, Quaternion.Euler(0, 0, 0)) as GameObject;
        // The spawned marker's z scale carries the damage amount. The marker appears at the third
        // child's position.
        UI_Prefab.transform.localScale = new Vector3(1, 1, health);

    }
    void BloodHurt()
    {
        // Each hit turns on the first inactive object of four, after the slash does the same. Once
        // all four are active, nothing more is shown, and both arrays need at least four entries.
        SlashHurt();
        if (!blood_GO[0].activeSelf)
        {
            blood_GO[0].SetActive(true);
        }
        else
        {
            if (!blood_GO[1].activeSelf)
            {
                blood_GO[1].SetActive(true);
            }
            else
            {
                if(!blood_GO[2].activeSelf)
                {
                    blood_GO[2].SetActive(true);
                }
                else
                {
                    if(!blood_GO[3].activeSelf)
                    {
                        blood_GO[3].SetActive(true);
                    }
                }    
            }
        }
    }

    void SlashHurt()
    {
        if (!slash_GO[0].activeSelf)
        {
            slash_GO[0].SetActive(true);
        }
        else
        {
            if (!slash_GO[1].activeSelf)
            {
                slash_GO[1].SetActive(true);
            }
            else
            {
                if (!slash_GO[2].activeSelf)
                {
                    slash_GO[2].SetActive(true);
                }
                else
                {
                    if (!slash_GO[3].activeSelf)
                    {
                        slash_GO[3].SetActive(true);
                    }
                }
            }
        }
    }
    
}

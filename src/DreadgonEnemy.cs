/*
 * Drives a larger melee enemy with the same chase, wander and attack loop, plus stun, knock-down
 * and a one-time heal. Update measures the distance to the player, steers the NavMeshAgent through
 * FollowPlayer or FollowTarget, attacks when close, and turns pending flags into animator states.
 * FixedUpdate samples the animation that is playing, so a running "stun" state pauses the chase.
 * Stun and Slow read element 0 of their array as a duration, and Hurt and Pet read element 1 as
 * damage. TakeDamage may knock the enemy down or restore it to half health once, and Enemy_Dead
 * awards exp, advances a quest and drops a regular or an equipment item.
 */
using UnityEngine;

public class DreadgonEnemy : MonoBehaviour {

    private float _health = 100;
    public float _health_start = 100;
    public float timeBetweenAttacks = 0.5f;
    /// <summary>
    /// Together with health_down, decides whether a hit larger than health_down knocks the enemy
    /// down.
    /// </summary>
    public bool is_down_character = true;
    public int health_down = 10;
    public float RangeFollow = 20f;
    /// <summary>
    /// When true, every Hurt call starts a retreat.
    /// </summary>
    public bool is_run_away_character = false;

    public int exp = 10;

    private Transform player;

    // References.
    public string name_character = "";
    string sprite_character = "";
    Animator animator;
    private NavMeshAgent agent;
    private float _distance = 0;
    private float timer = 0;
    private float timer_walk = 0;
    private float speed = 0;

    private const int STATE_DOWN = -1;
    private const int STATE_IDLE = 0;
    private const int STATE_WALK = 1;
    private const int STATE_HURT = 2;
    private const int STATE_STUN = 3;
    private const int STATE_DIE = 4;
    private const int STATE_ATTACK = 5;
    private const int STATE_SKILL = 6;

    private bool isHurt = false;
    private bool _is_stun_anim = false;
    private bool _is_down = false;
    private bool _is_skill = false;
    private int _currentAnimationState = 0;


    /*effect enemy*/
    public GameObject stun_GO;
    public GameObject slow_GO;
    public GameObject fire_GO;
    public GameObject skill_stomping;

    /*state enemy*/
    bool is_ice;
    bool is_stun;
    bool is_slow;
    bool is_fire;
    bool is_down;
    bool is_skill;
    bool is_follow = false;
    bool is_dead = false;
    bool state_angry = false;
    bool is_left = false;
    bool is_run_away;
    Vector3 awayPosition;

    public GameObject point_health;
    Rigidbody rig;
    Enemyhealth enemyhealth;
    Vector3 randomPosition;
    /// <summary>
    /// Flip rotates fire_emit, stun_particle and slow_particle to match facing; slow_particle may
    /// be left unassigned.
    /// </summary>
    public ParticleEmitter fire_emit;
    public GameObject stun_particle;
    /// <summary>
    /// Shown when the one-time heal in TakeDamage fires.
    /// </summary>
    public GameObject buff_health;
    public GameObject slow_particle;
    /// <summary>
    /// Keeps the heal in TakeDamage to a single use.
    /// </summary>
    bool is_buff_health;
   
    public GameObject objDrop;
    public int[] id;
    /// <summary>
    /// Optional extra object spawned on death when assigned.
    /// </summary>
    public GameObject itemBoss;
    /// <summary>
    /// Set to zero in Start when StaticClass.dlc is true.
    /// </summary>
    public int questid;
    private bool isAttack;
    void Start() {
        if (StaticClass.dlc) {
            questid = 0 ;
        }
        is_follow = true;
        _health = _health_start;
        player = GameObject.FindGameObjectWithTag("Player").transform;
        enemyhealth = gameObject.transform.GetChild(0).gameObject.GetComponent<Enemyhealth>();
        animator = GetComponent<Animator>();
        rig = GetComponent<Rigidbody>();
        agent = GetComponent<NavMeshAgent>();
        transform.rotation = Quaternion.Euler(35f, 0, 0);
        agent.updateRotation = false;
        speed = agent.speed;
        InvokeRepeating("RandomPosition", 0, 7);

    }
    /// <summary>
    /// Contact with the player, the second listed tag or a building turns the enemy toward it and
    /// sets isAttack until the matching OnTriggerExit.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player") || other.CompareTag("友军") || other.CompareTag("BuildingSystem"))
        {
            isAttack = true;
           Flip(other.transform.position);
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player") || other.CompareTag("友军") || other.CompareTag("BuildingSystem"))
        {
            isAttack = false;

        }
    }


    // Update is called once per frame
    void Update() {
        // Death stops everything. The stun animation only pauses chasing, attacking, hurt and
        // skill; construction attack, stun and down requests below are still handled.
        if (!is_dead) {
            if (!_is_stun_anim) {
                if (player) {
                    timer += Time.deltaTime;
                    _distance = Vector3.Distance(transform.position, player.position);
                    if (_distance <= RangeFollow) {
                        FollowPlayer(player.position);
                    } else if (_distance > 100) {
                        Destroy(gameObject);
                    } else {
                        FollowTarget(randomPosition);
                    }


                    // Attacks once within stoppingDistance + 0.5 and timeBetweenAttacks seconds
                    // after the last attack; Enemy_Attack resets the timer.
                    if (_distance <= agent.stoppingDistance + 0.5f && timer >= timeBetweenAttacks) {
                        Enemy_Attack();
                        state_angry = false;

                    }

                    // Flags are cleared once used. Each changeState call overwrites the animator
                    // parameter, so later checks in this method win within a frame, and a down
                    // request has the last word.
                    if (isHurt) {
                        Enemy_Hurt();
                        isHurt = false;
                    }


                    if (is_skill) {
                        changeState(STATE_SKILL);
                        is_skill = false;
                    }


                } else {
                    Destroy(gameObject);

                }


           
            }
            if (is_attack_construction)
            {
                changeState(STATE_ATTACK);
                is_attack_construction = false;
            }
            // OnStun sets is_stun. Clearing it here leaves the animator's is_stun bool to hold the
            // stun until OffStun.
            if (is_stun) {
                changeState(STATE_STUN);
                is_stun = false;
            }
            if (is_down) {
                changeState(STATE_DOWN);
                is_down = false;
            }
        }

    }
    void FixedUpdate() {

        if (animator.GetCurrentAnimatorStateInfo(0).IsName("down") || animator.GetCurrentAnimatorStateInfo(0).IsName("up")) {
            _is_down = true;
        } else {
            _is_down = false;
        }

        if (animator.GetCurrentAnimatorStateInfo(0).IsName("skill")) {
            _is_skill = true;
        } else {
            _is_skill = false;
        }

        // A playing "stun" state sets _is_stun_anim. Update uses it to skip chasing, and
        // FollowPlayer and FollowTarget use it to skip turning.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("stun")) {
            _is_stun_anim = true;
        } else {
            _is_stun_anim = false;
        }

    }

    void changeState(int state) {
        if (_currentAnimationState == state) {
            return;
        }
        switch (state) {
            case STATE_WALK:
                animator.SetInteger("state", STATE_WALK);
                break;
            case STATE_IDLE:
                animator.SetInteger("state", STATE_IDLE);
                break;
            case STATE_STUN:
                animator.SetInteger("state", STATE_STUN);
                break;
            case STATE_ATTACK:
                animator.SetInteger("state", STATE_ATTACK);
                break;
            case STATE_SKILL:
                // Random.Range(0, 2) yields 0 or 1, so the animator gets 6 or 7 with equal odds,
                // while _currentAnimationState still records STATE_SKILL.
                if (Random.Range(0,2) == 1) {
                    animator.SetInteger("state", 6);
                } else {
                    animator.SetInteger("state", 7);
                }
                break;
            case STATE_DIE:
                animator.SetInteger("state", STATE_DIE);
                break;
            case STATE_HURT:
                animator.SetInteger("state", STATE_HURT);
                break;
            case STATE_DOWN:
                animator.SetInteger("state", STATE_DOWN);
                break;

        }
        _currentAnimationState = state;
    }



    /// <summary>
    /// Mirrors the sprite and rotates the fire, stun and optional slow effects to match the side
    /// the point is on; is_left feeds RunAway.
    /// </summary>
    void Flip(Vector3 player) {
        if (transform.position.x > player.x) {
            is_left = true;
            transform.localScale = new Vector3(-1.2f, 1.2f, 1.2f);
            fire_emit.transform.localRotation = Quaternion.Euler(0, 180, 0);
            stun_particle.transform.localRotation = Quaternion.Euler(0, 270, 0);
            if (slow_particle) {
                slow_particle.transform.localRotation = Quaternion.Euler(0, 180, 0);
            }
        } else {
            is_left = false;
            transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            fire_emit.transform.localRotation = Quaternion.Euler(0, 0, 0);
            stun_particle.transform.localRotation = Quaternion.Euler(0, 105, 0);
            if (slow_particle) {
                slow_particle.transform.localRotation = Quaternion.Euler(0, 0, 0);
            }
        }

    }

    /// <summary>
    /// Same facing logic as Flip, aimed at the current player.
    /// </summary>
    public void FlipPlayer()
    {
        if (transform.position.x > player.transform.position.x)
        {
            is_left = true;
            transform.localScale = new Vector3(-1.2f, 1.2f, 1.2f);
            fire_emit.transform.localRotation = Quaternion.Euler(0, 180, 0);
            stun_particle.transform.localRotation = Quaternion.Euler(0, 270, 0);
            if (slow_particle)
            {
                slow_particle.transform.localRotation = Quaternion.Euler(0, 180, 0);
            }
        }
        else {
            is_left = false;
            transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            fire_emit.transform.localRotation = Quaternion.Euler(0, 0, 0);
            stun_particle.transform.localRotation = Quaternion.Euler(0, 105, 0);
            if (slow_particle)
            {
                slow_particle.transform.localRotation = Quaternion.Euler(0, 0, 0);
            }
        }
    }
    void FollowPlayer(Vector3 player) {
        if (is_follow && agent.isActiveAndEnabled) {
            if (!is_run_away) {
                agent.SetDestination(player);
            } else {

                agent.SetDestination(awayPosition);
                float distance = Vector3.Distance(transform.position, awayPosition);
                // Reaching the retreat point within stoppingDistance ends the retreat.
                // Random.Range(0, 3) != 1 queues a skill two times in three.
                if (distance < agent.stoppingDistance) {
                    if (Random.Range(0, 3) != 1) {
                        is_skill = true;
                    }
                    is_run_away = false;
                }
            }

            if (!is_dead && !_is_stun_anim) {
                Flip(player);
            }
        }

        // Walk or idle is chosen from the distance to the player, even during a retreat.
        if (_distance > agent.stoppingDistance) {
            changeState(STATE_WALK);
        } else {
            changeState(STATE_IDLE);
        }

    }

    /// <summary>
    /// Wander movement toward the given point; walk or idle is judged by the distance to it.
    /// </summary>
    void FollowTarget(Vector3 target) {
        if (is_follow && agent.isActiveAndEnabled) {
            agent.SetDestination(target);
        }

        if (!is_dead && !_is_stun_anim) {
            Flip(target);
        }
        float distance = Vector3.Distance(transform.position, target);
        if (distance > agent.stoppingDistance) {
            changeState(STATE_WALK);
        } else {
            changeState(STATE_IDLE);
        }


    }
    void RandomPosition() {
        // Point within 7 units on x and 5 on z, with y set to 0. Start refreshes it every 7
        // seconds.
        randomPosition = new Vector3(transform.position.x + Random.Range(-7f, 7f), 0, transform.position.z + Random.Range(-5f, 5f));
    }
    void Enemy_Attack() {
        timer = 0;
        changeState(STATE_ATTACK);

    }
    void Enemy_Hurt() {
        changeState(STATE_HURT);
        NavStop();
    }

    void Enemy_Dead() {
        Destroy(gameObject, 3);
        // Unlocks story entry 9 and advances quest 19 by one.
        Utils.UnlockStory(9);
        DataQuestConver.instance.ProcessQuest(19, 1);
        is_dead = true;
        changeState(STATE_DIE);
        NavStop();
        LevelCharacter.instance.AddExp(exp);
        m_handle = FindObjectOfType<HandleArchievement>();
        if (m_handle)
        {
            m_handle.OnGameStateChange(EClientGameState.NEW_ACHIEVEMENT_1_8);
        }
        // The equipment drop needs Utils.RandomPercent(7) to return true and a current level from
        // 11 to 30. Otherwise the regular drop of 5 is used.
        if (Utils.RandomPercent(7) && StaticClass.currentLevel > 10 && StaticClass.currentLevel <= 30) {
            DropItemEquip(1);
        } else {
            DropItem();
        }
        if (itemBoss)
        {
            Instantiate(itemBoss, transform.position, Quaternion.identity);
        }
    }
    private HandleArchievement m_handle;
    public void Hurt(float[] time_damage) {
        // Random.Range(0, 2) == 1 plays the hurt animation half the time. Element 1 is the damage,
        // always passed with knock-down allowed.
        if (Random.Range(0, 2) == 1) {
            isHurt = true;
        }
        if (is_run_away_character) {
            RunAway(is_left);
        }
        TakeDamage(time_damage[1], true);
    }

    /// <summary>
    /// Element 0 is the stun length in seconds. Cancelling a pending OffStun first makes a new stun
    /// restart the timer.
    /// </summary>
    public void Stun(float[] time_damage) {
        OnStun();
        CancelInvoke("OffStun");
        Invoke("OffStun", time_damage[0]);
    }

    void OnStun() {
        stun_GO.SetActive(true);
        is_stun = true;
        animator.SetBool("is_stun", true);
    }

    /// <summary>
    /// Clears only the effect and the animator bool; Update clears is_stun itself.
    /// </summary>
    void OffStun() {
        stun_GO.SetActive(false);
        animator.SetBool("is_stun", false);
    }

    /// <summary>
    /// Element 0 is the slow length, and a repeated slow restarts the timer.
    /// </summary>
    public void Slow(float[] time_damage) {
        OnSlow();
        CancelInvoke("OffSlow");
        Invoke("OffSlow", time_damage[0]);
    }

    void OnSlow() {
        is_slow = true;
        slow_GO.SetActive(true);
        animator.speed = 0.5f;
        // Agent speed falls to a sixth of its base (3 becomes 0.5) and the animation to half speed
        // until OffSlow.
        agent.speed = speed / 6;
    }

    void OffSlow() {
        slow_GO.SetActive(false);
        animator.speed = 1;
        agent.speed = speed;
        is_slow = false;

    }

    public void Confuse(float[] time_damage) {
        Stun(time_damage);

    }
    /// <summary>
    /// Applies element 1 as damage without the heal or knock-down rules of TakeDamage.
    /// </summary>
    public void Pet(float[] time_damage) {
        if (time_damage[1] > 0) {
            _health = _health - time_damage[1];
            ShowPointHealth(time_damage[1]);
            enemyhealth.HealthEnemyUpdate(_health / _health_start);
            animator.SetTrigger("damage");
            if (_health <= 0 && !is_dead) {
                Enemy_Dead();
            }
        }
    }
    private void TakeDamage(float damage, bool is_down_skill) {
        // Zero or negative damage is ignored.
        if (damage > 0) {
            _health = _health - damage;
            ShowPointHealth(damage);
            // If a hit leaves health above zero but under a quarter of the start, health jumps to
            // half once. For example, with a start of 100, 30 health and a hit of 10 leave 20,
            // which becomes 50.
            if (_health > 0 && _health < _health_start / 4 && !is_buff_health) {
                is_buff_health = true;
                _health = _health_start / 2;
                buff_health.SetActive(true);
            }
            enemyhealth.HealthEnemyUpdate(_health / _health_start);
            if (_health > 0) {
                // A surviving hit larger than health_down (default 10) requests the down state
                // when both knock-down flags allow it.
                if (damage > health_down && is_down_character && is_down_skill) {
                    is_down = true;
                }
                animator.SetTrigger("damage");
            } else if (!is_dead) {
                Enemy_Dead();
            }
        }
    }
    void DropItem() {
        // The drop is placed at ground height (y 0) below the enemy, with a random id from id and
        // an amount of 5.
        GameObject item = Instantiate(objDrop, new Vector3(transform.position.x, 0, transform.position.z), Quaternion.identity) as GameObject;
        CreateItem createItem = item.GetComponent<CreateItem>();
        createItem.id = id[Random.Range(0, id.Length)];
        createItem.amount = 5;
        item.SetActive(true);
    }
    /// <summary>
    /// Fixed pool for DropItemEquip, which picks one entry at random.
    /// </summary>
    int[] idItemEquip = new int[] { 3006, 3007 };
    void DropItemEquip(int amount) {
        if (idItemEquip.Length > 0) {
            GameObject item = Instantiate(objDrop, new Vector3(transform.position.x, 0, transform.position.z), Quaternion.identity) as GameObject;
            CreateItem createItem = item.GetComponent<CreateItem>();
            createItem.id = idItemEquip[Random.Range(0, idItemEquip.Length)];
            createItem.amount = amount;
            item.SetActive(true);
        }
    }
    void ShowPointHealth(float health) {
        // The marker spawns at the position of child index 2 and carries the amount in its z
        // scale.
        GameObject point = Instantiate(point_health, gameObject.transform.GetChild(2).gameObject.transform.position, Quaternion.Euler(0, 0, 0)) as GameObject;
        point.transform.localScale = new Vector3(1f, 1f, health);

    }

    /// <summary>
    /// Disables the agent; FollowPlayer and FollowTarget stop steering until NavResume.
    /// </summary>
    public void NavStop() {
        this.agent.enabled = false;
        is_follow = false;
    }
    public void NavResume() {
        this.agent.enabled = true;
        is_follow = true;
    }


    public void DestroyDead() {
        Destroy(gameObject);
    }


    /// <summary>
    /// When set, the next Update switches to the attack state and clears it.
    /// </summary>
    [HideInInspector]
    public bool is_attack_construction;
    /// <summary>
    /// Retreat point 2 units along x away from the side last faced, with up to 2 units of random z.
    /// For example, facing left from x=5 gives x=7.
    /// </summary>
    void RunAway(bool direction_left) {
        if (!direction_left) {
            awayPosition = new Vector3(transform.position.x - 2, 0, transform.position.z + Random.Range(-2f, 2f));            
        } else {
            awayPosition = new Vector3(transform.position.x + 2, 0, transform.position.z + Random.Range(-2f, 2f));
        } 
        is_run_away = true;
    }
}

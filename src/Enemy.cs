/*
 * Steers a sprite enemy with a NavMeshAgent: it chases its target when within RangeFollow, wanders
 * to a random point otherwise, and attacks on a timer. Trigger callbacks and the public Hurt,
 * Stun, Slow, Confuse and Pet methods set flags that Update turns into integer "state" values on
 * the Animator through changeState. Damage lowers _health, and the hit that takes it to zero or
 * below runs Enemy_Dead. Enemy_Dead grants exp, drops an item, knocks the body back and schedules
 * destruction. Timed effects end through Invoke calls to the matching Off method, which undoes
 * what the On method set.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    /// <summary>
    /// When true, Hurt sets the hurt flag only when Random.Range(0, 3) gives 0 or 2, so two hits in
    /// three play the hurt state.
    /// </summary>
    public bool skecton2;

    /// <summary>
    /// When true, Start uses the parent transform as the target and then detaches from it, instead
    /// of searching by tag.
    /// </summary>
    public bool isAttackDefense;

    /// <summary>
    /// Current health: set from _health_start in Start, lowered by TakeDamage and Pet, and it may
    /// go below zero.
    /// </summary>
    private float _health;

    public float _health_start = 100f;

    [Tooltip("Seconds between each attack.")]
    public float timeBetweenAttacks = 0.5f;

    /// <summary>
    /// Update chases the target within this distance. Between it and 100 units the enemy wanders,
    /// and beyond 100 it destroys itself.
    /// </summary>
    public float RangeFollow = 20;

    /// <summary>
    /// Current target. SelectTarget can set it to an "Enemy"-tagged object while confused, and
    /// Start sets it to the former parent when isAttackDefense is true.
    /// </summary>
    private Transform player;

    private string sprite_character;

    private Animator animator;

    private NavMeshAgent agent;

    private float _distance;

    /// <summary>
    /// Seconds since the last attack. It only advances while the enemy is alive, not stunned and
    /// has a target, and it is compared with timeBetweenAttacks.
    /// </summary>
    private float timer;

    private float timer_walk;

    /// <summary>
    /// The agent's base speed, captured in Start so that OffSlow can restore it after OnSlow
    /// divides it by six.
    /// </summary>
    private float speed;

    /// <summary>
    /// OnConfuse switches this to "Enemy" and OffConfuse sets it back to "Player". The trigger
    /// callbacks also accept this tag.
    /// </summary>
    [Tooltip("Name of the target tag.")]
    public string targetTagType = "Player";

    /// <summary>
    /// These values equal the integers that changeState writes to the Animator "state" parameter.
    /// </summary>
    private const int STATE_DOWN = -1;
    private const int STATE_IDLE = 0;
    private const int STATE_WALK = 1;
    private const int STATE_HURT = 2;
    private const int STATE_STUN = 3;
    private const int STATE_DIE = 4;
    private const int STATE_ATTACK = 5;
    private const int STATE_SKILL = 6;

    private bool playerInRange;
    private bool isHurt;
    /// <summary>
    /// FixedUpdate recomputes this each step from whether the base Animator layer is in a state
    /// named "stunned". While it is true, Update skips movement and attacks.
    /// </summary>
    public bool _is_stun;
    /// <summary>
    /// Last state passed to changeState. It starts at 0, which equals STATE_IDLE, so the first idle
    /// request writes nothing.
    /// </summary>
    private int _currentAnimationState;

    public GameObject trigger_damage_confuse;

    public GameObject _confuse_GO;
    public GameObject stun_GO;
    public GameObject slow_GO;
    public GameObject fire_GO;

    private bool is_confuse;
    /// <summary>
    /// One-shot request set by OnStun. Update clears it after switching to STATE_STUN, and it is
    /// separate from _is_stun.
    /// </summary>
    private bool is_stun;
    private bool is_slow;
    private bool is_fire;
    private bool is_down;
    private bool is_skill;

    private bool is_follow;
    private bool is_dead;
    private bool is_left;

    private Vector3 awayPosition;

    public GameObject point_health;

    private Rigidbody rig;

    private Enemyhealth enemyhealth;

    /// <summary>
    /// Wander destination, refreshed by RandomPosition every 7 seconds from Start onward.
    /// </summary>
    private Vector3 randomPosition;

    private bool is_move;

    private SpriteRenderer sprite_player;

    private bool is_run_away;

    public int exp;

    /// <summary>
    /// OnTriggerEnter sets this, and OnTriggerExit and SelectEnnemy clear it. While it is true,
    /// Update stops steering and attacks on the timer.
    /// </summary>
    public bool isAttack;

    /// <summary>
    /// One-shot flag: Update plays the attack state once and clears it.
    /// </summary>
    public bool is_attack_construction;

    /// <summary>
    /// Equipment ids for DropItemEquip, which picks one uniformly.
    /// </summary>
    private int[] idItemEquip = new int[] { 2001, 2002 };

    /// <summary>
    /// Knockback: while timerForce is positive, FixedUpdate moves the enemy by force on each
    /// physics step. Hurt sets 0.03 s and Enemy_Dead sets 0.05 s.
    /// </summary>
    private Vector3 force;
    private float timerForce;

    public GameObject objDrop;

    /// <summary>
    /// Item ids for DropItem. An empty array means nothing drops.
    /// </summary>
    public int[] id;
    /// <summary>
    /// Convoy enemies pick randomly between "Player" and "护卫" targets in SelectTarget. When their
    /// target is gone they re-acquire the nearest Player instead of destroying themselves.
    /// </summary>
    public bool isConvoyEnemy;

    /// <summary>
    /// Pools of effect objects: each hit activates the first inactive one among the first four.
    /// </summary>
    public GameObject[] blood_GO;
    public GameObject[] slash_GO;

    /// <summary>
    /// When non-zero, this is passed to ProcessQuest on death. Start zeroes it when StaticClass.dlc
    /// is set.
    /// </summary>
    public int questid;

    void Start()
    {
        if (StaticClass.dlc)
            questid = 0;

        is_follow = true;
        _health = _health_start;
        enemyhealth = gameObject.transform.GetChild(0).gameObject.GetComponent<Enemyhealth>();

        sprite_player = GetComponent<SpriteRenderer>();

        animator = GetComponent<Animator>();
        rig = GetComponent<Rigidbody>();

        agent = GetComponent<NavMeshAgent>();
        // The agent must not rotate the object, because the sprite keeps the fixed 35° tilt set
        // below and faces left or right through the localScale sign in Flip.
        agent.updateRotation = false;

        transform.rotation = Quaternion.Euler(35, 0, 0);
        if (isAttackDefense)
        {
            player = transform.parent;
            transform.parent = null;
        }
        else
        {
            SelectTarget();
        }

        speed = agent.speed;
        // The first call runs at once (delay 0), so randomPosition is set before wandering begins,
        // and then it repeats every 7 seconds.
        InvokeRepeating("RandomPosition", 0, 7);
        
    }

    void Update()
    {

        if (!is_dead)
        {
            if (!_is_stun)
            {
                if (player)
                {
                    timer += Time.deltaTime;

                    _distance = Vector3.Distance(transform.position, player.position);


                    // Idle is requested first each frame, and later requests in the same frame
                    // replace it. changeState only writes to the Animator when the value differs
                    // from the last one.
                    changeState(STATE_IDLE);

                    if (!isAttack)
                    {
                        // Example with RangeFollow 20: at distance 15 the enemy chases, at 60 it
                        // wanders, and at 120 it is destroyed.
                        if (_distance <= RangeFollow) //走过去
                        {
                            FollowPlayer(player.position);
                        }
                        else if (_distance > 100)
                        {
                            Destroy(gameObject);
                            CancelInvoke("RandomPosition");
                        }
                        else//随机走动
                        {
                            FollowTarget(randomPosition);
                        }
                    }
                    else //attack
                    {
                        if (timer >= timeBetweenAttacks)
                        {
                            changeState(STATE_ATTACK);
                            timer = 0;
                            SelectEnnemy();
                            if (distance_friendly > 2.5)
                            {
                                isAttack = false;
                            }
                        }
                    }


                    // This runs whatever isAttack holds. Because the branch above resets timer,
                    // only one of the two can fire in a given interval.
                    if (_distance <= agent.stoppingDistance + 0.3f)
                    {
                        //attack
                        if (timer >= timeBetweenAttacks)
                        {
                            changeState(STATE_ATTACK);
                            Flip(player.transform.position);
                            timer = 0;
                        }
                    }

                    // The hurt state lasts one frame at most, since the next Update starts by
                    // requesting idle.
                    if (isHurt)
                    {
                        changeState(STATE_HURT);
                        isHurt = false;
                    }

                }
                else
                {
                    // The target object no longer exists. Convoy enemies pick the nearest Player
                    // if any, and every other enemy removes itself.
                    if (isConvoyEnemy)
                    {
                        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
                        if (players.Length > 0)
                            player = Utils.NearestPlayer(transform, players).transform;
                        else
                            Destroy(gameObject);
                    }
                    else
                        Destroy(gameObject);
                }
            }

            // These checks run even while stunned, as long as the enemy is alive. When several
            // flags are set in one frame, the later state wins: down over stun over attack.
            if (is_attack_construction)
            {
                changeState(STATE_ATTACK);
                is_attack_construction = false;
            }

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

    void FixedUpdate()
    {
        // In FixedUpdate, Time.deltaTime returns the fixed timestep. Transform.Translate moves
        // along the object's own axes, which are tilted by the 35° rotation.
        if (timerForce > 0)
        {
            timerForce -= Time.deltaTime;
            transform.Translate(force);
        }

        // Stun therefore lasts as long as the "stunned" animation plays, not only as long as the
        // Invoke timer runs.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("stunned"))
        {
            _is_stun = true;
        }
        else
        {
            _is_stun = false;
        }
    }

    void changeState(int state)
    {
        // Repeated requests do nothing, so Update can ask for idle every frame without resetting
        // the Animator. Unmatched values are still recorded.
        if (_currentAnimationState == state)
            return;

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
                animator.SetInteger("state", 6);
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

    public void Flip(Vector3 player)
    {
        // Faces left when the point is at a smaller x, and right otherwise, including equal x. Any
        // scale set in the editor is replaced with ±1.2.
        if (!is_dead)
        {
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

    }

    void FollowPlayer(Vector3 player)
    {
        // Steering and Flip happen only while the agent is active. The walk/idle choice below uses
        // _distance from Update, not the distance to the point passed in.
        if (is_follow && agent.isActiveAndEnabled)
        {
            if (!is_run_away)
            {
                agent.SetDestination(player);
            }
            else
            {
                agent.SetDestination(awayPosition);
                float distance = Vector3.Distance(transform.position, awayPosition);
                if (distance < agent.stoppingDistance)
                {
                    is_skill = true;
                    is_run_away = false;
                }
            }
            Flip(player);
        }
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

        // Flip runs even when the agent is disabled, so the sprite still turns toward the wander
        // point.
        if (is_follow && agent.isActiveAndEnabled)
        {
            agent.SetDestination(target);
        }
        Flip(target);
        float distace = Vector3.Distance(transform.position, target);
        if (distace > agent.stoppingDistance)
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
        // Picks a point within ±7 on x and ±5 on z around the current position, at y 0. From (10,
        // 0, 4), x falls in [3, 17] and z in [-1, 9].
        randomPosition = new Vector3(transform.position.x + Random.Range(-7f, 7f), 0, transform.position.z + Random.Range(-5f, 5f));
    }

    void Enemy_Dead()
    {
        Destroy(gameObject, 3f);
        Utils.UnlockStory(0);
        timerForce = 0.05f;
        // Pushes the body directly away from the current target.
        force = Vector3.Normalize(transform.position - player.position);
        if (questid != 0) DataQuestConver.instance.ProcessQuest(questid, 1);
        is_dead = true;
        changeState(STATE_DIE);
        // Exp is only granted within 50 units of the target.
        if (_distance < 50)
            LevelCharacter.instance.AddExp(exp);
        // There is a 5% chance, and only below level 3, of one equipment item; otherwise DropItem
        // drops 4 units from id.
        if (Utils.RandomPercent(5) && StaticClass.currentLevel < 3)
        {
            DropItemEquip(1);
        }
        else
            DropItem(4);
        animator.SetTrigger("damage");
        if (stun_GO)
            stun_GO.SetActive(false);
        if (slow_GO)
            slow_GO.SetActive(false);
        // The tag stays for one more second, then the object is untagged.
        Invoke("Untagged", 1f);
    }

    void Untagged()
    {
        gameObject.tag = "Untagged";//隐藏血量和标记
    }

    public void Hurt(float[] time_damage)
    {
        timerForce = 0.03f;
        force = Vector3.Normalize(transform.position - player.position);
        if (skecton2)
        {
            if (Random.Range(0, 3) != 1)
            {
                isHurt = true;
            }

        }
        else
        {
            isHurt = true;
        }
        TakeDamage(time_damage[1]);
    }

    public void Stun(float[] time_damage)
    {
        OnStun();
        CancelInvoke("OffStun");
        Invoke("OffStun", time_damage[0]);
        TakeDamage(time_damage[1]);
    }

    private void OnStun()
    {
        stun_GO.SetActive(true);
        is_stun = true;
        animator.SetBool("is_stun", true);
    }

    private void OffStun()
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

    private void OnSlow()
    {
        is_slow = true;
        slow_GO.SetActive(true);
        // Animation plays at half speed and the agent moves at a sixth; with a base speed of 3.6,
        // the agent moves at 0.6.
        animator.speed = 0.5F;
        agent.speed = speed / 6;
    }

    private void OffSlow()
    {
        slow_GO.SetActive(false);
        animator.speed = 1;
        agent.speed = speed;
        is_slow = false;
    }

    public void Confuse(float[] time_damage)
    {
        OnConfuse();
        CancelInvoke("OffConfuse");
        Invoke("OffConfuse", time_damage[0]);
    }

    private void OnConfuse()
    {
        targetTagType = "Enemy";
        _confuse_GO.SetActive(true);
        trigger_damage_confuse.SetActive(true);
        SelectTarget();
        Invoke("OffConfuse", timer);
    }

    private void OffConfuse()
    {
        _confuse_GO.SetActive(false);
        trigger_damage_confuse.SetActive(false);
        targetTagType = "Player";
        SelectTarget();

    }

    public void Pet(float[] time_damage)
    {
        if (time_damage[1] > 0)
        {
            _health = _health - time_damage[1];
            ShowPointHealth(time_damage[1]);
            animator.SetTrigger("damage");
            if (_health <= 0 && !is_dead)
            {
                Enemy_Dead();
            }
        }

    }

    void TakeDamage(float damage)
    {
        if (damage > 0)
        {
            _health = _health - damage;
            ShowPointHealth(damage);
            BloodHurt();

            animator.SetTrigger("damage");
            if (_health <= 0 && !is_dead)
            {
                Enemy_Dead();
            }
        }
    }

    void DropItem(int amount)
    {
        if (id.Length > 0)
        {
            GameObject obj = Instantiate(objDrop, new Vector3(transform.position.x, 0, transform.position.z), Quaternion.identity) as GameObject;
            CreateItem item = obj.GetComponent<CreateItem>();
            item.id = id[Random.Range(0, id.Length)];
            item.amount = amount;
            obj.SetActive(true);
        }
    }

    void DropItemEquip(int amount)
    {
        if (idItemEquip.Length > 0)
        {
            GameObject obj = Instantiate(objDrop, new Vector3(transform.position.x, 0, transform.position.z), Quaternion.identity) as GameObject;
            CreateItem item = obj.GetComponent<CreateItem>();
            item.id = idItemEquip[Random.Range(0, idItemEquip.Length)];
            item.amount = amount;
            obj.SetActive(true);
        }
    }

    void ShowPointHealth(float health)
    {
        GameObject obj = Instantiate(point_health, gameObject.transform.GetChild(2).gameObject.transform.position, Quaternion.Euler(0, 0, 0)) as GameObject;
        obj.transform.localScale = new Vector3(1, 1, health);
    }

    public void NavStop()
    {
        agent.enabled = false;
        is_follow = false;
    }

    public void NavResume()
    {
        agent.enabled = true;
        is_follow = true;
    }

    void OnTriggerEnter(Collider other)
    {
        // Matching any of the five tags starts attack mode. A matching collider leaving clears it,
        // even if another matching collider is still inside.
        if (other.CompareTag("Player") || other.CompareTag("护卫") || other.CompareTag("友军") || other.CompareTag(targetTagType) || other.CompareTag("建造"))
        {
            isAttack = true;
            Flip(other.transform.position);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player") || other.CompareTag("护卫") || other.CompareTag("友军") || other.CompareTag(targetTagType) || other.CompareTag("建造"))
        {
            isAttack = false;
        }
    }

    void SelectTarget()
    {
        // A convoy enemy flips a coin between "Player" and "护卫". When it targets a guard,
        // stoppingDistance becomes 4 and stays 4 for later targets.
        if (isConvoyEnemy)
        {
            GameObject[] targets;
            int st = UnityEngine.Random.Range(0, 2);
            if (st == 0)
            {
                targets = GameObject.FindGameObjectsWithTag("Player");
            }
            else
            {
                targets = GameObject.FindGameObjectsWithTag("护卫");
                if (targets.Length <= 0)
                    targets = GameObject.FindGameObjectsWithTag("Player");
                else
                    agent.stoppingDistance = 4;
            }

            player = Utils.NearestPlayer(transform, targets).transform;
        }
        else
        {
            // When no object has the tag, player keeps its previous value.
            GameObject[] targets = GameObject.FindGameObjectsWithTag(targetTagType);
            if (targets.Length > 0)
            {
                if (targetTagType == "Player")
                    player = Utils.NearestPlayer(transform, targets).transform;
                else
                    player = Utils.NearestEnemy(transform, targets).transform;
            }


        }
    }

    void BloodHurt()
    {
        // Each hit also shows a slash effect. If all four slots are active, no new effect appears.
        SlashHurt();
        if (blood_GO.Length > 0)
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
    }

    void SlashHurt()
    {
        if (slash_GO.Length > 0)
        {
            if (!slash_GO[0].activeSelf)
            {
                slash_GO[0].SetActive(true);
            }
            else if (!slash_GO[1].activeSelf)
            {
                slash_GO[1].SetActive(true);

            }
            else if (!slash_GO[2].activeSelf)
            {
                slash_GO[2].SetActive(true);

            }
            else if (!slash_GO[3].activeSelf)
            {
                slash_GO[3].SetActive(true);
            }
        }
    }

    Vector3 friendly;
    float playerDistance;
    GameObject[] friendlys;
    float distance_friendly;
    public GameObject NearestEnemys(GameObject[] ArrayEnemys, out float distance)
    {
        GameObject closest = ArrayEnemys[0];
        distance = Vector3.Distance(ArrayEnemys[0].transform.position, this.transform.position);
        for (int i = 1; i < ArrayEnemys.Length; i++)
        {
            if (distance >= Vector3.Distance(ArrayEnemys[i].transform.position, this.transform.position))
            {
                distance = Vector3.Distance(ArrayEnemys[i].transform.position, this.transform.position);
                closest = ArrayEnemys[i];
            }
        }
        return closest;
    }
    public void SelectEnnemy()
    {


        friendlys = GameObject.FindGameObjectsWithTag("友军");
        if (friendlys.Length > 0)
        {
            friendly = NearestEnemys(friendlys, out playerDistance).transform.position;
            distance_friendly = Vector3.Distance(friendly, this.transform.position);
        }
        else
        {
            distance_friendly = 5;
            isAttack = false;
        }


    }
}

/*
 * Drives a ranged enemy that moves to a firing spot 9 units left or right of the player, or
 * wanders when the player is beyond 35 units. A child trigger sets is_attack and bodyTarget, and
 * in that mode Update plays attack states on a timer while ShootArrow and Skill spawn projectiles
 * or effects at bodyTarget. Stun and confuse both set is_stun, which freezes Update until OffStun
 * runs. Slow scales animation and agent speed. The first hit that drops health to zero or below
 * runs Enemy_Dead, which reports progress, drops items and grants exp.
 */
using UnityEngine;

public class SorcererEnemy : MonoBehaviour
{
    private float _health;

    public float _health_start = 100f;

    [Tooltip("Seconds between each attack.")]
    public float timeBetweenAttacks = 1f;

    public float RangeFollow = 20;

    /// <summary>
    /// Granted on death regardless of distance.
    /// </summary>
    public int exp = 10;

    private Transform player;

    /// <summary>
    /// Firing spot chosen by ComparePositon, which is the point that FollowPlayer heads to.
    /// </summary>
    private Vector3 player_shoot;

    private Animator animator;

    private NavMeshAgent agent;

    private float _distance;

    private float timer;

    private float timer_slide;

    private float speed;

    private const int STATE_IDLE = 0;
    private const int STATE_WALK = 1;
    private const int STATE_HURT = 2;
    private const int STATE_DIE = 4;
    private const int STATE_ATTACK = 5;
    private const int STATE_SKILL = 6;

    private bool player_in_range;
    private bool isHurt;
    private bool _is_stun_anim;
    private bool _is_down;
    private int _currentAnimationState;

    public GameObject stun_GO;
    public GameObject slow_GO;
    public GameObject fire_GO;

    private bool is_ice;
    /// <summary>
    /// While true, Update skips all movement and attacks. OnStun sets it and OffStun clears it.
    /// </summary>
    private bool is_stun;
    private bool is_slow;
    private bool is_fire;
    private bool is_down;
    /// <summary>
    /// Set and cleared by SorcererTriggerAttack on the child trigger.
    /// </summary>
    public bool is_attack;

    private bool is_follow;
    private bool is_dead;
    private bool state_angry;
    private bool is_left;
    private bool is_run_away;

    private Vector3 awayPosition;

    public GameObject point_health;

    private Vector3 randomPosition;

    public GameObject arrow_go;
    public GameObject skill_go;

    /// <summary>
    /// Aim point at height 2, written by SorcererTriggerAttack and read by ShootArrow, Skill and
    /// Flip.
    /// </summary>
    public Vector3 bodyTarget;
    private Enemyhealth enemyhealth;

    public GameObject objDrop;

    public int[] id;
    private int[] idItemEquip = new int[] { 3004, 3005 };

    public GameObject[] blood_GO;

    private HandleArchievement m_handle;

    private Vector3 position_move;

    void Start()
    {
        enemyhealth = gameObject.transform.GetChild(1).gameObject.GetComponent<Enemyhealth>();
        is_follow = true;
        _health = _health_start;
        player = GameObject.FindGameObjectWithTag("Player").transform;

        animator = GetComponent<Animator>();

        agent = GetComponent<NavMeshAgent>();
        agent.updateRotation = false;

        speed = agent.speed;

        transform.rotation = Quaternion.Euler(35, 0, 0);
    }

    void Update()
    {

        if (player)
        {
            if (!is_dead)
            {
                if (!is_ice)
                {
                    if (!is_stun)
                    {
                        timer += Time.deltaTime;
                        timer_slide += Time.deltaTime;
                        changeState(STATE_IDLE);

                        _distance = Vector3.Distance(transform.position, player.position);

                        if (_distance > 100)
                        {
                            Destroy(gameObject);
                        }

                        // This fixed 35-unit radius decides between chasing and wandering.
                        if (_distance < 35)
                        {
                            player_in_range = true;
                        }
                        else
                        {
                            player_in_range = false;
                        }


                        if (!is_attack)
                        {
                            //飘选位置站射
                            ComparePositon();
                            if (player_in_range)//追逐玩家
                            {
                                FollowPlayer(player_shoot);
                            }
                            else
                            {
                                FollowTarget(randomPosition);
                            }
                        }
                        else //射击
                        {
                            // Faces the player's actual position, not bodyTarget, when an attack
                            // starts.
                            if (timer >= timeBetweenAttacks)
                            {
                                changeState(STATE_ATTACK);
                                FlipLocal(player.position);
                                timer = 0;
                            }
                        }

                        if (isHurt)
                        {
                            changeState(STATE_HURT);
                            isHurt = false;
                        }
                    }
                }
            }
        }
        else
        {
            Destroy(gameObject);
        }

    }

    void changeState(int state)
    {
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
            case STATE_ATTACK:
                // One roll in three writes 6 (skill) instead of 5. STATE_ATTACK is recorded either
                // way, and Update requests idle first each frame, so each attack request rolls
                // again.
                if (Random.Range(0, 3) == 1)
                    animator.SetInteger("state", 6);
                else
                    animator.SetInteger("state", 5);
                break;
            case STATE_DIE:
                animator.SetInteger("state", 4);
                break;
            case STATE_HURT:
                animator.SetInteger("state", 2);
                break;
        }
        _currentAnimationState = state;
    }

    public void Flip()
    {
        if (transform.position.x > bodyTarget.x)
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

    void FlipLocal(Vector3 Vector)
    {
        if (transform.position.x > Vector.x)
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

    public void ShootArrow()
    {
        // The projectile leaves from child 0 toward bodyTarget at speed 30. Its x scale copies the
        // sorcerer's so the sprite faces the same way.
        Vector3 directToAim = bodyTarget - gameObject.transform.GetChild(0).gameObject.transform.position;
        GameObject arrowSpawned = Spawner.Spawn(arrow_go, gameObject.transform.GetChild(0).gameObject.transform.position, Quaternion.identity);
        arrowSpawned.transform.LookAt(bodyTarget);
        arrowSpawned.transform.localScale = new Vector3(gameObject.transform.localScale.x, 1, 1);
        arrowSpawned.GetComponent<Rigidbody>().velocity = Vector3.Normalize(directToAim) * 30;
    }

    public void Skill()
    {
        // Spawned under the aim point at height 0.3.
        Instantiate(skill_go, new Vector3(bodyTarget.x, 0.3f, bodyTarget.z), Quaternion.Euler(0, 0, 0));
    }

    void FollowPlayer(Vector3 player1)
    {
        if (is_follow && agent.isActiveAndEnabled)
        {
            agent.SetDestination(player1);
            FlipLocal(player1);
        }

        // Walks only when more than stoppingDistance + 0.5 away. Otherwise the idle requested at
        // the start of Update stays.
        if (Vector3.Distance(transform.position, player1) > agent.stoppingDistance + 0.5f)
        {
            changeState(STATE_WALK);
        }
    }

    void FollowTarget(Vector3 target)
    {

        if (is_follow && agent.isActiveAndEnabled)
        {
            agent.SetDestination(target);
        }
        FlipLocal(target);

        float distace = Vector3.Distance(transform.position, target);
        if (distace > agent.stoppingDistance + 0.5f)
        {
            changeState(STATE_WALK);
        }
    }

    private void ComparePositon()
    {
        // Compares the two spots 9 units either side of the player on x and keeps the nearer one,
        // at the player's height.
        float distance1, distance2;
        Vector3 player_right = new Vector3(player.position.x + 9, player.position.y, player.position.z);
        Vector3 player_left = new Vector3(player.position.x - 9, player.position.y, player.position.z);
        distance1 = Vector3.Distance(player_right, gameObject.transform.position);
        distance2 = Vector3.Distance(player_left, gameObject.transform.position);
        if (distance1 < distance2)
        {
            player_shoot = new Vector3(player.position.x + 9, player.position.y, player.position.z);
        }
        else
        {
            player_shoot = new Vector3(player.position.x - 9, player.position.y, player.position.z);
        }
    }

    void Enemy_Attack()
    {
        timer = 0;
        changeState(STATE_ATTACK);
    }

    void Enemy_Hurt()
    {
        // Also disables the agent through NavStop, so movement stays off until NavResume runs.
        changeState(STATE_HURT);
        NavStop();
    }

    void Enemy_Dead()
    {
        Destroy(gameObject, 3f);
        // Quest 17 is only processed when StaticClass.dlc is false.
        if (!StaticClass.dlc) DataQuestConver.instance.ProcessQuest(17, 1);
        is_dead = true;
        Utils.UnlockStory(8);
        changeState(STATE_DIE);

        // The achievement is only reported when a HandleArchievement exists in the scene.
        m_handle = (HandleArchievement)FindObjectOfType(typeof(HandleArchievement));
        if (m_handle)
        {
            m_handle.OnGameStateChange(EClientGameState.NEW_ACHIEVEMENT_1_7);
        }
        // There is a 2% chance, only on levels 9 to 29, of one equipment item; otherwise DropItem
        // runs.
        if (Utils.RandomPercent(2) && StaticClass.currentLevel > 8 && StaticClass.currentLevel < 30)
        {
            DropItemEquip(1);
        }
        else
            DropItem();
        LevelCharacter.instance.AddExp(exp);
        Invoke("Untagged", 1f);
    }

    void Untagged()
    {
        gameObject.tag = "Untagged";//隐藏血量和标记
    }

    public void Hurt(float[] time_damage)
    {
        // Random.Range(0, 2) yields 0 or 1, so half of the hits set the hurt flag.
        if (Random.Range(0, 2) == 1)
            isHurt = true;
        TakeDamage(time_damage[1]);
    }

    public void Stun(float[] time_damage)
    {
        OnStun();
        CancelInvoke("OffStun");
        Invoke("OffStun", time_damage[0]);
    }

    private void OnStun()
    {
        stun_GO.SetActive(true);
        is_stun = true;


    }

    private void OffStun()
    {
        stun_GO.SetActive(false);
        is_stun = false;
        // The "no_stun" trigger lets the Animator leave its stunned state.
        animator.SetTrigger("no_stun");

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
        OnStun();
        CancelInvoke("OffStun");
        Invoke("OffStun", time_damage[0]);
    }

    public void Pet(float[] time_damage)
    {
        if (time_damage[1] > 0)
        {
            _health = _health - time_damage[1];
            ShowPointHealth(time_damage[1]);
            // The health bar receives the remaining fraction; with 100 starting health and 25
            // damage it gets 0.75.
            enemyhealth.HealthEnemyUpdate(_health / _health_start);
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
            BloodHurt();
            _health = _health - damage;
            ShowPointHealth(damage);
            enemyhealth.HealthEnemyUpdate(_health / _health_start);
            // The damage trigger only fires while health stays above zero; otherwise the first
            // lethal hit runs Enemy_Dead.
            if (_health > 0)
            {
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
        GameObject obj = Instantiate(objDrop, transform.position, Quaternion.identity) as GameObject;
        CreateItem item = obj.GetComponent<CreateItem>();
        item.id = id[Random.Range(0, id.Length)];
        item.amount = 3;
        obj.SetActive(true);
    }

    void DropItemEquip(int amount)
    {
        if (idItemEquip.Length > 0)
        {
            GameObject obj = Instantiate(objDrop, transform.position, Quaternion.identity) as GameObject;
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

    void BloodHurt()
    {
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

}

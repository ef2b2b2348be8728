/*
 * Drives an allied archer that walks to a flanking spot beside the nearest Enemy-tagged object and
 * shoots arrows at it. Awake starts two repeating calls. SelectEnnemy runs every 7 seconds and
 * stores the nearest enemy's position. ComparePositon runs every 3 seconds and turns that position
 * into attack_position, a spot 9 to 12 units to one side of it on x. Each frame Update walks
 * toward attack_position until a child trigger sets is_attack, then enters the attack state at
 * most once per timeBetweenAttacks; hits arrive through Hurt, Fire, Stun and Slow and all end in
 * TakeDamage.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class FriendlyArcher : MonoBehaviour
{
    /// <summary>
    /// Values written to the animator's integer parameter "state"; 3 is not used in this set.
    /// </summary>
    private const int STATE_IDLE = 0;
    private const int STATE_WALK = 1;
    private const int STATE_HURT = 2;
    private const int STATE_DIE = 4;
    private const int STATE_ATTACK = 5;

    public float _health_start = 100;
    /// <summary>
    /// Current health, reset from _health_start in Awake and lowered only by TakeDamage.
    /// </summary>
    private float _health;

    public float timeBetweenAttacks = 1f;

    public int health_down = 10;

    public float RangeFollow = 50;

    private Transform player;

    /// <summary>
    /// Where the archer walks to and shoots from; rewritten by ComparePositon.
    /// </summary>
    private Vector3 attack_position;

    private Animator animator;

    private NavMeshAgent agent;

    /// <summary>
    /// Distance to attack_position, measured in Update and reused by FollowPlayer in the same
    /// frame.
    /// </summary>
    private float _distance;

    /// <summary>
    /// Seconds since the last attack; compared with timeBetweenAttacks.
    /// </summary>
    private float timer;
    private float timer_walk;

    private float speed;

    private bool player_in_range;
    private bool isHurt;

    private bool _is_stun_anim;
    private bool _is_down;
    private int _currentAnimationState;

    public GameObject _ice_GO;
    public GameObject slow_GO;
    public GameObject fire_GO;

    private bool is_ice;
    private bool is_stun;
    private bool is_slow;
    private bool is_fire;
    private bool is_down;

    /// <summary>
    /// Set and cleared by TriggerFriendlyArcher as enemies enter or leave its trigger, and also
    /// cleared here when the target is out of range.
    /// </summary>
    public bool is_attack;

    private bool is_follow;
    private bool is_dead;
    private bool state_angry;

    public bool is_run_away_character;

    private bool is_left;
    private bool is_run_away;
    private Vector3 awayPosition;

    public GameObject point_health;

    public int exp = 10;

    public GameObject[] blood_GO;

    Vector3 randomPosition;

    public GameObject arrow_go;

    private GameObject[] enemys;

    /// <summary>
    /// Position of the nearest enemy, or a random point near the archer when there are none; read
    /// by ComparePositon.
    /// </summary>
    Vector3 enemy;

    float enemyDistance;

    /// <summary>
    /// Arrow aim point, set by TriggerFriendlyArcher at the entering enemy's x and z with y fixed
    /// at 1.
    /// </summary>
    public Vector3 bodyTarget;

    bool not_enemy;

    private void Awake()
    {
        is_follow = true;
        _health = _health_start;
        player = GameObject.FindGameObjectWithTag("Player").transform;
        animator = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();
        // Facing is done by flipping the x scale in Flip, so the agent must not rotate the body.
        agent.updateRotation = false;
        speed = agent.speed;
        // Until ComparePositon first runs, the shooting spot is where the archer stands.
        attack_position = transform.position;

        transform.rotation = Quaternion.Euler(35, 0, 0);

        // ComparePositon reads the enemy position that SelectEnnemy stores; Update cancels both
        // calls before it destroys the archer.
        InvokeRepeating("SelectEnnemy", 0f, 7f);
        InvokeRepeating("ComparePositon", 0f, 3f);
    }

    private void Update()
    {
        // Frozen, stunned or dead archers skip all movement and attacks.
        if (!is_dead && !is_ice && !is_stun)
        {
            if (player != null)
            {
                timer += Time.deltaTime;

                _distance = Vector3.Distance(transform.position, attack_position);

                // More than 100 units from its attack spot, the archer cancels its repeating calls
                // and removes itself.
                if (_distance > 100)
                {
                    CancelInvoke("ComparePositon");
                    CancelInvoke("SelectEnnemy");
                    Destroy(gameObject);
                }

                if (!is_attack)
                {
                    FollowPlayer(attack_position);
                }
                else if (timer >= timeBetweenAttacks)
                {
                    changeState(STATE_ATTACK);
                    timer = 0f;

                    // After each attack, being more than 10 units from the attack spot ends
                    // attacking, so the next frame walks back toward it.
                    if (_distance > 10)
                    {
                        is_attack = false;
                    }
                }

                // isHurt is raised by TakeDamage or Hurt and consumed here once; it replaces an
                // attack state chosen earlier in the same frame.
                if (isHurt)
                {
                    changeState(STATE_HURT);
                    isHurt = false;
                }
            }
            else
            {
                // Without a Player-tagged object the archer removes itself.
                Destroy(gameObject);
            }
        }
        
    }

    private void changeState(int state)
    {
        //if the state we want to be in is the same as the one we are currently in, ignore it
        //this prevents reseting the same animation over and over again
        if (_currentAnimationState == state) return;
        // Because _currentAnimationState starts at 0, a first request for STATE_IDLE returns
        // before touching the animator.
        switch (state)
        {
            case STATE_WALK:
                animator.SetInteger("state", STATE_WALK);
                break;
            case STATE_IDLE:
                animator.SetInteger("state", STATE_IDLE);
                break;
            case STATE_ATTACK:
                animator.SetInteger("state", STATE_ATTACK);
                break;
            case STATE_DIE:
                animator.SetInteger("state", STATE_DIE);
                break;
            case STATE_HURT:
                animator.SetInteger("state", STATE_HURT);
                break;
        }
        _currentAnimationState = state;
    }

    void Flip(Vector3 target)
    {
        // Faces left by negating the x scale when the target is to the left; equal x counts as
        // right, e.g. archer x 4 and target x 4 gives scale x 1.2.
        if (transform.position.x > target.x)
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

    /// <summary>
    /// Same facing rule as Flip, but toward bodyTarget, the current arrow aim point.
    /// </summary>
    public void FlipShoot()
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

    public void ShootArrow()
    {
        // The arrow starts at the first child's position and flies along the line from there to
        // bodyTarget.
        Vector3 direction = bodyTarget - transform.gameObject.transform.GetChild(0).gameObject.transform.position;

        GameObject arrow = Spawner.Spawn(arrow_go, transform.gameObject.transform.GetChild(0).gameObject.transform.position, Quaternion.identity);

        arrow.transform.LookAt(bodyTarget);
        // The arrow takes the archer's x scale, sign included, so it mirrors when the archer faces
        // left (-1.2).
        arrow.transform.localScale = new Vector3(gameObject.transform.localScale.x, 1, 1);

        // Normalizing keeps the speed at 30 at any distance; if bodyTarget coincides with the
        // spawn point, Unity's Normalize yields zero and the arrow does not move.
        arrow.GetComponent<Rigidbody>().velocity = Vector3.Normalize(direction) * 30;
    }

    private void FollowPlayer(Vector3 destination)
    {
        // While NavStop has disabled the agent, no new destination or facing is set, but the walk
        // or idle state below still updates.
        if (is_follow && agent.isActiveAndEnabled)
        {
            agent.SetDestination(destination);
            float distance = Vector3.Distance(transform.position, destination);
            Flip(destination);
        }

        // The 0.2 margin keeps the walk state until the archer is clearly inside the agent's
        // stopping distance.
        if (_distance > (agent.stoppingDistance + 0.2f))
        {
            changeState(STATE_WALK);

        }
        else
        {
            changeState(STATE_IDLE);
            // On arrival it refreshes the target and, if enemies exist, picks a new flank at once
            // instead of waiting for the repeating calls.
            SelectEnnemy();
                if (enemys.Length > 0)
                {
                    ComparePositon();
                }
        }
    }

    /// <summary>
    /// Measures the archer's distance to two candidate points 12 units right and left of the enemy
    /// and takes the nearer side if it is within 20 units. Random.Range with ints returns 9 to 12.
    /// Example: archer at x 5, enemy at x 0, same y and z: the right point, x 12, is 7 away and the
    /// left point, x -12, is 17 away, so attack_position becomes x 9 to 12. If neither side is
    /// within 20, or anything throws, the archer holds its current position.
    /// </summary>
    private void ComparePositon()
    {
        try
        {
            float distance1, distance2;

            Vector3 pos1 = new Vector3(enemy.x + 12, enemy.y, enemy.z);
            Vector3 pos2 = new Vector3(enemy.x - 12, enemy.y, enemy.z);

            distance1 = Vector3.Distance(pos1, gameObject.transform.position);
            distance2 = Vector3.Distance(pos2, gameObject.transform.position);

            if (distance1 < distance2 && distance1 < 20f)
            {
                attack_position = new Vector3(enemy.x + Random.Range(9, 13), enemy.y, enemy.z);
            }
            else if (distance2 < 20f)
            {
                attack_position = new Vector3(enemy.x - Random.Range(9, 13), enemy.y, enemy.z);

            }
            else
            {
                attack_position = gameObject.transform.position;
            }
        }
        catch 
        {
            attack_position = gameObject.transform.position;
        }
    }

    private void Enemy_Attack()
    {
            timer = 0f;
            changeState(STATE_ATTACK);
    }

    private void Enemy_Hurt()
    {
        changeState(STATE_HURT);
        NavStop();
    }

    /// <summary>
    /// Marking dead stops Update's logic at once; the object is removed 3 seconds later.
    /// </summary>
    private void Enemy_Dead()
    {
        is_dead = true;
        changeState(STATE_DIE);
        Destroy(gameObject, 3f);
    }

    /// <summary>
    /// Only time_damage[1] is used. TakeDamage sets isHurt itself whenever a positive hit leaves
    /// health above zero, so this coin flip (0 or 1) only decides the flag for other hits.
    /// </summary>
    public void Hurt(float[] time_damage)
    {
        if (Random.Range(0, 2) == 1)
        {
            isHurt = true;
        }

        TakeDamage(time_damage[1]);
    }

    /// <summary>
    /// Fire, Stun and Slow apply time_damage[1] as plain damage with no status effect; the array
    /// needs at least two entries.
    /// </summary>
    public void Fire(float[] time_damage)
    {
        TakeDamage(time_damage[1]);
    }

    public void Stun(float[] time_damage)
    {
        TakeDamage(time_damage[1]);
    }

    public void Slow(float[] time_damage)
    {
        TakeDamage(time_damage[1]);
    }

    /// <summary>
    /// Non-positive damage is ignored. Example: 100 health and 30 damage leave 70 and show blood, a
    /// floating number and the damage trigger; a hit that leaves 0 or less calls Enemy_Dead
    /// instead.
    /// </summary>
    private void TakeDamage(float damage)
    {
        if (damage > 0)
        {
            _health = _health - damage;
            BloodHurt();
            ShowPointHealth(damage);
            if (_health > 0)
            {
                animator.SetTrigger("damage");
                isHurt = true;
            }
            else
            {
                Enemy_Dead();
            }
        }
    }

    private void ShowPointHealth(float damage)
    {
        // Spawned at the third child's position; the damage amount rides in the z scale, e.g. 25
        // damage gives scale (1, 1, 25).
        GameObject point = Instantiate(point_health, gameObject.transform.GetChild(2).gameObject.transform.position, Quaternion.Euler(0, 0, 0)) as GameObject;
        point.transform.localScale = new Vector3(1, 1, damage);
    }

    /// <summary>
    /// Disabling the agent also makes FollowPlayer skip SetDestination until NavResume turns it
    /// back on.
    /// </summary>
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

    public void DestroyDead()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Linear scan that needs at least one element; with &gt;=, a later enemy at equal distance
    /// wins, and distance returns the winner's distance.
    /// </summary>
    public GameObject NearestEnemys(GameObject[] ArrayEnemys, out float distance)
    {
        GameObject NearestEnemy;
        NearestEnemy = ArrayEnemys[0];
        distance = Vector3.Distance(ArrayEnemys[0].transform.position, transform.position);
        for (int i = 1; i < ArrayEnemys.Length; i++)
        {
            if (distance >= Vector3.Distance(ArrayEnemys[i].transform.position, transform.position))
            {
                distance = Vector3.Distance(ArrayEnemys[i].transform.position, transform.position);
                NearestEnemy = ArrayEnemys[i];
            }
        }
        return NearestEnemy;
    }

    public void SelectEnnemy()
    {
        // Re-fetches all Enemy-tagged objects on each call, so destroyed enemies drop out.
        enemys = GameObject.FindGameObjectsWithTag("Enemy");
        if (enemys.Length > 0)
        {
            enemy = NearestEnemys(enemys, out enemyDistance).transform.position;
            float distances = Vector3.Distance(enemy, transform.position);
            // A nearest enemy more than 10 units away ends attacking.
            if (distances > 10f)
            {
                is_attack = false;
            }
        }
        else
        {
            is_attack = false;
            // With no enemies, the target becomes a random point on y 0: x offset 2 plus -7 to 7
            // (so -5 to 9) and z offset 3 plus -5 to 5 (so -2 to 8); the repeating ComparePositon
            // then flanks that point.
            enemy = new Vector3(transform.position.x + 2 + Random.Range(-7f, 7f), 0, transform.position.z + 3 + Random.Range(-5f, 5f));
        }

    }


    /// <summary>
    /// Turns on the first inactive of four blood objects per hit; once all four are active, hits
    /// add no blood.
    /// </summary>
    void BloodHurt()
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

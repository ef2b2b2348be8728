/*
 * Drives an allied fighter that walks with a NavMeshAgent to a spot one unit beside the nearest
 * Enemy-tagged object, and attacks while a child trigger reports contact. Two repeating invokes
 * keep the target fresh: SelectEnnemy runs every 7 seconds and stores the nearest enemy position,
 * and ComparePositon runs every 3 seconds and turns that position into attack_position, which
 * Update follows whenever the unit is not attacking. Animation is driven by an integer "state"
 * parameter through changeState, and facing is set by flipping the x scale. Damage arriving
 * through Hurt, Stun, Fire or Slow lowers health until the unit dies.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FriendlyMelee : MonoBehaviour
{
    /// <summary>
    /// These values are written into the animator's "state" integer, so they must match the
    /// animator's transition conditions; 3 is not used here.
    /// </summary>
    const int STATE_IDLE = 0;
    const int STATE_WALK = 1;
    const int STATE_HURT = 2;
    const int STATE_DIE = 4;
    const int STATE_ATTACK = 5;
    const int STATE_BLOCK = 6;

    public float _health_start = 100;
    private float _health;

    private Transform player;               // Reference to the player's position.
    private Vector3 attack_position;
    private Animator animator;                      // Reference to the animator component.
    // Reference to the nav mesh agent.
    private NavMeshAgent agent;
    private float _distance;
    private float timer;
    public float timeBetweenAttacks = 1f;     // The time in seconds between each attack.
    public int health_down = 10;
    private float timer_walk;
    private float speed;
    public float RangeFollow=50;
    private bool player_in_range;
    private bool isHurt;
    private bool _is_stun_anim;
    private bool _is_down;
    public int exp = 10;

    /// <summary>
    /// This holds the last requested state and lets changeState skip repeat writes to the animator.
    /// </summary>
    private int _currentAnimationState;

    public GameObject _ice_GO, slow_GO, fire_GO;

    private bool is_ice, is_stun, is_slow, is_fire, is_down;
    public bool is_attack;
    private bool is_follow;
    private bool is_dead;
    private bool state_angry;
    public bool is_run_away_character;
    private bool is_left;
    private bool is_run_away;
    private Vector3 awayPosition;

    public GameObject point_health;

    private Vector3 randomPosition;

    public GameObject arrow_go;

    /// <summary>
    /// SelectEnnemy fills these fields, and ComparePositon and FollowPlayer read them.
    /// </summary>
    GameObject[] enemys;
    Vector3 enemy;
    float enemyDistance;

    public Vector3 bodyTarget;

    bool not_enemy;

    public GameObject[] blood_GO;

    private void Awake()
    {
        is_follow = true;

        _health = _health_start;
        // Setting up the references.
        player = GameObject.FindGameObjectWithTag("Player").transform;
        animator = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();
        // Rotation stays fixed at the tilt set below, and left or right facing comes only from the
        // x scale in Flip.
        agent.updateRotation = false;

        speed = agent.speed;

        transform.rotation = Quaternion.Euler(35, 0, 0);

        // Both first calls happen with no delay; after that the enemy is reselected every 7
        // seconds and the approach spot is recomputed every 3 seconds.
        InvokeRepeating("SelectEnnemy", 0, 7);
        InvokeRepeating("ComparePositon", 0, 3);
    }


    void Update()
    {
        if (!is_dead && !is_ice && !is_stun)
        {
            if (player)
            {
                timer += Time.deltaTime;

                // Distance is measured to the approach spot and not to the player, and
                // FollowPlayer reuses this value.
                _distance = Vector3.Distance(transform.position, attack_position);

                // Destroy is deferred to the end of the frame, so the rest of this Update still
                // runs once before the unit goes.
                if (_distance > 100)
                {
                    CancelInvoke("ComparePositon");
                    CancelInvoke("SelectEnnemy");

                    Destroy(gameObject);
                }

                // is_attack is set from outside by the child trigger, and SelectEnnemy or the
                // range check below clear it.
                if (!is_attack)
                {
                    FollowPlayer(attack_position);

                }
                else
                {
                    if (timer >= timeBetweenAttacks)
                    {
                        changeState(STATE_ATTACK);

                        timer = 0f;
                        // The unit stops attacking once it is more than 3 units from its approach
                        // spot, and it walks again on the next frame.
                        if (_distance > 3)
                        {
                            is_attack = false;
                        }

                    }
                }

                // Hurt sets this flag, and the hurt animation then starts here on the next
                // unfrozen frame.
                if (isHurt)
                {
                    changeState(STATE_HURT);
                    isHurt = false;
                }
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }

    void changeState(int state)
    {
        // If the state is already current, the early return leaves the animator alone, so calling
        // this every frame does not restart transitions.
        if (_currentAnimationState == state)
        {
            return;
        }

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

            case STATE_BLOCK:
                animator.SetInteger("state", STATE_BLOCK);
                break;

            case STATE_HURT:
                animator.SetInteger("state", STATE_HURT);
                break;

            default:
                break;
        }
        _currentAnimationState = state;
    }

    void Flip(Vector3 target)
    {
        // The unit faces left when the target lies at a smaller x; for example, at x 5 with a
        // target at x 2 the scale becomes (-1.2, 1.2, 1.2).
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
        // The arrow starts at the first child's position, so that child serves as the muzzle.
        Vector3 direction = bodyTarget - gameObject.transform.GetChild(0).gameObject.transform.position;
        GameObject arrow = Spawner.Spawn(arrow_go, gameObject.transform.GetChild(0).gameObject.transform.position, Quaternion.identity);
        arrow.transform.LookAt(bodyTarget);
        arrow.transform.localScale = new Vector3(gameObject.transform.localScale.x, 1, 1);
        // The arrow prefab must carry a Rigidbody. The direction (3, 0, 4) normalizes to (0.6, 0,
        // 0.8), which gives a velocity of (12, 0, 16).
        arrow.GetComponent<Rigidbody>().velocity = Vector3.Normalize(direction) * 20f;
    }

    void FollowPlayer(Vector3 destination)
    {
        // If NavStop has run, the agent is disabled and this block is skipped, while the walk or
        // idle choice below still runs.
        if (is_follow && agent.isActiveAndEnabled)
        {
            agent.SetDestination(destination);

            float _dist_point = Vector3.Distance(transform.position, destination);

            Flip(destination);

        }

        // With a stoppingDistance of 1, the unit walks while it is more than 1.2 units from the
        // spot and goes idle inside that range.
        if (_distance > agent.stoppingDistance + 0.2f)
        {
            changeState(STATE_WALK);
        }
        else
        {
            changeState(STATE_IDLE);

            // On reaching the spot, the unit looks for a target at once instead of waiting for the
            // next 7 and 3 second repeats.
            SelectEnnemy();
            if (enemys.Length > 0)
            {
                ComparePositon();
            }

        }

    }

    void ComparePositon()
    {
        try
        {
            Vector3 enemy_left = new Vector3(enemy.x + 1, enemy.y, enemy.z);
            Vector3 enemy_right = new Vector3(enemy.x - 1, enemy.y, enemy.z);

            float enemy_left_dist = Vector3.Distance(enemy_left, gameObject.transform.position);
            float enemy_right_dist = Vector3.Distance(enemy_right, gameObject.transform.position);

            // Of the two spots one unit either side of the enemy, the unit takes the nearer one
            // within 20 units. With the unit at x 0 and the enemy at x 5, the spots are at 6 and
            // 4, so it picks x 4.
            if (enemy_left_dist < enemy_right_dist && enemy_left_dist < 20)
            {
                attack_position = new Vector3(enemy.x + 1, enemy.y, enemy.z);
            }
            else if (enemy_right_dist < 20)
            {
                attack_position = new Vector3(enemy.x - 1, enemy.y, enemy.z);
            }
            else
            {
                // If no spot is within 20 units, the target becomes the unit's own position, which
                // makes _distance 0 and the unit idle.
                attack_position = gameObject.transform.position;
            }

        }
        catch
        {
            attack_position = gameObject.transform.position;
        }
    }


    void Enemy_Attack()
    {
        timer = 0f;

        // Integer Random.Range(0, 5) returns 0 to 4, so this gives attack 2 times in 5 and block 3
        // times in 5.
        if (Random.Range(0, 5) < 2)
        {
            changeState(STATE_ATTACK);
        }
        else
        {
            changeState(STATE_BLOCK);
        }
    }

    void Enemy_Hurt()
    {
        changeState(STATE_HURT);
    }

    void Enemy_Dead()
    {
        is_dead = true;
        changeState(STATE_DIE);
        // Setting is_dead above stops Update's logic, and the 3 second delay leaves the death
        // animation visible.
        Destroy(gameObject, 3);

    }

    /// <summary>
    /// time_damage needs at least two entries, and only index 1 is read as damage. Only Hurt sets
    /// the flag that plays the hurt state.
    /// </summary>
    public void Hurt(float[] time_damage)
    {
        isHurt = true;
        TakeDamage(time_damage[1]);
    }

    public void Stun(float[] time_damage)
    {
        TakeDamage(time_damage[1]);
    }

    public void Fire(float[] time_damage)
    {
        TakeDamage(time_damage[1]);
    }

    public void Slow(float[] time_damage)
    {
        TakeDamage(time_damage[1]);
    }

    void TakeDamage(float damage)
    {
        // Zero or negative damage is ignored. Starting from 100, three hits of 30 leave 10, and a
        // fourth hit takes health to -20 and kills the unit.
        if (damage > 0)
        {
            _health -= damage;
            BloodHurt();
            ShowPointHealth(damage);
            if (_health > 0)
            {
                animator.SetTrigger("damage");

            }
            else
            {
                Enemy_Dead();
            }
        }
    }


    void ShowPointHealth(float damage)
    {
        GameObject newpointDamageGO = Instantiate(point_health, gameObject.transform.GetChild(2).gameObject.transform.position, Quaternion.Euler(0, 0, 0)) as GameObject;
        // The damage amount travels to the spawned number object in its z scale.
        newpointDamageGO.transform.localScale = new Vector3(1, 1, damage);
    }

    public void NavStop()
    {
        // Disabling the agent and clearing is_follow both stop FollowPlayer from setting a
        // destination until NavResume runs.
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

    public GameObject NearestEnemys(GameObject[] ArrayEnemys, out float distance)
    {
        // The array must not be empty. Because the test below uses >=, a tie goes to the later
        // element.
        GameObject closestEnemy = ArrayEnemys[0];
        distance = Vector3.Distance(ArrayEnemys[0].transform.position, transform.position);

        for (int i = 1; i < ArrayEnemys.Length; i++)
        {
            if (distance >= Vector3.Distance(ArrayEnemys[i].transform.position, transform.position))
            {
                distance = Vector3.Distance(ArrayEnemys[i].transform.position, transform.position);
                closestEnemy = ArrayEnemys[i];
            }
        }
        return closestEnemy;
    }

    public void SelectEnnemy()
    {
        enemys = GameObject.FindGameObjectsWithTag("Enemy");
        if (enemys.Length > 0)
        {
            enemy = NearestEnemys(enemys, out enemyDistance).transform.position;
            float _dist_point = Vector3.Distance(enemy, transform.position);
            // An enemy more than 2.5 units away ends any attack that is running.
            if (_dist_point > 2.5f)
            {
                is_attack = false;
            }
        }
        else
        {
            is_attack = false;
            // With no enemies, the target becomes a random point at height 0, offset x by -5 to 9
            // and z by -2 to 8, so the unit wanders.
            enemy = new Vector3(transform.position.x + 2 + Random.Range(-7f, 7f), 0, transform.position.z + 3 + Random.Range(-5f, 5f));
        }
    }

    void BloodHurt()
    {
        // Each hit shows the first of four blood objects that is still hidden; once all four are
        // showing, further hits add nothing.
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

/*
 * Runs a NavMeshAgent enemy that follows a target, wanders near itself when the target is past
 * RangeFollow, and attacks while a Player, 友军 or BuildingSystem collider is in its trigger.
 * FixedUpdate first copies into _is_stun whether animator layer 0 is in the stun state, then,
 * while alive and not stunned, chooses follow, wander or attack and applies pending hurt, stun and
 * down requests. Hurt, Stun, Slow and Confuse take a float array with a duration at index 0 and
 * damage at index 1; each effect is undone later by a delayed Invoke.
 */
using UnityEngine;

public class EnemyAttackBase : MonoBehaviour {
    /// <summary>
    /// Each constant equals the integer that changeState writes to the animator's state parameter.
    /// </summary>
    private const int STATE_DOWN = -1;
    private const int STATE_IDLE = 0;
    private const int STATE_WALK = 1;
    private const int STATE_HURT = 2;
    private const int STATE_STUN = 3;
    private const int STATE_DIE = 4;
    private const int STATE_ATTACK = 5;
    private const int STATE_SKILL = 6;
    private float _health;
    public float _health_start = 100;
    public float timeBetweenAttacks = 0.5f;
    /// <summary>
    /// With the default 100, which is also the destroy distance, any target is either followed or
    /// causes the Destroy, so wandering only happens when RangeFollow is set below 100.
    /// </summary>
    public float RangeFollow = 100;
    public string targetTagType = "Player";
    private Transform player;
    private string sprite_character;
    private Animator animator;
    private NavMeshAgent agent;
    private float _distance;
    private float timer;
    private float timer_walk;
    /// <summary>
    /// The agent's speed at Start, which OffSlow restores.
    /// </summary>
    private float speed;
    private bool playerInRange;

    private bool isHurt;
    public bool _is_stun;
    private int _currentAnimationState;
    
    public GameObject trigger_damage_confuse;
    public GameObject _confuse_GO; 
    public GameObject stun_GO;
    public GameObject slow_GO;
    public GameObject fire_GO;
    public GameObject blood_hurt;
    bool is_confuse;
    bool is_stun;
    bool is_slow;
    bool is_fire;
    bool is_down;
    bool is_skill;
    bool is_follow;
    bool is_dead;
    bool is_left;
    Vector3 awayPosition;
    public GameObject point_health;
    Rigidbody rig;
    Enemyhealth enemyhealth;
    Vector3 randomPosition;
    bool is_move;
    SpriteRenderer sprite_player;
    bool is_run_away;
    public int exp = 0;
    public GameObject[] itemDrop;
    bool isAttack;
   void Start()
    {
        is_follow = true;
        _health = _health_start;
        SelectTarget();
        sprite_player = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        rig = GetComponent<Rigidbody>();
        agent = GetComponent<NavMeshAgent>();      
        // The agent moves the object but does not turn it; it keeps a fixed 35 degree tilt and
        // faces left or right through the sign of its x scale in Flip.
        agent.updateRotation = false;
        transform.rotation = Quaternion.Euler(35,0,0);
        speed = agent.speed;
        
        // Refreshes the wander point every 7 seconds, starting at once.
        InvokeRepeating("RandomPosition" , 0 , 7);
    }
	void FixedUpdate () {
        // _is_stun follows the animator, while is_stun is the pending request from OnStun;
        // following and attacking pause until the animator leaves the stun state, which OffStun's
        // no_stun trigger asks for.
        if(animator.GetCurrentAnimatorStateInfo(0).IsName("stun"))
        {
            _is_stun = true;
        }else
        {
            _is_stun = false;
        }

        if (!is_dead)
        {
            if (!_is_stun)
            {
                if (player)
                {
                    timer += Time.deltaTime;
                    _distance = Vector3.Distance(transform.position, player.transform.position);
                    //Follow
                    if (!isAttack)
                    {
                        if (_distance <= RangeFollow)
                        {
                            FollowPlayer(player.position);
                        }
                        else if (_distance > 100)
                        {
                            Destroy(gameObject);
                        }
                        else
                        {
                            FollowTarget(randomPosition);
                        }
                    }else if(timer >= timeBetweenAttacks)
                    {
                        changeState(STATE_ATTACK);
                        timer = 0;
                    }
                    // Also attacks when within half a unit beyond the agent's stopping distance,
                    // turning to face the target; timer is not reset on this path.
                    if (_distance <= agent.stoppingDistance +0.5f)
                    {
                        if(timer >= timeBetweenAttacks)
                        {
                            changeState(STATE_ATTACK);
                            Flip(player.transform.position);
                        }
                    }

                    if (isHurt)
                    {
                        changeState(STATE_HURT);
                        isHurt = false;
                    }
                        
                }
                else
                {
                    // A destroyed target reads as false, which triggers a new search.
                    SelectTarget();
                }
            }
            // Stun and down requests apply even while the animator is in the stun state, but not
            // after death.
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
    void changeState(int state)
    {
        // Skips repeats, so requesting walk every step writes the parameter only on the first.
        if (_currentAnimationState == state) return;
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

    void Flip(Vector3 player)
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
    void FollowPlayer(Vector3 player)
    {
        // is_follow is false while NavStop has disabled the agent, which keeps SetDestination from
        // being called on it; the walk or idle state below still updates.
        if (is_follow)
        {
            if (!is_run_away)
            {
                agent.SetDestination(player);
            }
            else
            {
                // When is_run_away is set, heads for awayPosition instead and, once within the
                // stopping distance of it, clears the flag and sets is_skill.
                agent.SetDestination(awayPosition);
                float _distancerun = Vector3.Distance(transform.position, awayPosition);
                if (_distancerun < agent.stoppingDistance)
                {
                    is_skill = true;
                    is_run_away = false;
                }
            }


            Flip(player);
        }

        // Walk or idle follows _distance to the target measured in FixedUpdate, not the distance
        // to any destination set above.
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
            agent.SetDestination(target);
        }
        Flip(target);
        // Measures its own distance to the wander point, since _distance belongs to the target.
        float distance = Vector3.Distance(transform.position, target);
        if (distance > agent.stoppingDistance)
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
       
            // A point up to 7 units either side in x and 5 in z of the current position, with y
            // set to 0.
            randomPosition = new Vector3(transform.position.x + UnityEngine.Random.Range(-7f, 7f), 0, transform.position.z + UnityEngine.Random.Range(-5f, 5f));
        
       
    }
    void Enemy_Dead()
    {
        is_dead = true;
        changeState(STATE_DIE);
       NavStop();
    }

    public void Hurt(float[] time_damage)
    {
        // time_damage needs at least two entries, with the damage at index 1; blood_hurt is
        // switched on here and not switched off in this class.
        isHurt = true;
        blood_hurt.SetActive(true);
        TakeDamage(time_damage[1]);
    }

    public void Stun(float[] time_damage)
    {
        OnStun();
      // Cancelling first restarts the timer, so a new stun lasts its own duration from now, even
      // if that is shorter than what remained.
      CancelInvoke("OffStun");
      Invoke("OffStun" , time_damage[0]);
    
    }
    void OnStun()
    {
     stun_GO.SetActive(true);
        is_stun = true;
    }
    void OffStun()
    {
        stun_GO.SetActive(false);
        animator.SetTrigger("no_stun");
       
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
        
       // Halves the animation rate and cuts the agent to a sixth of its base speed, for example 6
       // down to 1.
       animator.speed = 0.5f;
        agent.speed = speed / 6f;
 
    }

    void OffSlow()
    {
        slow_GO.SetActive(false);
        animator.speed = 1;
        agent.speed = speed;
        is_slow = false;
    }

    public void Confuse(float[] time_damage)
    {
        OnConfuse();
        // OnConfuse schedules its own OffConfuse after the current attack timer, but this
        // CancelInvoke removes it, so only time_damage[0] sets how long the confusion lasts.
        CancelInvoke("OffConfuse");
        Invoke("OffConfuse", time_damage[0]);
    }

    void OnConfuse()
    {
        // With the Enemy tag, SelectTarget picks the nearest enemy, and trigger_damage_confuse
        // stays on until OffConfuse.
        targetTagType = "Enemy";
        _confuse_GO.SetActive(true);
        trigger_damage_confuse.SetActive(true);
        SelectTarget();
        Invoke("OffConfuse", timer);
    }

    void OffConfuse()
    {
        _confuse_GO.SetActive(false);
        trigger_damage_confuse.SetActive(false);
        targetTagType = "Player";
        SelectTarget();
       
    }

    void TakeDamage(float damage)
    {
        if (damage > 0)
        {
            _health -= damage;
            ShowPointHealth(damage);
            if (_health > 0)
            {
                animator.SetTrigger("damage");
            }
            else
            {
                // is_dead keeps a second lethal hit from repeating the exp, the drop and the
                // Destroy.
                if (!is_dead)
                {
                    // Experience is granted only if the last measured distance to the target is
                    // under 50 units.
                    if (_distance < 50)
                    {
                        LevelCharacter.instance.AddExp(exp);
                    }
                    Enemy_Dead();
                    if (Utils.RandomPercent(100))
                    {
                        DropItem();
                    }

                    Destroy(gameObject, 3f);
                }
            }
        }
    }
    void DropItem()
    {
        if (itemDrop.Length > 0)
        {
            int randomItem = Random.Range(0, itemDrop.Length);
            Spawner.Spawn(itemDrop[randomItem]  , transform.position , Quaternion.identity);
        }
       
  
    }
      void ShowPointHealth(float health)
    {
        // Spawns the damage number at the third child's position, so the object needs at least
        // three children; the amount is carried in the z scale, for example 25 damage gives a
        // scale of 1, 1, 25.
        GameObject point = Instantiate(point_health, gameObject.transform.GetChild(2).gameObject.transform.position, Quaternion.Euler(0, 0, 0)) as GameObject;
        point.transform.localScale = new Vector3(1, 1, health);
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
        // Contact with any of these tags switches FixedUpdate from following to timed attacks.
        if(other.CompareTag("Player") || other.CompareTag("友军") || other.CompareTag("BuildingSystem"))
        {
            isAttack = true;
            Flip(other.transform.position);
        }
    }
    void OnTriggerExit(Collider other)
    {
         if(other.CompareTag("Player") || other.CompareTag("友军")  || other.CompareTag("BuildingSystem"))
        {
            // Any one of these colliders leaving clears isAttack, even if others are still inside.
            isAttack = false; 
        }
    }
    void SelectTarget()
    {
        // Targets are taken from the BuildingSystem tag, or from targetTagType's tag ("Enemy")
        // while confused; targetTagType also picks which nearest helper is used.
        GameObject[] targets = GameObject.FindGameObjectsWithTag(targetTagType == "Player" ? "BuildingSystem" : targetTagType);
        if(targets.Length > 0)
        {
            if (targetTagType == "Player")
            {
                player = Utils.NearestPlayer(transform, targets).transform;
            }
            else
            {
                player = Utils.NearestEnemy(transform, targets).transform;
            }
           
        }
    }
}

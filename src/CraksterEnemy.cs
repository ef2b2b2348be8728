/*
 * Drives a melee enemy that wanders, chases the player inside RangeFollow, attacks at close range,
 * and can block or slide. Each frame, Update measures the distance to the player and steers the
 * NavMeshAgent through FollowPlayer or FollowTarget. It then turns pending one-frame flags (hurt,
 * attack, skill, block, slide) into animator states through changeState, and the last call in a
 * frame wins. FixedUpdate copies the animation that is playing into flags; TakeDamage reads
 * _is_block to ignore hits. The public entry points take an array whose element 0 is a duration
 * and element 1 a damage amount. Death awards exp, may advance a quest, drops an item and removes
 * the object three seconds later.
 */
using UnityEngine;

public class CraksterEnemy : MonoBehaviour {
    /// <summary>
    /// Current health, reset to _health_start in Start. TakeDamage and Pet lower it; RegenHealth
    /// raises it up to the start value.
    /// </summary>
    private float _health = 100;
    public float _health_start = 100;
    /// <summary>
    /// Minimum seconds between distance-triggered attacks. timer counts up in Update and is reset
    /// to zero on each such attack.
    /// </summary>
    public float timeBetweenAttacks = 0.5f;

    /// <summary>
    /// Within this distance the enemy chases the player. Beyond it, up to 100 units, it wanders to
    /// randomPosition; past 100 it destroys itself.
    /// </summary>
    public float RangeFollow = 20f;

    public int exp = 10;
    /// <summary>
    /// Set by TriggerBlockCrakster and cleared by the next Update, which switches to the block
    /// state.
    /// </summary>
    [HideInInspector]
    public bool is_block;

    /// <summary>
    /// Set by TriggerSlideCrakster. Update turns it into the slide animator state and clears it.
    /// </summary>
    [HideInInspector]
    public bool isSlide;

    /// <summary>
    /// Quest advanced by one on death when nonzero. Start forces it to zero when StaticClass.dlc is
    /// true.
    /// </summary>
    public int questid;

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

    /// <summary>
    /// Values written to the animator's integer "state" parameter.
    /// </summary>
    private const int STATE_DOWN = -1;
    private const int STATE_IDLE = 0;
    private const int STATE_WALK = 1;
    private const int STATE_HURT = 2;
    private const int STATE_STUN = 3;
    private const int STATE_DIE = 4;
    private const int STATE_ATTACK = 5;
    private const int STATE_SKILL = 6;
    private const int STATE_BLOCK = 7;
    private const int STATE_SLIDE = 8;
    private bool playerInRange = false;
    private bool isHurt = false;
    private bool _is_stun_anim = false;
    private bool _is_down = false;
    private bool _is_skill = false;
    /// <summary>
    /// Last state passed to changeState, so a repeated request for the same state leaves the
    /// animator untouched.
    /// </summary>
    private int _currentAnimationState = 0;

    /*effect enemy*/
    public GameObject stun_GO;
    public GameObject slow_GO;
    public GameObject fire_GO;

    /*state enemy*/
    bool is_ice;
    bool is_stun;
    bool is_slow;
    bool is_fire;
    bool is_down;
    bool is_skill;
    bool is_attack;
    bool is_follow = false;
    bool is_dead = false;
    bool is_left = false;
    bool is_run_away;
    /// <summary>
    /// Retreat point chosen by RunAway. While is_run_away is set, FollowPlayer heads here instead
    /// of to the player.
    /// </summary>
    Vector3 awayPosition;

    public GameObject point_health;
    Rigidbody rig;
    Enemyhealth enemyhealth;
    /// <summary>
    /// Wander destination, re-rolled every seven seconds by RandomPosition.
    /// </summary>
    Vector3 randomPosition;
    bool is_buff_health;
    /// <summary>
    /// Toggled by Defend and NoDefend. While true, TakeDamage plays a hit effect instead of
    /// lowering health.
    /// </summary>
    bool is_defend = false;
    /// <summary>
    /// True while the animator's "block" state is playing, as sampled in FixedUpdate. It stops
    /// damage the same way is_defend does.
    /// </summary>
    bool _is_block = false;
    /// <summary>
    /// Keeps the low-health skill after a retreat to a single use per enemy.
    /// </summary>
    bool is_first;
    private HandleArchievement m_handle;
    public GameObject objDrop;
    /// <summary>
    /// Item ids that DropItem chooses from at random.
    /// </summary>
    public int[] id;
    void Start() {
        if (StaticClass.dlc) {
            questid = 0;
        }
        is_follow = true;
        _health = _health_start;
        player = GameObject.FindGameObjectWithTag("Player").transform;
        enemyhealth = gameObject.transform.GetChild(0).gameObject.GetComponent<Enemyhealth>();
        animator = GetComponent<Animator>();
        rig = GetComponent<Rigidbody>();
        agent = GetComponent<NavMeshAgent>();
        // Rotation stays fixed at the 35 degree tilt set below. Facing is shown instead by
        // mirroring localScale.x in Flip.
        agent.updateRotation = false;
        // Base speed, kept so OffSlow can restore it and Slide can scale from it.
        speed = agent.speed;
        transform.rotation = Quaternion.Euler(35f, 0, 0);
        // Picks a first wander point at once and a new one every 7 seconds.
        InvokeRepeating("RandomPosition", 0, 7);

    }

    void Update() {
        // A frozen, stunned or dead enemy skips movement, attacks and flag handling entirely, and
        // its attack timer does not advance.
        if (!is_dead && !is_ice && !is_stun) {
            if (player) {
                timer += Time.deltaTime;
                // _distance is also read by FollowPlayer and by the slide key check below.
                _distance = Vector3.Distance(transform.position, player.position);
                if (_distance <= RangeFollow) {
                    FollowPlayer(player.position);
                } else if (_distance > 100) {
                    Destroy(gameObject);
                } else {
                    FollowTarget(randomPosition);
                }
                // Attack reach is the agent's stopping distance plus 0.5. For example, with
                // stoppingDistance 2 an attack starts at 2.5 units once 0.5 seconds have passed
                // since the last one.
                if (_distance <= agent.stoppingDistance + 0.5f && timer >= timeBetweenAttacks) {
                    timer = 0;
                    changeState(STATE_ATTACK);

                }
                // Each pending flag is cleared after use. Every changeState call overwrites the
                // animator parameter, so later checks win within a frame: a slide request
                // overrides block, skill, attack, hurt and the walk or idle state set above.
                if (isHurt) {
                    changeState(STATE_HURT);
                    isHurt = false;
                }
                if (is_attack) {
                    changeState(STATE_ATTACK);
                    is_attack = false;
                }
                if (is_skill) {
                    changeState(STATE_SKILL);
                    is_skill = false;
                }
                if (is_block) {
                    changeState(STATE_BLOCK);
                    is_block = false;
                }
                if (isSlide) {
                    changeState(STATE_SLIDE);
                    isSlide = false;
                }
                // While is_slide is on, the enemy is pushed sideways each frame on top of the
                // agent's movement.
                if (is_slide) {
                    Slide();
                }

            } else {
                // Losing the player reference removes the enemy.
                Destroy(gameObject);

            }
        }
        // Space (player one's back attack) makes a live, free crakster that is chasing the player
        // slide.
        if (!is_dead && !is_ice && !is_stun && _distance <= RangeFollow && Input.GetKeyDown(KeyCode.Space)) {
            changeState(STATE_SLIDE);
            
        }
    }
    void FixedUpdate() {

        // Animator state names are sampled on layer 0 each physics step. Only _is_block feeds
        // damage handling in this class.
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
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("block")) {
            _is_block = true;
        } else {
            _is_block = false;
        }


    }

    void changeState(int state) {
        // A second request for the current state returns here without setting the parameter again.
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
                animator.SetInteger("state", STATE_SKILL);
                break;
            case STATE_BLOCK:
                animator.SetInteger("state", STATE_BLOCK);
                break;
            case STATE_SLIDE:
                animator.SetInteger("state", STATE_SLIDE);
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
    /// Faces the sprite toward a point by mirroring the x scale at 1.2. is_left records that the
    /// point lies to the left, and RunAway and Slide later steer by it.
    /// </summary>
    void Flip(Vector3 player) {
        if (transform.position.x > player.x) {
            is_left = true;
            transform.localScale = new Vector3(-1.2f, 1.2f, 1.2f);

        } else {
            is_left = false;
            transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }

    }

    /// <summary>
    /// Same as Flip, but always faces the current player.
    /// </summary>
    void FlipAttack() {

        if (transform.position.x > player.transform.position.x) {
            is_left = true;
            transform.localScale = new Vector3(-1.2f, 1.2f, 1.2f);

        } else {
            is_left = false;
            transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }

    }
    /// <summary>
    /// The destination is the player unless a retreat is pending; in that case the agent goes to
    /// awayPosition first.
    /// </summary>
    void FollowPlayer(Vector3 player) {
        if (is_follow && agent.isActiveAndEnabled) {
            if (!is_run_away) {
                agent.SetDestination(player);
            } else {

                agent.SetDestination(awayPosition);
                float distance = Vector3.Distance(transform.position, awayPosition);
                // Arriving within stoppingDistance + 0.5 of the retreat point ends the retreat. If
                // health is then below a fifth of the start value (under 20 of 100), the one-time
                // skill is queued for Update.
                if (distance < agent.stoppingDistance + 0.5f) {
                    if (_health < _health_start / 5 && !is_first) {
                        is_skill = true;
                        is_first = true;
                    }
                    is_run_away = false;
                }
            }

            Flip(player);
        }

        // Walk or idle is chosen from the distance to the player, even during a retreat.
        if (_distance > agent.stoppingDistance) {
            changeState(STATE_WALK);
        } else {
            changeState(STATE_IDLE);
        }

    }

    /// <summary>
    /// Wander movement. Facing and walk or idle are judged against the target point, and steering
    /// happens only while the agent is enabled.
    /// </summary>
    void FollowTarget(Vector3 target) {
        if (is_follow && agent.isActiveAndEnabled) {
            agent.SetDestination(target);
        }

        Flip(target);
        float distance = Vector3.Distance(transform.position, target);
        if (distance > agent.stoppingDistance) {
            changeState(STATE_WALK);
        } else {
            changeState(STATE_IDLE);
        }


    }
    void RandomPosition() {
        // New point within 7 units on x and 5 on z of the current position, with y set to 0.
        randomPosition = new Vector3(transform.position.x + Random.Range(-7f, 7f), 0, transform.position.z + Random.Range(-5f, 5f));
    }
    /// <summary>
    /// Disables navigation; movement stays off until NavResume is called.
    /// </summary>
    void Enemy_Hurt() {
        changeState(STATE_HURT);
        NavStop();
    }

    void Enemy_Dead() {
        // The object is removed 3 seconds later, and the rest of this method still runs in this
        // frame.
        Destroy(gameObject, 3);
        Utils.UnlockStory(6);
        if (questid != 0) {
            DataQuestConver.instance.ProcessQuest(questid, 1);
        }
        // is_dead stops Update's logic and keeps Pet and TakeDamage from calling this method
        // again.
        is_dead = true;
        changeState(STATE_DIE);
        LevelCharacter.instance.AddExp(exp);
        m_handle = FindObjectOfType<HandleArchievement>();
        if (m_handle) {
            m_handle.OnGameStateChange(EClientGameState.NEW_ACHIEVEMENT_1_5);
        }
        DropItem();
        NavStop();

    }

    /// <summary>
    /// Element 1 is the damage. Random.Range(0, 3) returns 0, 1 or 2, so the hurt animation is
    /// queued one time in three, and every hit starts a retreat away from the side last faced.
    /// </summary>
    public void Hurt(float[] time_damage) {
        if (Random.Range(0, 3) == 1) {
            isHurt = true;
        }
        RunAway(is_left);
        TakeDamage(time_damage[1], true);
    }

    /// <summary>
    /// Handled here exactly like an ordinary hit.
    /// </summary>
    public void Stun(float[] time_damage) {
        Hurt(time_damage);
    }

    void OnStun() {
        // Setting is_stun halts Update until OffStun clears it.
        stun_GO.SetActive(true);
        is_stun = true;
    }

    void OffStun() {
        stun_GO.SetActive(false);
        is_stun = false;
        animator.SetTrigger("no_stun");
    }

    /// <summary>
    /// Element 0 is the duration in seconds. Cancelling a pending OffSlow first makes a repeated
    /// slow restart the timer instead of ending early.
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
        // Agent speed drops to a sixth (3.6 becomes 0.6) while the animation plays at half speed.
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
    /// Applies element 1 as damage directly, without the defend and block checks of TakeDamage.
    /// </summary>
    public void Pet(float[] time_damage) {
        if (time_damage[1] > 0) {
            _health = _health - time_damage[1];
            ShowPointHealth(time_damage[1]);
            animator.SetTrigger("damage");
            if (_health <= 0 && !is_dead) {
                Enemy_Dead();
            }
        }
    }
    /// <summary>
    /// Defend or a playing block animation turns the hit into a hit effect with no damage. A zero
    /// or negative amount instead shows a 0 marker and heals 5 percent of the start health.
    /// </summary>
    private void TakeDamage(float damage, bool is_down_skill) {
        if (!is_defend && !_is_block) {
            if (damage > 0) {
                _health = _health - damage;
                ShowPointHealth(damage);
                BloodHurt();
                // The bar receives the remaining fraction; for example, 60 of 100 gives 0.6.
                enemyhealth.HealthEnemyUpdate(_health / _health_start);
                animator.SetTrigger("damage");
                if (_health <= 0 && !is_dead) {
                    Enemy_Dead();
                }
            } else {
                ShowPointHealth(0);
                RegenHealth();
            }

        } else {
            HitHurt();
        }
    }
    void DropItem() {
        // Spawns the drop at the enemy's position, gives it a random id from id and an amount of
        // 3, then activates it.
        GameObject item = Instantiate(objDrop, transform.position, Quaternion.identity) as GameObject;
        CreateItem createItem = item.GetComponent<CreateItem>();
        createItem.id = id[Random.Range(0, id.Length)];
        createItem.amount = 3;
        item.SetActive(true);
    }
    void ShowPointHealth(float health) {
        // The marker spawns at the position of child index 2 and carries the amount in its z
        // scale.
        GameObject point = Instantiate(point_health, gameObject.transform.GetChild(2).gameObject.transform.position, Quaternion.Euler(0, 0, 0)) as GameObject;
        point.transform.localScale = new Vector3(1f, 1f, health);

    }

    public void NavStop() {
        // Besides stopping the agent, this makes FollowPlayer and FollowTarget skip
        // SetDestination.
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
    /// Picks a point 3 units away on x, opposite the side last faced in Flip, with a random z shift
    /// of up to 5. For example, facing right from x=10 gives x=7.
    /// </summary>
    void RunAway(bool direction_left) {
        if (!direction_left) {
            awayPosition = new Vector3(transform.position.x - 3, 0, transform.position.z + Random.Range(-5f, 5f));
        } else {
            awayPosition = new Vector3(transform.position.x + 3, 0, transform.position.z + Random.Range(-5f, 5f));
        }
        is_run_away = true;
    }

    /// <summary>
    /// Adds a twentieth of the start health, capped at the start value. With a start of 100, 83
    /// becomes 88 and 97 becomes 100.
    /// </summary>
    public void RegenHealth() {
        if (_health + (_health_start / 20) < _health_start) {
            _health += (_health_start / 20);
        } else {
            _health = _health_start;
        }
        enemyhealth.HealthEnemyUpdate(_health / _health_start);
    }



    public void Defend() {
        is_defend = true;


    }

    public void NoDefend() {
        is_defend = false;
    }


     
    /// <summary>
    /// OnSlide and OffSlide bracket the sliding movement that Update runs through Slide.
    /// </summary>
    void OnSlide() {
        is_slide = true;
    }

    void OffSlide() {
        is_slide = false;
    }
    /// <summary>
    /// Each frame the target is 5 units ahead on x in the facing direction, so the enemy keeps
    /// moving at three times its base speed until is_slide is cleared. A base speed of 2 gives 6
    /// units per second.
    /// </summary>
    void Slide() {
        if (!is_left) {
            gameObject.transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x + 5, transform.position.y, transform.position.z), speed*3 * Time.deltaTime);
        } else {
            gameObject.transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x - 5, transform.position.y, transform.position.z), speed*3 * Time.deltaTime);
        }

    }

    [HideInInspector]
    public bool slide;
    bool is_slide;
    /// <summary>
    /// Also plays a slash effect, then activates the first inactive entry among blood_GO 0 to 3.
    /// When all four are active, no new one is shown.
    /// </summary>
    void BloodHurt() {
        SlashHurt();
        if (!blood_GO[0].activeSelf) {
            blood_GO[0].SetActive(true);
        } else if (!blood_GO[1].activeSelf) {
            blood_GO[1].SetActive(true);
        } else if (!blood_GO[2].activeSelf) {
            blood_GO[2].SetActive(true);
        } else if (!blood_GO[3].activeSelf) {
            blood_GO[3].SetActive(true);
        }

    }
    public GameObject[] blood_GO;
    public GameObject[] slash_GO;
    void SlashHurt() {
        // An empty slash_GO skips the effect; otherwise the first inactive entry among 0 to 3 is
        // shown.
        if (slash_GO.Length > 0) {
            if (!slash_GO[0].activeSelf) {
                slash_GO[0].SetActive(true);
            } else if (!slash_GO[1].activeSelf) {
                slash_GO[1].SetActive(true);
            } else if (!slash_GO[2].activeSelf) {
                slash_GO[2].SetActive(true);
            } else if (!slash_GO[3].activeSelf) {
                slash_GO[3].SetActive(true);
            }
        }

    }

    public GameObject[] hit_GO;
    void HitHurt() {

        // Used when defend or block absorbs a hit. The first inactive entry among hit_GO 0 to 3 is
        // activated.
        if (hit_GO.Length > 0) {
            if (!hit_GO[0].activeSelf) {
                hit_GO[0].SetActive(true);
            } else if (!hit_GO[1].activeSelf) {
                hit_GO[1].SetActive(true);
            } else if (!hit_GO[2].activeSelf) {
                hit_GO[2].SetActive(true);
            } else if (!hit_GO[3].activeSelf) {
                hit_GO[3].SetActive(true);
            }
        }

    }

}

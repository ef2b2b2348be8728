/*
 * Drives a roaming ranged enemy on a NavMeshAgent. It keeps to one side of the player, shoots
 * arrows at a target set by its child trigger, and reacts to damage, slow and death. Each Update
 * measures the player distance and picks the nearer of two points 12 units left or right of the
 * player. It walks there, or to randomPosition within 6 units, unless is_attack is set.
 * RavenTriggerAttack writes is_attack and bodyTarget from outside, and attacks start when the
 * shared timer reaches timeBetweenAttacks. Enemy_Dead runs once to handle quest, experience,
 * drops, achievement and a FixedUpdate knockback before a delayed destroy.
 */
using System;
using UnityEngine;

public class RavenEnemy : MonoBehaviour
{
    const int STATE_IDLE = 0;
    const int STATE_WALK = 1;
    const int STATE_HURT = 2;
    const int STATE_DIE = 4;
    const int STATE_ATTACK = 5;
    public float _health_start = 100f;
    private float _health;
    [Space]
    public float timeBetweenAttacks = 1f;
    public int health_down = 10;
    public float RangeFollow = 20f;
    /// <summary>
    /// Item ids for DropItemEquip, which picks one at random.
    /// </summary>
    private int[] idItemEquip = { 2003, 2004 };
    Transform player;
    /// <summary>
    /// The chase point that ComparePositon picks on each frame when not attacking.
    /// </summary>
    Vector3 player_shoot;
    Animator animator;
    NavMeshAgent agent;


    /// <summary>
    /// Distance to the player from the last Update that ran; Enemy_Dead reads this cached value,
    /// which does not refresh while Update is skipped for stun or ice.
    /// </summary>
    private float _distance;
    /// <summary>
    /// Seconds since the last attack start. It grows on every running frame, including while
    /// walking, so the first attack after a target enters can start at once.
    /// </summary>
    private float timer;

    public GameObject stun_GO;
    public GameObject slow_GO;
    public GameObject fire_GO;

    bool is_ice;
    bool is_stun;
    bool is_slow;
    bool is_fire;
    bool is_down;
    public bool is_attack;
    bool is_follow;
    bool is_dead;
    bool state_angry = false;

    public bool is_run_away_character = false;
    bool is_left;
    bool is_run_away;
    Vector3 awayPosition;
    public GameObject point_health;
    Vector3 randomPosition;

    float timer_walk;
    /// <summary>
    /// Agent speed cached in Start; OnSlow and OffSlow both compute from it, so slows do not
    /// compound.
    /// </summary>
    float speed;

    bool player_in_range;
    bool isHurt;
    bool _is_stun_anim;
    bool _is_down;

    public GameObject arrow_go;
    public Vector3 bodyTarget;
    public int exp;

    private sound_fx_enemy sound_fx;
    private HandleArchievement m_handle;
    private int _currentAnimationState;
    /// <summary>
    /// True while animator layer 0 plays "attack_1"; FlipTarget leaves the facing alone during that
    /// time.
    /// </summary>
    private bool is_shoot = false;
    public bool is_3_arrow = false;
    /// <summary>
    /// Knockback step vector and its remaining time; Enemy_Dead sets them and FixedUpdate uses them
    /// up.
    /// </summary>
    private Vector3 force;
    private float timerForce;
    public GameObject objDrop;
    public int[] id;


    public GameObject[] blood_GO;
    public int questid;

    private void Start()
    {
        // With StaticClass.dlc set, questid becomes 0, which makes Enemy_Dead skip quest
        // reporting.
        if(StaticClass.dlc)
        {
            questid = 0;
        }
        sound_fx = GetComponent<sound_fx_enemy>();
        is_follow = true;
        _health = _health_start;
        player = GameObject.FindGameObjectWithTag("Player").transform;
        animator = GetComponent<Animator>();

        agent = GetComponent<NavMeshAgent>();
        // The agent's rotation updates are switched off. Rotation stays fixed at 35 degrees on x,
        // and facing is done by flipping the x scale.
        agent.updateRotation = false;

        // Base speed kept so OffSlow can restore it.
        speed = agent.speed;
        transform.rotation = Quaternion.Euler(35, 0, 0);
    }

    private void Update()
    {
        // While dead, frozen or stunned, no movement, attack timing or hurt state happens here;
        // FixedUpdate still runs.
        if (!is_dead && !is_ice && !is_stun)
        {
            if (player)
            {
                timer += Time.deltaTime;
                _distance = Vector3.Distance(transform.position, player.position);

                // At distance 4 the enemy counts as in range and heads to randomPosition. At 15
                // with RangeFollow 20 it chases the side point. At 25 it sets no new state, and
                // beyond 100 it destroys itself.
                if (_distance < 6)
                {
                    player_in_range = true;
                }
                else
                {
                    player_in_range = false;

                    if (_distance > 100) {
                        Destroy(gameObject);
                    }
                }
                if (!is_attack)
                {
                    ComparePositon();
                    if (player_in_range)
                    {
                        FollowTarget(randomPosition);
                    }
                    else if (_distance <= RangeFollow)
                    {
                        FollowPlayer(player_shoot);
                    }
                }
                else
                {
                    // Once the state is already attack, changeState returns at once, so later
                    // passes only reset the timer.
                    if (timer >= timeBetweenAttacks)
                    {
                        changeState(STATE_ATTACK);
                        timer = 0f;
                    }
                }


                // This runs after the attack step, so a hurt request replaces the attack state in
                // the same frame.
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

    private void FixedUpdate() {
        // Time.deltaTime gives the fixed step here. With a 0.02 s step, the 0.05 s timer runs
        // three steps (0.05, 0.03, 0.01), each moving the enemy by the unit vector force in local
        // space.
        if(timerForce > 0) {
            timerForce -= Time.deltaTime;
            transform.Translate(force);
        }

        // Tracks whether the shooting clip is playing; FlipTarget reads this flag.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("attack_1")) {
            is_shoot = true;
        } else {
            is_shoot = false;
        }
    }


    private void changeState(int state)
    {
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
            case STATE_HURT:
                animator.SetInteger("state", STATE_HURT);
                break;
        }
        _currentAnimationState = state;
    }

    public void Flip()
    {
        if (!is_dead)
        {
            // Faces bodyTarget even mid-shot, unlike FlipTarget.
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
    }

    public void FlipTarget(Vector3 targetPosition) {
        if (!is_shoot && !is_dead) {
            if (transform.position.x > targetPosition.x) {
                is_left = true;
                transform.localScale = new Vector3(-1.2f, 1.2f, 1.2f);
            } else {
                is_left = false;
                transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            }
        }
    }

    /// <summary>
    /// With is_3_arrow, adds two arrows offset on z: a bodyTarget of (10, 1, 5) also gives (10, 1,
    /// 2) and (10, 1, 8).
    /// </summary>
    public void ShootArrow() {
        ArrowSingle(bodyTarget);
        if (is_3_arrow) {
            Vector3 middle_top_1 = bodyTarget - new Vector3(0, 0, 3);
            ArrowSingle(middle_top_1);
            Vector3 middle_top_2 = bodyTarget - new Vector3(0, 0, -3);
            ArrowSingle(middle_top_2);
        }
    }


    private void ArrowSingle(Vector3 targer_shoot) {
        // The direction is measured from the first child, which is the spawn point. Arrows always
        // fly at speed 50 whatever the distance, and a target at the spawn point normalizes to
        // zero velocity.
        Vector3 direction = targer_shoot - gameObject.transform.GetChild(0).gameObject.transform.position;

        GameObject new_arrow_GO = Spawner.Spawn(arrow_go, gameObject.transform.GetChild(0).gameObject.transform.position, Quaternion.identity);

        new_arrow_GO.transform.LookAt(targer_shoot);
        // Copies the enemy's x scale (±1.2 after flipping) so the sprite matches the facing.
        new_arrow_GO.transform.localScale = new Vector3(gameObject.transform.localScale.x, 1f, 1f);
        new_arrow_GO.GetComponent<Rigidbody>().velocity = Vector3.Normalize(direction) * 50;
    }

    private void FollowPlayer(Vector3 player1)
    {
        // Destination and facing update only while following is on and the agent is active;
        // NavStop turns both off.
        if (is_follow && agent.isActiveAndEnabled)
        {
            agent.SetDestination(player1);
            FlipTarget(player1);
        }
        // The walk state depends on the distance to the player, not the distance to the
        // destination point.
        if (_distance > agent.stoppingDistance)
        {
            changeState(STATE_WALK);
        }
    }

    private void FollowTarget(Vector3 target)
    {
        if (is_follow && agent.isActiveAndEnabled)
        {
            agent.SetDestination(target);
        }
        // Unlike FollowPlayer, this faces the target even when following is off, and it checks the
        // distance to the target itself.
        FlipTarget(target);
        float distance = Vector3.Distance(transform.position, target);
        if (distance > agent.stoppingDistance)
        {
            changeState(STATE_WALK);
        }
    }

    private void ComparePositon()
    {
        float distance_player_right, distance_player_left;

        Vector3 player_right = new Vector3(player.position.x + 12, player.position.y, player.position.z);

        Vector3 player_left = new Vector3(player.position.x - 12, player.position.y, player.position.z);
        distance_player_right = Vector3.Distance(player_right, gameObject.transform.position);
        distance_player_left = Vector3.Distance(player_left, gameObject.transform.position);

        // With the player at x 0 and the enemy at x 5, the right point (x 12) is 7 away and the
        // left (x -12) is 17, so the right point wins; a tie picks the left point.
        if (distance_player_right < distance_player_left)
        {
            player_shoot = new Vector3(player.position.x + 12, player.position.y, player.position.z);
        }
        else
        {

            player_shoot = new Vector3(player.position.x - 12, player.position.y, player.position.z);
        }
    }

    private void Enemy_Attack()
    {

        timer = 0;
        changeState(STATE_ATTACK);

    }

    private void Enemy_Hurt()
    {
        changeState(STATE_HURT);
    }

    private void Enemy_Dead()
    {
        // The removal is scheduled 3 s ahead, which leaves time for the death animation, the
        // knockback and the Untagged call.
        Destroy(gameObject, 3f);

        Utils.UnlockStory(1);

        timerForce = 0.05f;

        // Unit vector from the player to the enemy, so FixedUpdate pushes the enemy away; if the
        // two positions match, it is zero.
        force = Vector3.Normalize(transform.position - player.position);
        if (questid != 0) {
            DataQuestConver.instance.ProcessQuest(questid, 1);
        }
        // TakeDamage and Pet check this flag, so the death path runs once.
        is_dead = true;
        changeState(STATE_DIE);

        // Experience is added only within 50 units.
        if (_distance < 50f)
        {
            LevelCharacter.instance.AddExp(exp);
        }

        animator.SetTrigger("damage");

        // Drops either one equipment item (when RandomPercent(7) passes and
        // StaticClass.currentLevel is below 5) or a regular drop, never both.
        if (Utils.RandomPercent(7) && StaticClass.currentLevel < 5) {
            DropItemEquip(1);
        } else {
            DropItem();
        }

        // The achievement handler is searched for on each death; if none exists, the step is
        // skipped.
        m_handle = FindObjectOfType<HandleArchievement>();

        if (m_handle) {
            m_handle.OnGameStateChange(EClientGameState.NEW_ACHIEVEMENT_1_4);
        }

        // Clears the tag one second after death, before the three-second destroy.
        Invoke("Untagged", 1f);
    }

    private void Untagged() {
        gameObject.tag = "Untagged";
    }

    public void Hurt(float[] time_damage)
    {
        // Random.Range with ints excludes the upper bound, so this yields 0 or 1: a one-in-two
        // chance of the hurt state, while the damage always applies.
        if (UnityEngine.Random.Range(0, 2) == 1)
        {
            isHurt = true;
        }
        TakeDamage(time_damage[1]);
    }

    /// <summary>
    /// Stun and Confuse go through the same path as Hurt.
    /// </summary>
    public void Stun(float[] time_damage)
    {
        Hurt(time_damage);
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

    /// <summary>
    /// Slow deals no damage; index 0 is the duration in seconds. Restarting the OffSlow invoke lets
    /// a new slow extend the effect: slows of 3 s at t 0 and 3 s at t 2 end at t 5.
    /// </summary>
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
        // A speed of 6 becomes 1; because it is computed from the cached speed, repeated slows
        // keep it at 1.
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
        Hurt(time_damage);
    }

    /// <summary>
    /// Like TakeDamage but without blood marks; the damage trigger fires even on the killing hit.
    /// </summary>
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

    private void TakeDamage(float damage)
    {
        // Zero or negative damage is ignored entirely.
        if (damage > 0)
        {
            _health = _health - damage;

            BloodHurt();

            ShowPointHealth(damage);

            animator.SetTrigger("damage");

            if (_health <= 0 && !is_dead)
            {
                Enemy_Dead();
            }
        }
    }

    private void DropItem()
    {
        GameObject new_item = Instantiate(objDrop, transform.position, Quaternion.identity) as GameObject;
        CreateItem new_item_script = new_item.GetComponent<CreateItem>();
        // id must hold at least one entry; the chosen id drops with amount 3.
        new_item_script.id = id[UnityEngine.Random.Range(0, id.Length)];
        new_item_script.amount = 3;
        // The item fields are set before the object is activated.
        new_item.SetActive(true);
    }

    private void DropItemEquip(int amount)
    {
        if (idItemEquip.Length > 0)
        {
            // Placed at height y 0, below the enemy's position.
            GameObject new_item = Instantiate(objDrop, new Vector3(transform.position.x, 0f, transform.position.z), Quaternion.identity) as GameObject;
            CreateItem new_item_script = new_item.GetComponent<CreateItem>();
            new_item_script.id = idItemEquip[UnityEngine.Random.Range(0, idItemEquip.Length)];
            new_item_script.amount = amount;
            new_item.SetActive(true);
        }
    }

    private void ShowPointHealth(float health)
    {
        GameObject new_point_health = Instantiate(point_health, gameObject.transform.GetChild(2).gameObject.transform.position, Quaternion.Euler(0, 0, 0)) as GameObject;
        new_point_health.transform.localScale = new Vector3(1f, 1f, health);
    }


    public void NavStop()
    {
        // Disables the agent and following together; FollowPlayer and FollowTarget check both
        // before setting a destination.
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

    private void BloodHurt() {
        // Activates the first inactive object among the first four blood objects and does nothing
        // once all four are active. Each active one causes the next index to be read, so a
        // non-empty array needs four entries.
        if (blood_GO.Length > 0) {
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
    }
}

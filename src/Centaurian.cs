/*
 * Drives one enemy creature in Unity. It picks a target by tag and cycles through three timed
 * behaviours: approach, chase and attack, and wander. Each behaviour becomes a NavMeshAgent
 * destination and an integer "state" parameter on the Animator. Timers started in Start run the
 * behaviour cycle, pick a new wander point every 10 seconds and fire a 4-second speed boost every
 * 10 seconds. FixedUpdate copies the Animator's current clip back into the stunned, attacking and
 * dying flags that Update checks before moving. Effects arrive through public methods that take a
 * float array, with index 0 a duration and index 1 a damage amount; health at zero grants rewards,
 * drops loot and destroys the object after a delay.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class Centaurian : MonoBehaviour, InterfaceAI.AIStateInterface
{
    /// <summary>
    /// Tag used by OnTriggerEnter and SelectTarget; Confuse(float) switches it to "Enemy", and
    /// ResetState sets it to "Player" whatever the inspector value was.
    /// </summary>
    public string targetTagType = "Player";
    public bool isAttackDefense = false;
    //convert States to Cons
    private const int STATE_IDLE = 0;
    private const int STATE_WALK = 1;
    private const int STATE_HURT = 2;
    private const int STATE_STUN = 3;
    private const int STATE_DIE = 4;
    private const int STATE_ATTACK = 5;
    private const int STATE_SKILL = 7;


    /// <summary>
    /// While this is null, Update walks back to startPos and destroys the object once it is within
    /// 5 units.
    /// </summary>
    public Transform target;
    NavMeshAgent agent;
    Animator animator;
    //code for wander
    public float speed = 3f;
    public float patrolRadius = 5f;
    public float chaseRadius = 8f;
    public float attackRange = 2f;
    /// <summary>
    /// RandomTarget sets only x and z, so y keeps its default of 0, and Update's distance check
    /// against this point includes the y difference.
    /// </summary>
    private Vector3 randomPosition;
    private GameObject StunEffect;
    public int startHealth;
    /// <summary>
    /// Stored as a float so Pet can subtract fractional damage; dividing by the int startHealth is
    /// float division, e.g. 30 / 100 gives 0.3 for the health bar.
    /// </summary>
    private float currentHealth;
    public int damage;


    private bool isLeft, isWalk, isHurt, isAttack;
    /// <summary>
    /// One-shot attack request set by the trigger callbacks and consumed by the next Update that
    /// has a target.
    /// </summary>
    bool is_attack;
    bool isDie = false;
    bool isSelectTarget = false;
    public GameObject stunSprite, confuseSprite, slowSprite;
    bool isStunned, isSlow, isConfuse;
    float ranTargetDistance, distance;
    public float timeOfState;
    bool isSkill = false;
    /// <summary>
    /// Starts at STATE_IDLE's value, so a first changeState(STATE_IDLE) is ignored.
    /// </summary>
    int _currentAnimationState = 0;

    bool is_hurt;
    /// <summary>
    /// Starts false, so MoveToDestination never calls SetDestination until NavResume has run.
    /// </summary>
    bool is_nav;
    Vector3 startPos;
    public int exp;
    private Enemyhealth enemyhealth;

    public GameObject point_health;


    //check state Random Behaviour Tree for Decicion
    private bool isBehaviour1;
    private bool isBehaviour2;
    private bool isBehaviour3;

    float distanceStartPos;
    /// <summary>
    /// Latch set once the creature is more than 100 units from startPos; Update clears it only
    /// after it walks back within 20 units.
    /// </summary>
    bool isFarAway = false;

    bool is_stun;

    /// <summary>
    /// Grows only on frames with a target, so the hurt animation is requested at most once every 2
    /// seconds however often Hurt is called.
    /// </summary>
    float timerHurt;
    public GameObject smoke_magic;
    private HandleArchievement m_handle;
    //loot Item
    public GameObject objDrop;

    /// <summary>
    /// Equipment ids for the rare drop; DropItemEquip picks one at random.
    /// </summary>
    int[] idItemEquip = { 2007, 3001 };
    public int[] id;

    //effect 
    public GameObject stun_GO;
    public GameObject slow_GO;
    public GameObject[] blood_GO;
    public GameObject[] slash_GO;
    public int questid;


    void Start()
    {
        if (StaticClass.dlc)
        {
            questid = 0;
        }
        // Child 0 must carry Enemyhealth, otherwise the health-bar updates in TakeDamage and Pet
        // have no component to call.
        enemyhealth = gameObject.transform.GetChild(0).gameObject.GetComponent<Enemyhealth>();

        animator = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();
        // Facing is handled by the sign of localScale.x in MoveToDestination, so the agent must
        // not rotate the transform, which is given a fixed 35° x tilt below.
        agent.updateRotation = false;
        agent.speed = speed;
        currentHealth = startHealth;
        startPos = transform.position;
        transform.rotation = Quaternion.Euler(35, 0, 0);
        // In defense mode the parent becomes the target, and the creature is then detached so it
        // moves independently in world space.
        if (isAttackDefense)
        {
            target = transform.parent;
            this.transform.parent = null;
        }
        else
        {
            SelectTarget();
        }
        // RandomTarget runs immediately so a wander point exists from the start; TurnSkill first
        // fires after 10 seconds.
        InvokeRepeating("RandomTarget", 0, 10);
        InvokeRepeating("TurnSkill", 10, 10);
        Invoke("Behaviour1", 0);
    }

    void Behaviour1()//Move Random Around
    {
        isBehaviour1 = true;
        isBehaviour2 = false;
        isBehaviour3 = false;
        Invoke("Behaviour2", 3.0f);
    }

    void Behaviour2()//found Player and Run
    {
        isBehaviour1 = false;
        isBehaviour2 = true;
        isBehaviour3 = false;
        Invoke("Behaviour3", 5.0f);
    }

    void Behaviour3()//Move Random But Stand.
    {
        isBehaviour1 = false;
        isBehaviour2 = false;
        isBehaviour3 = true;
        Invoke("Behaviour1", 1.0f);
    }


    /// <summary>
    /// Picks a point in a square of side 2 * patrolRadius around the current position; with
    /// patrolRadius 5 at x = 2, the new x lies between -3 and 7.
    /// </summary>
    void RandomTarget()
    {
        randomPosition.x = transform.position.x + UnityEngine.Random.Range(-patrolRadius, patrolRadius);
        randomPosition.z = transform.position.z + UnityEngine.Random.Range(-patrolRadius, patrolRadius);
    }

    /// <summary>
    /// While the timed skill is active, touching a target switches straight to the skill state;
    /// otherwise it only flags an attack for Update.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(targetTagType) || other.CompareTag("友军"))
        {
            if (!isStunned)
            {
                if (!isSkill)
                {
                    is_attack = true;
                }
                else
                {
                    changeState(STATE_SKILL);
                }
            }
        }
    }

    /// <summary>
    /// Runs every physics step during the overlap, so a DefenseSystem object keeps requesting
    /// attacks for as long as the creature touches it.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("DefenseSystem"))
        {
            if (!isStunned && !isSkill)
            {
                is_attack = true;
            }
        }
    }


    /// <summary>
    /// Faces the sprite by comparing x only: a destination to the left gives scale x -1.2. The
    /// agent is moved only when navigation is enabled, and never while attacking or dead.
    /// </summary>
    void MoveToDestination(Vector3 pos)
    {
        if (!isAttack && !isDie)
        {
            if (transform.position.x > pos.x)
            {
                isLeft = true;
                transform.localScale = new Vector3(-1.2f, 1.2f, 1.2f);
            }
            else
            {
                isLeft = false;
                transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            }
            if (is_nav && agent.isActiveAndEnabled)
            {
                agent.SetDestination(pos);
            }
        }
    }


    /// <summary>
    /// changeState takes effect at once, so later calls in the same frame win. The hurt, attack,
    /// skill and stun requests near the end therefore override the state the behaviour branch
    /// chose.
    /// </summary>
    void Update()
    {
        distanceStartPos = Vector3.Distance(transform.position, startPos);
        if (distanceStartPos > 100f && !isFarAway)
        {
            isFarAway = true;
        }
        // While stunned or dead nothing here runs, including the walk home and self-destroy when
        // there is no target.
        if (!isDie && !isStunned)
        {
            if (target)
            {
                distance = Vector3.Distance(transform.position, target.position);
                if (!isFarAway)
                {
                    if (isBehaviour1)
                    {

                        // Beyond 5 units the creature heads for a point past the target. Within 5
                        // units this branch does nothing and the previous animation state stays.
                        if (distance > 5)
                        {
                            Vector3 dirFromTarget = Vector3.Normalize(transform.position - target.position);
                            // dirFromTarget points from the target toward this creature, so pos lies
                            // 30 units past the target on its far side. For example, with the
                            // creature at x=0 and the target at x=10, pos is at x=40.
                            Vector3 pos = target.position - dirFromTarget * 30;
                            changeState(STATE_WALK);
                            MoveToDestination(pos);
                        }
                    }

                    if (isBehaviour2)
                    {

                        // With attackRange 2, a target 1.5 units away gets an attack, and one 3
                        // units away is chased.
                        if (distance < attackRange)
                        {
                            changeState(STATE_ATTACK);
                        }
                        else
                        {
                            changeState(STATE_WALK);
                            MoveToDestination(target.position);
                        }
                    }

                    if (isBehaviour3)
                    {
                        ranTargetDistance = Vector3.Distance(transform.position, randomPosition);
                        if (ranTargetDistance > 1)
                        {
                            changeState(STATE_WALK);

                            if (transform.position.x > randomPosition.x)
                            {
                                isLeft = true;
                                transform.localScale = new Vector3(-1.2f, 1.2f, 1.2f);
                            }
                            else
                            {
                                isLeft = false;
                                transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                            }
                            MoveToDestination(randomPosition);
                        }
                        else
                        {
                            // Reaching the wander point within 1 unit plays the skill animation
                            // until the next wander point is picked or the behaviour changes.
                            changeState(STATE_SKILL);
                        }
                    }
                }
                else
                {
                    // Returning home: it walks toward startPos until within 20 units, then clears
                    // the latch so the behaviours resume.
                    if (distanceStartPos > 20)
                    {
                        changeState(STATE_WALK);
                        MoveToDestination(startPos);
                    }
                    else
                    {
                        isFarAway = false;
                    }
                }

                timerHurt += Time.deltaTime;
                if (is_hurt && timerHurt >= 2f)
                {
                    changeState(STATE_HURT);
                    timerHurt = 0f;
                    is_hurt = false;

                }
                if (is_attack)
                {
                    changeState(STATE_ATTACK);
                    is_attack = false;
                }
                // Update clears isSkill on the next frame with a target. After that,
                // OnTriggerEnter's skill branch no longer applies, even though TurnOffSkill has
                // not run yet.
                if (isSkill)
                {
                    changeState(STATE_SKILL);
                    isSkill = false;
                }
                if (is_stun)
                {
                    changeState(STATE_STUN);
                    is_stun = false;
                }
            }
            else
            {
                // With no target the creature goes back to where it spawned; once within 5 units
                // it spawns the smoke effect and removes itself.
                if (distanceStartPos > 5)
                {
                    changeState(STATE_WALK);
                    MoveToDestination(startPos);
                }
                else
                {
                    if (smoke_magic)
                    {
                        Instantiate(smoke_magic, new Vector3(transform.position.x, transform.position.y - 1, transform.position.z - 1), Quaternion.Euler(-90, 0, 0));
                    }
                    Destroy(gameObject);
                }
            }
        }

    }

    /// <summary>
    /// Recomputes the flags from the clip names on layer 0 each physics step. Values set elsewhere,
    /// such as isStunned in Stunned, hold only until the next step.
    /// </summary>
    void FixedUpdate()
    {
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("stun"))
        {
            isStunned = true;
        }
        else
        {
            isStunned = false;
        }

        if (isHurt)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("hurt"))
            {
                isHurt = true;
            }
            else
            {
                isHurt = false;
            }
        }

        if (animator.GetCurrentAnimatorStateInfo(0).IsName("attack"))
        {
            isAttack = true;
        }
        else
        {
            isAttack = false;
        }

        if (animator.GetCurrentAnimatorStateInfo(0).IsName("down"))
        {
            isDie = true;
        }
        else
        {
            isDie = false;
        }
    }

    /// <summary>
    /// The early return compares against the last requested state, not the animator's actual state.
    /// If the animator leaves a state on its own, repeating the same request does not resend it. A
    /// value with no case is still recorded but leaves the parameter unchanged.
    /// </summary>
    void changeState(int state)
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
            case STATE_IDLE:
                animator.SetInteger("state", 0);
                break;
            case STATE_STUN:
                animator.SetInteger("state", 3);
                break;
            case STATE_ATTACK:
                animator.SetInteger("state", 5);
                break;
            case STATE_DIE:
                animator.SetInteger("state", 4);
                break;
            case STATE_HURT:
                animator.SetInteger("state", 2);
                break;
            case STATE_SKILL:
                animator.SetInteger("state", 7);
                break;
        }
        _currentAnimationState = state;
    }


    /// <summary>
    /// Animation runs at double speed and the agent moves faster for 4 seconds.
    /// </summary>
    void TurnSkill()
    {
        animator.speed = 2.0f;
        // This doubles whatever agent speed is current, and TurnOffSkill halves the value current
        // at that time while it is above the base speed. With speed 3 the agent goes 3 → 6 → 3; a
        // slow that ends within the 4 seconds has already set it back to 3.
        agent.speed = agent.speed * 2;
        isSkill = true;
        Invoke("TurnOffSkill", 4.0f);
    }

    void TurnOffSkill()
    {
        if (agent.speed > speed)
        {
            agent.speed = agent.speed / 2;
        }
        animator.speed = 1.0f;
        isSkill = false;
    }

    /// <summary>
    /// Repeat calls are ignored while stunned. ResetState runs after the delay and clears every
    /// effect, not just the stun.
    /// </summary>
    public void Stunned(float timer)
    {
        if (!isStunned)
        {
            stunSprite.SetActive(true);
            isStunned = true;
            isWalk = false;
            agent.Stop();
            changeState(STATE_STUN);
            Invoke("ResetState", timer);
        }
    }

    /// <summary>
    /// Example: speed 3 and percent 40 give 3 - 1.2 = 1.8. ResetState after 4 seconds then also
    /// ends any stun or confuse.
    /// </summary>
    public void Slow(int percent)
    {
        if (!isSlow)
        {
            slowSprite.SetActive(true);
            isSlow = true;
            agent.speed = speed - speed * percent / 100f;
            Invoke("ResetState", 4);
        }
    }
    /// <summary>
    /// Because isConfuse is already true, the SelectTarget call uses NearestEnemy among
    /// "Enemy"-tagged objects.
    /// </summary>
    public void Confuse(float timer)
    {
        if (!isConfuse)
        {
            confuseSprite.SetActive(true);
            isConfuse = true;
            targetTagType = "Enemy";
            SelectTarget();
            Invoke("ResetState", timer);
        }
    }

    /// <summary>
    /// Restores base speed and the "Player" tag, hides all three effect sprites, and picks a target
    /// again under the restored tag.
    /// </summary>
    public void ResetState()
    {
        targetTagType = "Player";
        isStunned = false;
        isSlow = false;
        isConfuse = false;
        agent.speed = speed;
        agent.Resume();
        confuseSprite.SetActive(false);
        stunSprite.SetActive(false);
        slowSprite.SetActive(false);
        SelectTarget();
    }

    /// <summary>
    /// Disables the agent and clears is_nav so MoveToDestination stops calling SetDestination;
    /// NavResume reverses both.
    /// </summary>
    public void NavStop()
    {
        agent.enabled = false;
        is_nav = false;
    }

    public void NavResume()
    {
        agent.enabled = true;
        is_nav = true;
    }


    /// <summary>
    /// Both branches search targetTagType; defense mode falls back to "Player" when nothing
    /// matches. If no object is found, the current target is left unchanged.
    /// </summary>
    void SelectTarget()
    {
        GameObject[] targets;
        if (!isAttackDefense)
        {

            targets = GameObject.FindGameObjectsWithTag(targetTagType);
        }
        else
        {
            targets = GameObject.FindGameObjectsWithTag(targetTagType);
            if (targets.Length < 1)
            {
                targets = GameObject.FindGameObjectsWithTag("Player");
            }
        }

        if (targets.Length > 0)
        {
            target = (isConfuse ? Utils.NearestEnemy(transform, targets) : Utils.NearestPlayer(transform, targets)).transform;
            isSelectTarget = true;
        }
    }

    /// <summary>
    /// Random.Range(0, 3) with ints returns 0, 1 or 2, so the hurt animation is flagged about one
    /// call in three. Damage is truncated toward zero, e.g. 12.7 becomes 12.
    /// </summary>
    public void Hurt(float[] time_damage)
    {
        if (UnityEngine.Random.Range(0, 3) == 1)
        {

            is_hurt = true;
        }
        TakeDamage((int)time_damage[1]);
    }

    /// <summary>
    /// Ignores zero or negative damage and keeps fractional amounts. Unlike TakeDamage it shows no
    /// blood or slash effects and updates the health bar even at zero.
    /// </summary>
    public void Pet(float[] time_damage)
    {
        if (time_damage[1] > 0)
        {
            currentHealth = currentHealth - time_damage[1];
            ShowPointHealth(time_damage[1]);
            enemyhealth.HealthEnemyUpdate(currentHealth / startHealth);
            animator.SetTrigger("damage");
            if (currentHealth <= 0 && !isDie)
            {
                Enemy_Dead();
            }
        }
    }

    /// <summary>
    /// The health bar and damage trigger update only while health stays above zero; otherwise death
    /// runs once, guarded by isDie.
    /// </summary>
    void TakeDamage(int amount)
    {
        currentHealth = currentHealth - amount;
        BloodHurt();
        ShowPointHealth(amount);
        if (currentHealth > 0)
        {
            animator.SetTrigger("damage");
            enemyhealth.HealthEnemyUpdate(currentHealth / startHealth);
        }
        else
        {
            if (!isDie)
            {
                Enemy_Dead();
            }
        }
    }

    /// <summary>
    /// The 3-second delayed destroy leaves time for the death animation. The collider is disabled
    /// at the end so no further triggers arrive.
    /// </summary>
    void Enemy_Dead()
    {
        Destroy(gameObject, 3.0f);
        Utils.UnlockStory(3);
        if (!isAttackDefense)
        {
            DataQuestConver.instance.ProcessQuest(questid, 1);
            DataQuestConver.instance.ProcessQuest(21, 1);
        }

        // distance holds the last value Update measured to a target, so experience is granted only
        // if that target was within 50 units.
        if (distance < 50f)
        {
            LevelCharacter.instance.AddExp(exp);
        }

        m_handle = GameObject.FindObjectOfType<HandleArchievement>();
        if (m_handle)
        {
            m_handle.OnGameStateChange(EClientGameState.NEW_ACHIEVEMENT_1_6);
        }

        CancelInvoke("SelectTarget");
        CancelInvoke("TurnSkill");
        if (stun_GO)
        {
            stun_GO.SetActive(false);
        }
        if (slow_GO)
        {
            slow_GO.SetActive(false);
        }

        changeState(STATE_DIE);
        isDie = true;

        // The equipment drop needs Utils.RandomPercent(7) to pass and a current level above 5 and
        // below 20; otherwise the regular drop runs.
        if (Utils.RandomPercent(7) && StaticClass.currentLevel > 5 && StaticClass.currentLevel < 20)
        {
            DropItemEquip(1);
        }
        else
        {
            DropItem();
        }
        Collider collider = GetComponent<Collider>();
        collider.enabled = false;
    }

    /// <summary>
    /// Spawns at ground height y = 0 below the creature, with a random id from the inspector list
    /// and amount 3. Nothing drops when the list is empty.
    /// </summary>
    void DropItem()
    {
        if (id.Length > 0)
        {
            GameObject _obj = (GameObject)Instantiate(objDrop, new Vector3(transform.position.x, 0, transform.position.z), Quaternion.identity);
            CreateItem _item = _obj.GetComponent<CreateItem>();




            _item.id = id[Random.Range(0, id.Length)];
            _item.amount = 3;
            _obj.SetActive(true);
        }
    }

    void DropItemEquip(int amount)
    {
        if (idItemEquip.Length > 0)
        {
            GameObject _obj = (GameObject)Instantiate(objDrop, new Vector3(transform.position.x, 0, transform.position.z), Quaternion.identity);
            CreateItem _item = _obj.GetComponent<CreateItem>();
            _item.id = idItemEquip[Random.Range(0, idItemEquip.Length)];
            _item.amount = amount;
            _obj.SetActive(true);
        }
    }

    /// <summary>
    /// Cancelling the pending OffStun restarts the duration: a 2 s stun followed at 1 s by a 3 s
    /// stun ends at 4 s.
    /// </summary>
    public void Stun(float[] time_damage)
    {
        OnStun();
        CancelInvoke("OffStun");
        changeState(STATE_STUN);
        Invoke("OffStun", time_damage[0]);
    }

    void OnStun()
    {
        stun_GO.SetActive(true);
        is_stun = true;
        animator.SetBool("is_stun", true);

    }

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

    /// <summary>
    /// Example: with speed 3 the agent drops to 0.5 and animations play at half speed.
    /// </summary>
    void OnSlow()
    {
        slow_GO.SetActive(true);
        animator.speed = 0.5f;
        agent.speed = speed / 6;
    }

    /// <summary>
    /// Restores base speed and normal animation speed, replacing any skill boost active at that
    /// moment.
    /// </summary>
    void OffSlow()
    {
        slow_GO.SetActive(false);
        animator.speed = 1;
        agent.speed = speed;
    }

    public void Confuse(float[] time_damage)
    {
        Stun(time_damage);
    }

    /// <summary>
    /// Activates the first inactive of four blood objects, so the array needs at least four
    /// elements; when all four are active nothing changes.
    /// </summary>
    void BloodHurt()
    {
        SlashHurt();
        if (blood_GO[0].activeSelf == false)
        {
            blood_GO[0].SetActive(true);
        }
        else
        {
            if (blood_GO[1].activeSelf == false)
            {
                blood_GO[1].SetActive(true);
            }
            else
            {
                if (blood_GO[2].activeSelf == false)
                {
                    blood_GO[2].SetActive(true);
                }
                else
                {
                    if (blood_GO[3].activeSelf == false)
                    {
                        blood_GO[3].SetActive(true);
                    }

                }
            }
        }
    }

    /// <summary>
    /// The damage amount is passed to the spawned object through its localScale z, e.g. 12 damage
    /// gives scale (1, 1, 12).
    /// </summary>
    void ShowPointHealth(float health)
    {
        GameObject hit = (GameObject)Instantiate(point_health, gameObject.transform.GetChild(2).gameObject.transform.position, Quaternion.Euler(0, 0, 0));
        hit.transform.localScale = new Vector3(1, 1, health);
    }
    /// <summary>
    /// Same first-free scheme as BloodHurt, over four slash objects.
    /// </summary>
    void SlashHurt()
    {
        if (slash_GO[0].activeSelf == false)
        {
            slash_GO[0].SetActive(true);
        }
        else
        {
            if (slash_GO[1].activeSelf == false)
            {
                slash_GO[1].SetActive(true);
            }
            else
            {
                if (slash_GO[2].activeSelf == false)
                {
                    slash_GO[2].SetActive(true);
                }
                else
                {
                    if (slash_GO[3].activeSelf == false)
                    {
                        slash_GO[3].SetActive(true);
                    }

                }
            }
        }
    }
}

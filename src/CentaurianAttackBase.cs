/*
 * Runs one enemy: it steers a NavMeshAgent toward a chosen target and drives the Animator through
 * an integer "state" parameter. Update picks walk, attack or hurt from the distance to the target,
 * then reads back the Animator's current clip name to set the stun, attack and death flags.
 * Stunned, Slow and Confuse each start an effect, and a single Invoke of ResetState ends all three
 * together. TakeDamage counts health down; when health reaches zero it plays death once, may drop
 * an item, turns off the collider and destroys the object two seconds later.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class CentaurianAttackBase : MonoBehaviour
{
    public bool isAttackBuilding;
    public Transform target;
    /// <summary>
    /// ResetState sets this to "Player", not back to this initial value.
    /// </summary>
    public string targetTagType = "BuildingSystem";
    NavMeshAgent agent;
    Animator animator;
    public float speed = 3f;
    public float patrolRadius = 5f;
    public float chaseRadius = 8f;
    public float attackRange = 2f;
    private Vector3 randomPosition;
    GameObject StunEffect;
    public int startHealth;
    float currentHealth;
    public int damage;
    public GameObject[] itemDrop;
    /// <summary>
    /// is_hurt is set by TakeDamage and consumed once by Update to play the hurt state; isHurt is
    /// only read and cleared in Update.
    /// </summary>
    bool isLeft, isWalk, isHurt, is_hurt, isAttack, isDie, isSelectTarget, isStunned;
    public GameObject stunSprite, confuseSprite, slowSprite;
    bool isSlow, isConfuse;
    private float ranTargetDistance, distance;
    /// <summary>
    /// These ids are written as-is into the Animator's integer "state" parameter, so the Animator's
    /// transitions must use the same numbers.
    /// </summary>
    const int STATE_IDLE = 0, STATE_WALK = 1, STATE_HURT = 2
        , STATE_STUN = 3, STATE_DIE = 4, STATE_ATTACK = 5
            , STATE_SKILL = 7;
    public float timeOfState;
    bool isSkill;
    private int _currentAnimationState;
    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();
        // Rotation is fixed at the 35° tilt set below, so facing is shown only by the sign of
        // localScale.x in MoveToDestination.
        agent.updateRotation = false;
        agent.speed = speed;
        currentHealth = startHealth;

        transform.rotation = Quaternion.Euler(35, 0, 0);
        // Picks the first target at once; if none is found, Update keeps retrying.
        SelectTarget();
    }

    void OnTriggerEnter(Collider other)
    {
        // Any of the three tags starts an attack. For a "BuildingSystem" collider that is not also
        // the current target tag, the enemy attacks without being sent a new destination.
        if (other.CompareTag(targetTagType) || other.CompareTag("友军") ||
         other.CompareTag("BuildingSystem"))
        {
            if (other.CompareTag(targetTagType) || other.CompareTag("友军"))
            {
                MoveToDestination(other.transform.position);
            }

            isAttack = true;
            changeState(STATE_ATTACK);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Leaving a "BuildingSystem" collider does not clear isAttack here. Update resets isAttack
        // from the Animator every frame in any case.
        if (other.CompareTag("Player") || other.CompareTag("友军") || other.CompareTag(targetTagType))
        {
            isAttack = false;
        }
    }

    private void MoveToDestination(Vector3 pos)
    {
        // A target to the left gives x scale -1.2 and flips the sprite; otherwise the scale is
        // +1.2. The scale is rewritten on every call.
        if (transform.position.x > pos.x)
        {
            //facing left
            isLeft = true;
            transform.localScale = new Vector3(-1.2f, 1.2f, 1.2f);
        }
        else
        {
            isLeft = false;
            transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }
        agent.SetDestination(pos);
    }

    /// <summary>
    /// Each frame the isStunned, isAttack and isDie flags are read from the Animator's current
    /// state name; a stun or death set by the setters is kept until its clip starts.
    /// </summary>
    private void Update()
    {
        if (isDie == false)
        {
            if (isStunned == false)
            {
                if (target)
                {
                    distance = Vector3.Distance(transform.position, target.position);
                    if (isAttack == false)
                    {
                        // IDLE is written first and then replaced in the same frame by WALK or
                        // ATTACK. Only the last value reaches the Animator before it updates.
                        changeState(STATE_IDLE);
                        // The fixed 3-unit threshold decides between chasing and attacking. At
                        // distance 5 the enemy walks and re-paths to the target; at 2.5 it
                        // switches to attack and keeps its current destination.
                        if (distance > 3)
                        {
                            changeState(STATE_WALK);
                            MoveToDestination(target.position);
                        }
                        else
                        {
                            changeState(STATE_ATTACK);
                        }
                        // A pending hit overrides walk or attack with the hurt state for one
                        // frame. It is only checked while not attacking.
                        if (is_hurt)
                        {
                            changeState(STATE_HURT);
                            is_hurt = false;
                        }
                    }
                }
                else
                {
                    // A destroyed target Transform compares as false, so losing the target
                    // triggers a new search on the next frame.
                    SelectTarget();
                }
            }
            else
            {
                isSelectTarget = false;
            }
        }
        else
        {
            // Sent every frame while dead; changeState ignores the repeats.
            changeState(STATE_DIE);
        }

        // Stunned holds while the "stunned" clip plays, and also from Stunned until that clip
        // starts; ResetState clears it.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("stunned"))
        {
            isStunned = true;
        }
        else if (_currentAnimationState != STATE_STUN)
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

        // isAttack follows the "attack" clip each frame and overrides whatever the trigger
        // handlers set.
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
        else if (_currentAnimationState != STATE_DIE)
        {
            isDie = false;
        }
    }

    void changeState(int state)
    {
        // Skips repeat writes. _currentAnimationState starts at 0, which is STATE_IDLE, so the
        // first IDLE request writes nothing.
        if (_currentAnimationState == state)

            return;


        switch (state)
        {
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
            case STATE_DIE:
                animator.SetInteger("state", STATE_DIE);
                break;
            case STATE_HURT:
                animator.SetInteger("state", STATE_HURT);
                break;
            case STATE_SKILL:
                animator.SetInteger("state", STATE_SKILL);
                break;
        }
        // Recorded even for a value that matches no case, and in that case nothing is sent to the
        // Animator.
        _currentAnimationState = state;
    }

    public void Stunned(float timer)
    {
        // A stun is ignored while one is active. The agent stays stopped until ResetState resumes
        // it after timer seconds.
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

    public void Slow(int percent)
    {
        if (!isSlow)
        {
            slowSprite.SetActive(true);
            isSlow = true;
            // The cut is a percentage of the base speed, for example speed 3 with percent 50 gives
            // 3 - 150/100 = 1.5. It lasts a fixed 4 seconds.
            agent.speed = speed - (speed * percent / 100);
            Invoke("ResetState", 4f);
        }
    }

    public void Confuse(float timer)
    {
        if (!isConfuse)
        {
            confuseSprite.SetActive(true);
            isConfuse = true;
            // While confused the enemy looks for the "Enemy" tag, in SelectTarget and in the
            // trigger checks.
            targetTagType = "Enemy";
            SelectTarget();
            Invoke("ResetState", timer);
        }
    }

    public void ResetState()
    {
        // Shared by all three effects, so the timer of any one of them ends stun, slow and
        // confusion together. Afterwards the enemy restores speed, resumes the agent, hides every
        // effect sprite and picks a new target.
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

    private void SpawnEffect()
    {
    }

    /// <summary>
    /// Public pair that stops or resumes the agent and keeps isWalk in step.
    /// </summary>
    public void NavStop()
    {
        agent.Stop();
        isWalk = false;
    }

    public void NavResume()
    {
        agent.Resume();
        isWalk = true;
    }

    private void SelectTarget()
    {
        GameObject[] targets;

        // The tag to search is chosen as follows. When confused, it uses the current
        // targetTagType. When isAttackBuilding is set, Random.Range(0, 5) yields 0–4, so values
        // 2–4 (3 in 5) pick buildings and 0–1 pick players. Otherwise it uses "友军".
        if (isConfuse)
        {
            targets = GameObject.FindGameObjectsWithTag(targetTagType);
        }
        else if (isAttackBuilding)
        {
            if (Random.Range(0, 5) > 1)
            {
                targets = GameObject.FindGameObjectsWithTag("BuildingSystem");
            }
            else
            {
                targets = GameObject.FindGameObjectsWithTag("Player");
            }
        }
        else
        {
            targets = GameObject.FindGameObjectsWithTag("友军");
        }
        // With no matches the old target is kept, which may be null, and Update retries.
        if (targets.Length > 0)
        {
            target = (isConfuse ? Utils.NearestEnemy(transform, targets) : Utils.NearestPlayer(transform, targets)).transform;
            isSelectTarget = true;
        }
    }

    /// <summary>
    /// Health is a float lowered by amount. For example, startHealth 10 and three hits of 4 give 6,
    /// 2 and then -2, so the third hit kills. The isDie check keeps the death branch from running
    /// twice.
    /// </summary>
    private void TakeDamage(int amount)
    {
        currentHealth -= amount;
        if (currentHealth > 0)
        {
            is_hurt = true;
        }
        else if (isDie == false)
        {
            // Effects run through Invoke, so a pending ResetState is cancelled for the 2-second
            // destroy delay.
            CancelInvoke("ResetState");
            changeState(STATE_DIE);
            agent.Stop();
            isDie = true;

            // The drop is gated by Utils.RandomPercent(100).
            if (Utils.RandomPercent(100))
            {
                DropItem();
            }

            // Disabling the collider stops new trigger contacts during the 2-second wait before
            // destruction.
            Collider _collider = GetComponent<Collider>();
            _collider.enabled = false;

            Destroy(gameObject, 2f);
        }
    }

    private void DropItem()
    {
        if (itemDrop.Length > 0)
        {
            // The integer Random.Range excludes its upper bound, so the index falls in
            // 0..Length-1. An empty itemDrop array drops nothing.
            int ranNum = Random.Range(0, itemDrop.Length);
            Spawner.Spawn(itemDrop[ranNum], transform.position, Quaternion.identity);
        }
    }
}

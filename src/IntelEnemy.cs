using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using InterfaceAI;

/// <summary>
/// Audio is required on the same object; Animator and NavMeshAgent are fetched in Start without
/// being required, so both must be present.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class IntelEnemy : MonoBehaviour, AIStateInterface
{
    public string targetTagType = "Player";

    // Moveable
    public Transform target;
    private NavMeshAgent agent;
    public float speed = 3;
    private Animator animator;

    // Automatic Select Target
    private Vector3 randomPosition;

    // Status Stun Enemy
    private GameObject StunEffect;

    // Status
    private const int STATE_IDLE = 0;
    private const int STATE_WALK = 1;
    private const int STATE_HURT = 2;
    private const int STATE_STUN = 3;
    private const int STATE_DIE = 4;
    private const int STATE_ATTACK = 5;

    /// <summary>
    /// Holds the last value sent to the animator's "state" integer, so changeState can skip
    /// repeats.
    /// </summary>
    private int currentAnimationState;

    // Health
    public int startHealth;
    private float currentHealth;
    public int damage;

    // Item
    public GameObject[] itemDrop;

    private bool isLeft;
    private bool isWalk;
    private bool isHurt;
    private bool isAttack;
    private bool isDie;

    private bool isSelectTarget;

    public float patrolRadius = 5;
    public float chaseRadius = 8;
    public float attackRange = 2;

    // Status Align Enemy
    public GameObject stunSprite;
    public GameObject confuseSprite;
    public GameObject slowSprite;
    private bool isStunned;
    private bool isSlow;
    private bool isConfuse;

    /// <summary>
    /// Distance to the current patrol point, compared against 0.5 in Patrol.
    /// </summary>
    private float ranTargetDistance;
    private float distance;

    public float timeOfState;

    /// <summary>
    /// Setup order matters: the agent must exist before its speed is set, and health must be set
    /// before any damage arrives.
    /// </summary>
    void Start()
    {
        animator = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();
        // Rotation is off because facing is shown by flipping localScale.x in MoveToDestination.
        agent.updateRotation = false;
        agent.speed = speed;

        currentHealth = startHealth;
        SelectTarget();

        // The repeat interval is picked once per enemy, between 5 and 10 seconds, so enemies do
        // not all re-pick patrol points together. The first pick happens at once.
        InvokeRepeating("RandomTarget", 0.0f, Random.Range(5.0f, 10.0f));
    }

    /// <summary>
    /// Only x and z change; y keeps its last value, which is 0 on the first pick.
    /// </summary>
    void RandomTarget()
    {
        randomPosition.x = transform.position.x + Random.Range(-patrolRadius, patrolRadius);
        randomPosition.z = transform.position.z + Random.Range(-patrolRadius, patrolRadius);
    }

    void Update()
    {
        // Hurt or dead enemies make no movement decisions this frame. The flags below are then
        // refreshed from the animator.
        if (!isHurt && !isDie)
        {
            if (!isStunned && !isAttack)
            {
                if (!target)
                {
                    isSelectTarget = false;
                    SelectTarget();
                }
                else
                {
                    distance = Vector3.Distance(transform.position, target.position);
                    // Beyond chaseRadius the enemy patrols. Between attackRange and chaseRadius it
                    // chases. Closer than attackRange it takes no movement action here.
                    if (distance > chaseRadius && !isHurt)
                    {
                        Patrol();
                    }
                    else if (distance >= attackRange)
                    {
                        Chase();
                    }
                }
            }
            else
            {
                changeState(STATE_IDLE);
            }
        }
#if UNITY_EDITOR
        // A test key, for the editor only.
        if (Input.GetKey(KeyCode.C))
        {
            changeState(STATE_HURT);
        }
#endif
        // The hurt, attack and dead flags follow the animator state names each frame, so these
        // names must match the Animator Controller; the stun flag, set by Stunned too, is cleared
        // only by ResetState.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("stunned"))
        {
            isStunned = true;
        }

        if (isHurt)
        {
            // isHurt is only cleared once the "hurt" state is gone, which keeps the enemy from
            // acting while the hurt clip plays.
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

    // 改变敌人状态
    void changeState(int state)
    {
        if (currentAnimationState == state)
        {
            return;
        }
        if (state == STATE_WALK)
        {
            animator.SetInteger("state", STATE_WALK);
        }
        else if (state == STATE_IDLE)
        {
            animator.SetInteger("state", STATE_IDLE);
        }
        else if (state == STATE_STUN)
        {
            animator.SetInteger("state", STATE_STUN);
        }
        else if (state == STATE_ATTACK)
        {
            animator.SetInteger("state", STATE_ATTACK);
        }
        else if (state == STATE_DIE)
        {
            animator.SetInteger("state", STATE_DIE);
        }
        else if (state == STATE_HURT)
        {
            animator.SetInteger("state", STATE_HURT);
        }
        currentAnimationState = state;
    }

    /// <summary>
    /// Coroutine. After one second of attack it walks back toward the current patrol point.
    /// </summary>
    IEnumerator Attack()
    {
        changeState(STATE_ATTACK);
        yield return new WaitForSeconds(1);
        changeState(STATE_WALK);
        MoveToDestination(randomPosition);
    }

    // 巡逻状态
    void Patrol()
    {
        ranTargetDistance = Vector3.Distance(transform.position, randomPosition);
        if (ranTargetDistance > 0.5f)
        {
            changeState(STATE_WALK);
            MoveToDestination(randomPosition);
        }
        else
        {
            changeState(STATE_IDLE);
        }
        
    }

    // 追捕状态
    void Chase()
    {
        if (distance > attackRange)
        {
            changeState(STATE_WALK);
            MoveToDestination(target.position);
        }
        else
        {
            changeState(STATE_IDLE);
        }

    }

    /// <summary>
    /// Facing is set by the sign of the x scale at size 1.2. A target to the left gives -1.2.
    /// </summary>
    void MoveToDestination(Vector3 pos)
    {
        if (!isAttack)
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

            agent.SetDestination(pos);
        }
    }

    /// <summary>
    /// Repeat calls are ignored while the enemy is stunned. Stun, slow and confuse all end together
    /// in ResetState, whichever timer fires first.
    /// </summary>
    public void Stunned(float timer)
    {
        if (!isStunned)
        {
            stunSprite.SetActive(true);
            isStunned = true;
            isWalk = false;
            agent.Stop();
            Invoke("ResetState", timer);
        }
    }

    public void Slow(int percent)
    {
        if (!isSlow)
        {
            slowSprite.SetActive(true);
            isSlow = true;
            // Percent reduces base speed. Example: speed 3, percent 50 gives 3 - 150/100 = 1.5.
            agent.speed = speed - (speed * percent) / 100;
            Invoke("ResetState", 4f);
        }
    }

    public void Confuse(float timer)
    {
        if (!isConfuse)
        {
            confuseSprite.SetActive(true);
            isConfuse = true;
            // While confused the enemy targets objects tagged "Enemy"; ResetState switches it back
            // to "Player".
            targetTagType = "Enemy";
            SelectTarget();
            Invoke("ResetState", timer);
        }
    }

    /// <summary>
    /// Clears every status effect at once and picks a new target for the restored tag.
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

    void SpawnEffect()
    {

    }

    void AttackEvent()
    {

    }

    void SelectTarget()
    {
        GameObject[] targets;

        int randomPro = Random.Range(0, 10);
        if (randomPro < 10)
        {
            targets = GameObject.FindGameObjectsWithTag(targetTagType);
        }
        else
        {
            targets = GameObject.FindGameObjectsWithTag("友军");
        }


        // If nothing carries the tag, target keeps its previous value.
        if (targets.Length > 0)
        {
            target = (isConfuse ? Utils.NearestEnemy(transform, targets) : Utils.NearestPlayer(transform, targets)).transform;
            isSelectTarget = true;
        }
    }

    private void TakeDamage(int amount)
    {
        // currentHealth is a float; an amount equal to the remaining health kills.
        currentHealth -= amount;
        if (currentHealth > 0)
        {
            changeState(STATE_HURT);
            isHurt = true;
        }
        else
        {
            CancelInvoke("SelectTarget");
            changeState(STATE_DIE);
            agent.Stop();
            isDie = true;
            if (Utils.RandomPercent(100))
            {
                DropItem();
            }
            // Layer 0 and a disabled collider stop further hits during the two seconds before
            // destruction.
            gameObject.layer = 0;
            Collider c = GetComponent<Collider>();
            c.enabled = false;
            Destroy(gameObject, 2f);
        }
    }

    void DropItem()
    {
        // An empty array drops nothing. Otherwise one entry is picked uniformly.
        if (itemDrop.Length > 0)
        {

            int index = Random.Range(0, itemDrop.Length);
            Spawner.Spawn(itemDrop[index], transform.position, Quaternion.identity);
        }
    }
}

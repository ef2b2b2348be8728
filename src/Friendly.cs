/*
 * Drives an allied unit that hunts objects tagged Enemy: each physics step it keeps or picks the
 * nearest one, walks toward it with a NavMeshAgent while flipping its sprite to face it, and
 * attacks or blocks once within the agent's stopping distance. Animation goes through changeState,
 * which writes the Animator's integer "state" parameter only when the requested state differs from
 * the last one. Damage lowers health, sometimes flags a hurt animation that Update plays, and at
 * zero health plays the death state and destroys the object after five seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class Friendly : MonoBehaviour
{
    public string targetTagType = "Enemy";
    public float speed = 3.0f;
    public float patrolRadius = 5.0f;
    public float chaseRadius = 8.0f;
    public float attackRange = 2.0f;

    private const int STATE_IDLE = 0;
    private const int STATE_WALK = 1;
    private const int STATE_HURT = 2;
    private const int STATE_STUN = 3;
    private const int STATE_DIE = 4;
    private const int STATE_ATTACK = 5;
    private const int STATE_BLOCK = 6;

    public GameObject[] listEnemies;

    private GameObject targetEnemy;
    private NavMeshAgent agent;
    private Animator animator;
    private Vector3 randomPosition;
    private GameObject StunEffect;
    public int startHealth;
    private float currentHealth;
    public int damage;
    public GameObject[] itemDrop;
    private bool isLeft, isWalk, isHurt, isAttack, isDie, isSelectTarget;
    public GameObject stunSprite,confuseSprite,slowSprite;
    private bool isStunned, isSlow, isConfuse;
    private float ranTargetDistance;
    private float distance;
    public float timeOfState;
    private int _currentAnimationState;
    private bool is_agent;
    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();
		// The agent must not rotate the transform, or it would undo the fixed 35-degree tilt set
		// below; facing is handled by flipping the scale instead.
		agent.updateRotation = false;
		agent.speed = speed;
        currentHealth = startHealth;
        transform.rotation = Quaternion.Euler(35, 0, 0);
        SelectEnemyInList();
    }
    void FixedUpdate()
    {
        if (!isDie)
        {
			if(listEnemies.Length > 0) {
			// A destroyed target compares false here, so the unit goes idle and picks a new one.
			if (targetEnemy) {
				distance = Vector3.Distance(this.transform.position, targetEnemy.transform.position);
				// Targets 40 units or farther away are dropped and the nearest enemy is chosen
				// again; closer ones are chased until within the agent's stopping distance, then
				// attacked.
				if (distance < 40)
				{
				    if (distance > agent.stoppingDistance)
				    {
				        changeState(STATE_WALK);
				        MoveToDestination(targetEnemy);
				    }
				    else
				    {
				        Attack();
				    }
				}
				else
				{
				    changeState(STATE_IDLE);
				    SelectEnemyInList();
				}
			}
			else {
				changeState(STATE_IDLE);
				SelectEnemyInList();
			}
			}
			else {
				changeState(STATE_IDLE);
				SelectEnemyInList();
			}
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (isHurt)
        {
            changeState(STATE_HURT);
            isHurt = false;
        }
    }
    void changeState(int state)
    {
        // _currentAnimationState starts at 0, which equals STATE_IDLE, so an early idle request
        // does not touch the animator.
        if (_currentAnimationState == state) return;
        switch (state)
        {
            // walking
            case STATE_WALK:
                animator.SetInteger("state", STATE_WALK);
                break;
            case STATE_IDLE:
                animator.SetInteger("state", STATE_IDLE);
                break;
            case STATE_ATTACK:
                animator.SetInteger("state", STATE_ATTACK);
                break;
            case STATE_BLOCK:
                animator.SetInteger("state", STATE_BLOCK);
                break;
            case STATE_DIE:
                animator.SetInteger("state", STATE_DIE);
                break;
            case STATE_HURT:
                animator.SetInteger("state", STATE_HURT);
                break;
        }
        // A state without a case, such as STATE_STUN, is still recorded here, so a later request
        // for it is skipped too.
        _currentAnimationState = state;
    }
    void Attack()
    {
        // Rolled once on reaching the target; the pose is kept until the state changes.
        if (_currentAnimationState == STATE_ATTACK || _currentAnimationState == STATE_BLOCK) return;
        // Range(0, 5) returns 0 to 4: values 2, 3 and 4 attack and 0 and 1 block, so attack is
        // chosen three times in five.
        int ran = UnityEngine.Random.Range(0, 5);
        if (ran > 1)
        {
            changeState(STATE_ATTACK);
        }
        else
        {
            changeState(STATE_BLOCK);
        }
    }
    void MoveToDestination(GameObject target)
    {
        // update position if far away
        if (!isAttack)
        {
            // A target to the left mirrors the unit with a negative x scale at the same 1.2 size.
            if (this.transform.position.x > target.transform.position.x)
            {
                isLeft = true;
                transform.localScale = new Vector3(-1.2f, 1.2f, 1.2f);
            }
            else
            {
                isLeft = false;
                transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            }
            // is_agent starts false, so a destination is set only after NavResume has run.
            if(is_agent) {
			agent.SetDestination(target.transform.position);
            }
        }
    }
    void SelectEnemyInList()
    {
        // The search uses the literal tag Enemy and refreshes the list on every call.
        listEnemies = GameObject.FindGameObjectsWithTag("Enemy");
		if (listEnemies.Length > 0) {
        targetEnemy = NearestPlayer(this.transform, listEnemies);
	}
	else {
			return;
	}
    }
	
    /// <summary>
    /// Needs at least one element. A linear scan keeps only strictly closer entries, so ties go to
    /// the earliest: distances 5, 3, 3 return index 1.
    /// </summary>
    public GameObject NearestPlayer(Transform transform, GameObject[] listPlayers) {
		GameObject closestPlayer = listPlayers[0];
		
		if(listPlayers.Length > 1) {
		float distance = Vector3.Distance( listPlayers[0].transform.position, transform.position);
	
		for (int i = 1; i < listPlayers.Length; i++) {
			float currentDistance = Vector3.Distance(listPlayers[i].transform.position, transform.position);
			
				if(distance > currentDistance) {
					distance = currentDistance;
					closestPlayer = listPlayers[i];
				}
			}
		}
		
		return closestPlayer;
	}
	/// <summary>
	/// NavStop and NavResume keep is_agent in step with the agent's enabled flag, which
	/// MoveToDestination checks.
	/// </summary>
	public void NavStop() {
		agent.enabled = false;
		is_agent = false;
	}
	
	public void NavResume() {
		agent.enabled = true;
		is_agent = true;
	}
	
	public void DestroyDead() {
		Object.Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Only the second element is used, so the array needs at least two entries.
	/// </summary>
	private void Hurt(float[] amount){
		TakeDamage(amount[1]);
	}
	
    private void TakeDamage(float amount)
    {
        currentHealth -= amount;
        if (currentHealth > 0)
        {
            // While alive, only a roll of 4 out of 0 to 4 sets isHurt, one hit in five; Update
            // then plays the hurt state.
            int ran = UnityEngine.Random.Range(0, 5);
            if (ran > 3)
            {
                isHurt = true;
            }
        }
        else
        {
            // isDie makes death run once even if more damage arrives during the five-second delay
            // before destruction.
            if (!isDie)
            {
                isDie = true;
                changeState(STATE_DIE);
                agent.enabled = false;
                Destroy(this.gameObject, 5.0f);
            }
        }
    }
}

using UnityEngine;
[RequireComponent(typeof(AudioSource))]
public class EnemyRange : MonoBehaviour ,InterfaceAI.AIStateInterface {

    private const int STATE_IDLE = 0;
    private const int STATE_WALK = 1;
    private const int STATE_HURT = 2;
    private const int STATE_STUN = 3;
    private const int STATE_DIE = 4;
    private const int STATE_ATTACK = 5;
    public UnityEngine.Transform target;
    NavMeshAgent agent;
    Animator animator;
    public GameObject point_health;
	Vector3 randomPosition;
    GameObject StunEffect;
    public int startHealth;
    public int currentHealth;
	public int damage;
    public GameObject bullet;
    public  GameObject[] itemDrop; 

    bool isLeft; 
    bool isWalk;
    bool isHurt;
    bool isDie;
    bool isSelectTarget;
    public GameObject stunSprite;
    public GameObject confuseSprite;
    public GameObject slowSprite;
    bool isStunned;
    bool isSlow;
    bool isConfuse;
    float ranTargetDistance;
    float distance;
    public float timeOfState;
    private int _currentAnimationState;
    public Transform gunPosition;
    public string targetTagType = "Player";
    public float speed = 3;
    public float patrolRadius = 5;
    public float chaseRadius = 8;
    public float attackRange = 2;

    void Start () {
        animator = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();
        agent.updateRotation = false;
        agent.speed = speed;
        currentHealth = startHealth;
        SelectTarget();
        // The interval is rolled once, between 5 and 10 seconds, and then stays fixed for this
        // enemy.
        InvokeRepeating("RandomTarget" , 0 , Random.Range(5f,10f));
    }
	void RandomTarget()
    {
        randomPosition.x = transform.position.x + UnityEngine.Random.Range(-patrolRadius, patrolRadius);
        randomPosition.z = transform.position.z + UnityEngine.Random.Range(-patrolRadius, patrolRadius);
    }
	void Update () {
        // Test keys, for the editor only: in play Z and X answer the building panel.
#if UNITY_EDITOR
        if(Input.GetKey(KeyCode.Z))
        {
            Confuse(10);
        }
        if(Input.GetKey(KeyCode.X))
        {
            Stunned(10);
        }
        if(Input.GetKey(KeyCode.C))
        {
            isHurt = true;
        }
#endif
        if(!isDie && !isStunned)
        {
            if(target)
            {
                distance = Vector3.Distance(transform.position , target.position);
                // Being hurt forces a chase even beyond chaseRadius; isHurt is never cleared in
                // this class.
                if(distance > chaseRadius && !isHurt)
                {
                    Patrol();
                }
                else if(distance < attackRange)
                {
                    Attack();
                }else
                {
                    Chase();
                }
                //Disapear
                if(distance >50)
                {
                    Destroy(gameObject);
                }
            }
            else{
                 isSelectTarget = false;
                SelectTarget();
            }
        }
      // isWalk follows the run clip, so MoveToDestination only moves the agent while that clip
      // plays.
      if(animator.GetCurrentAnimatorStateInfo(0).IsName("run"))
      {
        isWalk = true;
      }else
      {
        
        isWalk = false;
      }
	}
    void changeState(int state)
    {
        if (_currentAnimationState == state) return;
        switch (state)
        {
            case STATE_WALK:
                animator.SetInteger("state", 1);
                break;
            case STATE_HURT:
                animator.SetInteger("state", 2);
                break;
            case STATE_IDLE:
                animator.SetInteger("state", 0);
                break;
            case STATE_STUN:
                animator.SetInteger("state", 3);
                break;
            case STATE_DIE:
                animator.SetInteger("state", 4);
                break;
            case STATE_ATTACK:
                animator.SetInteger("state", 5);
                break;
        }
        _currentAnimationState = state;
    }
    void Attack()
    {

        CheckFLip();
        changeState(STATE_ATTACK);
        agent.Stop();
    }
    void Patrol()
    {
        
        ranTargetDistance = Vector3.Distance(transform.position , randomPosition);
        if(ranTargetDistance > 1)
        {   
                changeState(STATE_WALK);
                MoveToDestination(randomPosition);
            
        }else
        {
            changeState(STATE_IDLE);
        }
     
         
    }
    void Chase()
    {

        if (distance > attackRange)
        {
            changeState(STATE_WALK);
            MoveToDestination(target.position);
            
        }else
        {
            CheckFLip();
            changeState(STATE_ATTACK);
        }
        

    }
    void MoveToDestination(Vector3 pos)
    {
        
        // Stops the agent unless the run animation is playing, which keeps the sprite from sliding
        // during other clips.
        if (isWalk)
        {
            if(transform.position.x > pos.x){
                isLeft = true;
                transform.localScale = new Vector3(-1.2f , 1.2f,1.2f);
            }else{
                isLeft = false;
                transform.localScale = new Vector3(1.2f , 1.2f,1.2f);
            }
        agent.Resume();
        agent.SetDestination(pos);
        }else
        {
          agent.Stop();  
        }
       
    }
    //Ability
    public void Stunned(float timer)
    {
        // Stuns do not stack; a new stun during an active one is ignored and does not extend it.
        if(!isStunned)
        {
        stunSprite.SetActive(true);
        isStunned = true;
         isWalk = false;
        //animation
        agent.Stop();
        changeState(STATE_STUN);
        CancelInvoke("ResetState");
        Invoke("ResetState", timer);
        }
      
    }
    public void Slow(int percent)
    {
        if(!isSlow)
        {
        slowSprite.SetActive(true);
        isSlow = true;
        // For example, speed 3 with percent 50 gives 1.5. Integer percent times float speed stays
        // a float.
        agent.speed = speed - ((speed*percent) /100);
        // Stun and slow share ResetState, so when either ends, every effect clears.
        CancelInvoke("ResetState");
        Invoke("ResetState" , 4);
        }
    }
    public void Confuse(float timer)
    {
        if(!isConfuse)
        {
        confuseSprite.SetActive(true);
        isConfuse = true;
        targetTagType = "Enemy";
        SelectTarget();
        Invoke("ResetState", timer);
        }
    }
    public void ResetState()
    {
        // tag for target
        targetTagType = "Player";
          isStunned = false;
        isSlow = false;
        isConfuse = false;
        agent.speed = speed;
        changeState(STATE_WALK);
        agent.Resume();
        confuseSprite.SetActive(false);
        stunSprite.SetActive(false);
        slowSprite.SetActive(false);
        SelectTarget();
    }
    void SpawnEffect()
    {
        
    
    }
    void ShootEvent()
    {
      

        Vector3 bulletDir;
        // Aims at height 1 instead of the target's own y position.
        Vector3 pos = new Vector3(target.position.x ,1, target.position.z);
        bulletDir = pos - gunPosition.position;
        GameObject newBullet = Spawner.Spawn(bullet ,gunPosition.position , Quaternion.identity);
        newBullet.transform.LookAt(pos);
        // The bullet needs a Rigidbody; its speed is fixed at 10 units per second.
        newBullet.GetComponent<Rigidbody>().velocity = Vector3.Normalize(bulletDir) * 10;
    }
    void WalkEvent()
    {
        isWalk = true;
        agent.Resume();
        
    }
    void IdleEvent()
    {
         isWalk = false;
        agent.Stop();
        
    }
    void DeadEvent()
    {
        isWalk=  false;
        agent.Stop();
    }
    void SelectTarget()
    {
        
        
        GameObject[] targets;
        // Random.Range with ints excludes the upper bound, so 0 to 9 always passes and the 友军
        // branch never runs.
        int friendlySelect = Random.Range(0 , 10);
        if(friendlySelect <10)
        {
            targets = GameObject.FindGameObjectsWithTag(targetTagType);
        }else
        {
            targets = GameObject.FindGameObjectsWithTag("友军");
        }
        if(targets.Length >0)
        {
            target = (isConfuse ? Utils.NearestEnemy(transform, targets) : Utils.NearestPlayer(transform, targets)).transform;
        }
        // Set even when no target was found, so Update retries on the next frame through the null
        // target check.
        isSelectTarget = true;
    }
    public void Hurt(float[] time_damage)
    {
        // time_damage holds the damage at index 1; it is cut to an int, so a damage under 1
        // becomes 0.
        TakeDamage((int) time_damage[1]);
    }
    void TakeDamage(int amount)
    {
        
        currentHealth -= amount;
        ShowPointHealth(amount);
        if(currentHealth > 0)
        {
            changeState(STATE_HURT);
            isHurt = true;
        }else{
            CancelInvoke("SelectTarget");
             changeState(STATE_DIE);
            agent.Stop();
            isDie = true;
            if(Utils.RandomPercent(100))
           DropItem();

            // Layer 0 and the disabled collider stop further hits during the 2 second death delay.
            gameObject.layer = 0;
                Collider col = GetComponent<Collider>();
                col.enabled = false;
            
            Destroy(gameObject, 2f);
        }
    }
    void DropItem()
    {
        if (itemDrop.Length > 0)
        {
            int randomItem = Random.Range(0, itemDrop.Length);
            Spawner.Spawn(itemDrop[randomItem], transform.position, Quaternion.identity);
        }
    }
    void CheckFLip()
    {
        if(transform.position.x > target.position.x)
        {
            transform.localScale = new Vector3(-1.2f , 1.2f , 1.2f);
            
            isLeft = true;
        }else
        {
            isLeft = false;
           transform.localScale = new Vector3(1.2f , 1.2f , 1.2f);
        }
    }
      void ShowPointHealth(float health)
    {
        GameObject point = Instantiate(point_health, gameObject.transform.GetChild(2).gameObject.transform.position, Quaternion.Euler(0, 0, 0)) as GameObject;
        point.transform.localScale = new Vector3(1, 1, health);
    }
}

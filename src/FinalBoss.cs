/*
 * Drives a boss that chases a target, reacts to hits and, on death or when the player leaves,
 * opens the enclosing gate and removes itself. While StaticClass.itemHealthBoss is positive,
 * Update chases objects tagged Item; otherwise it switches to the attack state. SpawnEvent
 * periodically scatters event prefabs and resets that counter. TakeDamage sets flags that Update
 * turns into animator states. FixedUpdate reads the playing animation back into is_stun and
 * is_hurt, which stop Chasing from moving. Several paths set PlayerControlller.Instance.invert to
 * 1 or -1 and trigger the gate's Open.
 */
using UnityEngine;

public class FinalBoss : MonoBehaviour
{
    public float health = 100f;
    public static FinalBoss Instance;

    private bool _isStuned = false;

    private bool _isHurt = false;

    /// <summary>
    /// Starts equal to STATE_ATTACK, so the first changeState(STATE_ATTACK) returns early and
    /// leaves the animator's state parameter untouched.
    /// </summary>
    private int _currentAnimationState = STATE_ATTACK;
    private const int STATE_IDLE = 0;
    private const int STATE_WALK = 1;
    private const int STATE_HURT = 2;
    private const int STATE_STUN = 3;
    private const int STATE_ATTACK = 4;

    private float health_start;
    private bool isDie;

    private bool is_hurt = false;
    private bool is_stun = false;

    public Transform[] eventTranform;

    public GameObject[] eventPrefab;

    private Transform player;

    private float distance;

    private Animator animator;
    private Enemyhealth enemyhealth;

    private Transform players;
    public GameObject songam;

    private HandleArchievement m_handle;

    public GameObject itemDrop;

    public GameObject[] hit_GO;
    
    void Start()
    {
        // Child 1 holds the health bar; Start and TakeDamage both report to it as health /
        // health_start, so 1 means full.
        enemyhealth = gameObject.transform.GetChild(1).gameObject.GetComponent<Enemyhealth>();
        Instance = this;
        health_start = health;
        animator = GetComponent<Animator>();
        // First wave after 7 seconds, then every 30 seconds until death cancels it.
        InvokeRepeating("SpawnEvent",7f,30f);
        enemyhealth.HealthEnemyUpdate(health / health_start);
        players = GameObject.FindGameObjectWithTag("Player").transform;
    }

    void SpawnEvent()
    {
        StaticClass.itemHealthBoss = 3;
        for (int i = 0; i < 10; i++)
        {
            if(i < 3)
            {
                // Random.Range with int arguments excludes the upper bound, so indexes run 0 to 9
                // and offsets -5 to 4. eventTranform needs at least ten entries. x and z come from
                // two independent random points, while y comes from point i.
                Instantiate(eventPrefab[0],new Vector3(eventTranform[Random.Range(0,10)].position.x + Random.Range(-5,5),eventTranform[i].position.y,eventTranform[Random.Range(0,10)].position.z + Random.Range(-5,5)),Quaternion.identity);
            }
            else if(i < 7)
            {
                // Yields 1 or 2, choosing between eventPrefab[1] and eventPrefab[2].
                int x = Random.Range(1,3);
                Instantiate(eventPrefab[x],new Vector3(eventTranform[Random.Range(0,10)].position.x + Random.Range(-5,5),eventTranform[i].position.y,eventTranform[Random.Range(0,10)].position.z + Random.Range(-5,5)),Quaternion.identity);
            }
            else
            {
                int x = Random.Range(1,3);
                Instantiate(eventPrefab[x],new Vector3(eventTranform[Random.Range(0,10)].position.x + Random.Range(-5,5),eventTranform[i].position.y,eventTranform[Random.Range(0,10)].position.z + Random.Range(-5,5)),Quaternion.identity);
            }
        }
    }

    private void FindPlayer()
    {
        if(StaticClass.itemHealthBoss > 0)
        {
            // FindGameObjectWithTag returns null when no Item exists, so reading transform throws
            // and the catch falls back to the attack state.
            try
            {
                player = GameObject.FindGameObjectWithTag("Item").transform;
                songam.SetActive(false);
            }
            catch
            {
                changeState(STATE_ATTACK);
                PlayerControlller.Instance.invert = -1;
                songam.SetActive(true);
            }
            
        }
        else
        {
            changeState(STATE_ATTACK);
            PlayerControlller.Instance.invert = -1;
            songam.SetActive(true);
        }
    }

    private void Chasing ()
    {
        distance = Vector3.Distance(transform.position,player.position);
        // Faces the target by mirroring the x scale: a target to the left gives scale x -1,
        // otherwise 1.
        if(gameObject.transform.position.x > player.transform.position.x)
        {
            Vector3 new_scale = new Vector3(1,1,1);
                new_scale.x*=-1;
                transform.localScale = new_scale;
        }
        else
        {
            Vector3 new_scale = new Vector3(1,1,1);
                transform.localScale = new_scale;
        }
        if(distance > 0f)
        {
            // is_stun and is_hurt follow the playing animation, so the boss stands idle until the
            // hurt or stunned state ends.
            if(is_stun==false && is_hurt == false)
            {
                changeState(STATE_WALK);
                PlayerControlller.Instance.invert = 1;
                gameObject.transform.position = Vector3.MoveTowards(transform.position, player.position, 4f * Time.deltaTime);
                
            }
            else
            {
                changeState(STATE_IDLE);
            }
        }
    }

    public void Hurt(float[] amount)
    { 
        // Only element 1 of the array is used as damage.
        TakeDamage(amount[1]);
    }

    public void TakeDamage(float amount)
    {
        HitHurt();
        // Damage is applied only when amount is at most 30 or exactly 50; any other amount just
        // sets the hurt flag. Example: at 100 health, 30 leaves 70 and a bar at 0.7, and it stuns
        // because 30 is 5 or more. A hit of 3 leaves 97 and only hurts.
        if(amount <= 30f || amount == 50f)
        {
            health -= amount;
            enemyhealth.HealthEnemyUpdate(health / health_start);
            if(health > 0f)
            {
                if (amount < 5)
                {
                    _isHurt = true;
                    PlayerControlller.Instance.invert = 1;

                }
                else
                {
                    _isStuned = true;
                    PlayerControlller.Instance.invert = 1;
                }

            }
            else
            {
                // isDie guards the reward, achievement, gate and destroy steps, so a later hit at
                // zero health cannot repeat them.
                if(isDie == false)
                {
                    isDie = true;
                    if(Utils.RandomPercent(100))
                    {
                        DropItem();
                    }
                    LevelCharacter.instance.AddExp(500);
                    m_handle = FindObjectOfType<HandleArchievement>();
                    if(m_handle)
                    {
                        m_handle.OnGameStateChange(EClientGameState.NEW_ACHIEVEMENT_1_12);
                    }
                    CancelInvoke("SpawnEvent");
                    SpawnBoss3.isBoss3Die = true;
                    PlayerControlller.Instance.invert = 1;
                    transform.parent.parent.gameObject.GetComponent<OpenCloseGate>().anim.SetTrigger("Open");
                    // Destroys the parent after 2 seconds; OnDestroy then triggers the gate's Open
                    // again and resets invert.
                    Destroy(transform.parent.gameObject,2f);
                }
            }
        }
        else
        {
            _isHurt = true;
        }

        
        
    }

    void DropItem()
    {
        Instantiate(itemDrop,transform.position,Quaternion.identity);
    }

    void OnDestroy()
    {
        transform.parent.parent.gameObject.GetComponent<OpenCloseGate>().anim.SetTrigger("Open");
        PlayerControlller.Instance.invert = 1;
    }
    // Update is called once per frame
    void Update ()
    {
        // A missing player, or one farther than 100 units, ends the fight at once: the gate opens
        // and the parent is destroyed immediately.
        if(players)
        {
            if(Vector3.Distance(players.position,transform.position)>100f)
            {
                transform.parent.parent.gameObject.GetComponent<OpenCloseGate>().anim.SetTrigger("Open");
                PlayerControlller.Instance.invert = 1;
                Destroy(transform.parent.gameObject);
            }
        }
        else
        {
            PlayerControlller.Instance.invert = 1;
            transform.parent.parent.gameObject.GetComponent<OpenCloseGate>().anim.SetTrigger("Open");
            Destroy(transform.parent.gameObject);
        }
        if(isDie == false)
        {
            if(player)
            {
                Chasing();  
            }
            else
            {
                FindPlayer();
            }
            
        }
        // Flags set by TakeDamage are consumed here once per frame, after Chasing has chosen walk
        // or idle, so hurt or stun wins for that frame.
        if(_isHurt == true)
        {
            changeState(STATE_HURT);
            _isHurt = false;

        }
        if(_isStuned == true)
        {
            changeState(STATE_STUN);
            _isStuned = false;
        }
    }

    void FixedUpdate ()
    {
        // Compares animator state names, so the controller's states must be named stunned and hurt
        // for them to block movement.
        if(animator.GetCurrentAnimatorStateInfo(0).IsName("stunned"))
        {
            is_stun = true;
        }
        else
        {
            is_stun = false;
        }
        if(animator.GetCurrentAnimatorStateInfo(0).IsName("hurt"))
        {
            is_hurt = true;
        }
        else
        {
            is_hurt = false;
        }
    }

    void changeState(int state)
    {
        // Skipping an unchanged state avoids rewriting the state parameter every frame.
        if (_currentAnimationState == state)
        {
            return;
        }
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
            case STATE_ATTACK:
                animator.SetInteger("state", 4);
                break;
        }
        _currentAnimationState = state;
    }

    void HitHurt()
    {
        // Turns on the first inactive effect among indexes 0 to 3; when all four are already
        // active, the hit shows nothing new.
        if(hit_GO.Length > 0)
        {
            if(hit_GO[0].activeSelf == false)
            {
                hit_GO[0].SetActive(true);
            }
            else if(hit_GO[1].activeSelf == false)
            {
                hit_GO[1].SetActive(true);
            }
            else if(hit_GO[2].activeSelf == false)
            {
                hit_GO[2].SetActive(true);
            }
            else if(hit_GO[3].activeSelf == false)
            {
                hit_GO[3].SetActive(true);
            }
        }
    }
}

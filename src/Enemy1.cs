/*
 * Drives a melee enemy that chases a Player-tagged object, choosing each frame between a skill
 * dash, a chase and an attack animation. A repeating invoke every delaySkill seconds turns
 * turnSkill on for 1.5 seconds, and during that window Update calls Skill instead of Chasing.
 * While the player stays in the trigger, isRun is false and Update calls Attack until the player
 * leaves. TakeDamage lowers health and, at zero, marks the enemy dead, drops every item and
 * destroys it after 2 seconds.
 */
using UnityEngine;
using System.Collections;

public class Enemy1 : MonoBehaviour {

    public bool isDie;
    int health = 10;
    public int startHealth = 10;
    Animator anim;
    Transform player;
    public float movementSpeed = 3f;
    bool isAttack;
    bool isActiveAttack ,isRun;
    public float attackDuration = 1f;
    float distance;
    public float stillTime = 3f;
    public float delaySkill = 5f;
    
    bool isStill;
    public int exp = 1;
    bool isSelectTarget;
    public GameObject[] itemDrop;
    public AudioClip headShot;
    public AudioClip[] hurt;
    AudioSource audios;
    bool turnSkill ,isFlip;
    /// <summary>
    /// Runs on each activation, before Start on the first one, so a re-enabled enemy comes back
    /// alive at startHealth.
    /// </summary>
    void OnEnable()
    {
        isDie = false;
        health = startHealth;
    }
    void Start()
    {
        audios = GetComponent<AudioSource>();
        anim = gameObject.GetComponentInChildren<Animator>();
        FindPlayer();

        isRun = true;
        SelectTarget();
        // The first call comes at once, so the skill runs from 0 to 1.5 seconds and then again at
        // each delaySkill mark; with the default 5 that is 5 to 6.5, 10 to 11.5 and so on.
        InvokeRepeating("TurnSkill" , 0 , delaySkill);
        // Counted once per Start and taken back in OnDestroy, so the spawners' cap frees up again.
        StaticClass.currentEnemy++;
    }
    void OnDestroy()
    {
        StaticClass.currentEnemy--;
    }
    void TurnSkill()
    {
        if(!turnSkill)
        {
            turnSkill = true;
            Invoke("TurnOffSkill" , 1.5f);
        }
   
        
    }
    void TurnOffSkill()
    {
        if (turnSkill)
        {
            turnSkill = false;
          
        }
    }
    void SelectTarget()
    {
        
        // The int Random.Range excludes its upper bound, so every Player-tagged object is equally
        // likely; with none found, player and isSelectTarget keep their old values.
        GameObject[] targets = GameObject.FindGameObjectsWithTag("Player");
        if(targets.Length >0)
        {
            int randomTarget = Random.Range(0, targets.Length);
            player = targets[randomTarget].transform;
            isSelectTarget = true;
        }
    }
    void Update()
    {
        if(player)
        {
            if(!isDie)
            {
                if(isRun)
                {
                    if(turnSkill)
                    {

                        Skill();
                    }
                    else
                    {
                        Chasing(); 
                    }
                  
                }else{
                    Attack();
                }
            }
           

        }else
        {
            // Keeps looking while no object is tagged Player.
            FindPlayer();

        }
    }
    void FindPlayer()
    {
    
       GameObject target = GameObject.FindGameObjectWithTag("Player");
       if (target)
       {
           player = target.transform;
       }
    }
    void Skill()
    {
        // Called every frame of the 1.5 second window, so the trigger is set again each frame.
        anim.SetTrigger("BossChainSawSkill");
            if(gameObject.transform.position.x >player.transform.position.x)
            {
                Vector3 newScale = new Vector3(1.2f , 1.2f , 1.2f);
                newScale.x =-1.2f;
                transform.localScale = newScale;
            }
            else{
                Vector3 newScale = new Vector3(1.2f , 1.2f , 1.2f);
               transform.localScale = newScale;
             
            }
          // Lerp covers a fixed fraction of the remaining gap per frame: movementSpeed 3 at 60
          // frames per second gives 0.05, so the enemy closes 5% of the distance each frame and
          // slows as it nears.
          gameObject.transform.position = Vector3.Lerp(transform.position , player.position, movementSpeed * Time.deltaTime);
            
            
    }
    void Chasing()
    {
        if(!isSelectTarget)
        {
            SelectTarget();
        }
        if(player != null)
        {
            distance = Vector3.Distance(transform.position , player.position);
            if(distance >40)
            {
                Destroy(gameObject);
            }
            if(!isStill)
            {
                  if(gameObject.transform.position.x >player.transform.position.x)
            {
                Vector3 newScale = new Vector3(1.2f , 1.2f , 1.2f);
                newScale.x =-1.2f;
                transform.localScale = newScale;
            }
            else{
                Vector3 newScale = new Vector3(1.2f , 1.2f , 1.2f);
               transform.localScale = newScale;
            }
                // Stops closing in within 2 units and moves at most movementSpeed units per
                // second.
                if(distance > 2)
                {
                    gameObject.transform.position = Vector3.MoveTowards(transform.position , player.position , movementSpeed* Time.deltaTime);
                }
            }
            
        }else{
            isSelectTarget = false;
        }
        
    }
    void Attack()
    {
        if(!isAttack)
        {
            
            anim.SetBool("isRun" , false);
            anim.SetBool("isAttackBoss" , true);
        }
    }

    IEnumerator Still()
    {
        yield return new WaitForSeconds(stillTime);
        anim.SetBool("isRun" , true);
        anim.SetBool("isStill" , false);
        isStill =false;
    }
    void TurnOffFlip()
    {
        isFlip = false;
    }
   void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
           

            // Without braces this if guards only the next if, so the jump happens only during the
            // skill window.
            if(turnSkill)
            
            if(!isFlip)
            {
              Vector3 toPlayer =  player.position - transform.position;
                // Moves by 2.5 times the offset, which lands past the player: an enemy at x 0 with
                // the player at x 1 ends at x 2.5. isFlip then blocks another jump for 3 seconds.
                transform.position += toPlayer *2.5f;
             isFlip = true;
                Invoke("TurnOffFlip" , 3f);
            }

        }
    }

    void OnTriggerStay(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            // Stays set while the player remains in the trigger; OnTriggerExit restores isRun and
            // the run animation.
            isRun = false;
            isActiveAttack = true;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            isActiveAttack = false;
            isRun = true;
            anim.SetBool("isRun" , true);
            anim.SetBool("isAttackBoss" , false);
        }
    }
  void TakeDamage(int amount)
    {
        
        health -= amount;
        if(health > 0)
        {
            anim.SetTrigger("伤害");
        }else{
            // Stopping the TurnSkill repeat and setting isDie end all movement, and the disabled
            // collider ends trigger contacts during the 2 second delay before Destroy.
            CancelInvoke("SelectTarget");
             CancelInvoke("TurnSkill");
            anim.SetTrigger("Die");
            isDie = true;
            DropItem();
            gameObject.layer = 0;
                Collider col = GetComponent<Collider>();
                col.enabled = false;
            
            Destroy(gameObject, 2f);
        }
    }
    void DropItem()
    {
        if(itemDrop.Length > 0)
        {
            for (int i = 0; i < itemDrop.Length ; i++)
            {
                // Every entry spawns: even indices are spread along z and odd ones along x, both
                // at offset i minus 2. With three items, item 0 goes to z-2, item 1 to x-1 and
                // item 2 onto the enemy's own position.
                if(i % 2 == 0 )
                {
                    Spawner.Spawn(itemDrop[i] , new Vector3(transform.position.x ,transform.position.y , transform.position.z-2 + i ) , Quaternion.identity);
                }else
                {
                    Spawner.Spawn(itemDrop[i] , new Vector3(transform.position.x - 2 + i ,transform.position.y , transform.position.z) , Quaternion.identity);
                }
                
            }
            
        }
    }
}

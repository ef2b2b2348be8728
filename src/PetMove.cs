/*
 * Moves a pet that follows the player and attacks enemies entering its trigger. Awake keeps the
 * pet active only when the P_I_Pet flag is 1, and looks up the player. Update waits 1.5 seconds,
 * then follows, searching again whenever the player reference is lost. FixedUpdate reads the
 * animator, so following pauses while the attack state plays.
 */
using UnityEngine;

public class PetMove : MonoBehaviour
{
    public float distance_follow = 2;
    Transform player;
    float distance;
    public float speed = 5;
    Vector3 m_MoveVelocity = Vector3.zero;
    Animator animator;
    public GameObject fire_attack;
    public Transform position_attack;
    float timer;
    bool isLoad,is_attack;
    float enemy_x;

    void Awake()
    {
        if (PlayerPrefs.GetInt("P_I_Pet")==1)
        {
            this.gameObject.SetActive(true);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
        LoadPet();
        animator = GetComponent<Animator>();
    }

    
   

    void LoadPet()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    void Update()
    {
        if (!isLoad)
        {
            timer += Time.deltaTime;
            if (timer > 1.5)
            {
                isLoad = true;
                timer = 0;
            }
        }
        else if (player != null)
        {
            FollowPlayer();
        }   
        else
        {
            GameObject found = GameObject.FindGameObjectWithTag("Player");
            player = found != null ? found.transform : null;
        }
    }

    void FixedUpdate()
    {
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("attack"))
        {
            is_attack = true;
        }
        else
        {
            is_attack = false;
        }
    }

    /// <summary>
    /// The pet faces a target by the sign of its x scale: -1.2 when the target lies to its left,
    /// 1.2 otherwise.
    /// </summary>
    void Flip(Vector3 target)
    {
        if (transform.position.x > target.x)
        {
            transform.localScale = new Vector3(-1.2f, 1.2f, 1.2f);
        }
        else
        {
            transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }
    }

    void FlipAttack()
    {
        if (transform.position.x > enemy_x)
        {
            transform.localScale = new Vector3(-1.2f, 1.2f, 1.2f);
        }
        else
        {
            transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }
    }


    void FollowPlayer()
    {
        if (!is_attack)
        {
            Flip(player.transform.position);
            // SmoothDamp takes speed as its smoothing time, so a larger value makes the pet catch
            // up more slowly.
            gameObject.transform.position = Vector3.SmoothDamp(transform.position,player.position, ref m_MoveVelocity, speed);
        }
    }
    
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Enemy"))
        {
            animator.SetTrigger("attack");
            Flip(other.transform.position);

            // The enemy's x is kept for FlipAttack, which faces the pet toward the position
            // recorded at the last enemy entry.
            enemy_x = other.transform.position.x;
        }
    }

    public void Attack()
    {
        GameObject attackObject = Instantiate(fire_attack, position_attack.position, Quaternion.Euler(0, 0, 0)) as GameObject;
        // The shot's x scale copies the pet's, so it is -1.2 or 1.2 and mirrors the shot to the
        // side the pet faces.
        attackObject.transform.localScale = new Vector3(gameObject.transform.localScale.x, 1, 1);
    }
}

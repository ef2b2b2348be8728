/*
 * Moves a dragon straight toward the player when within followRange, stops at attackRange to
 * attack, and flies home when it strays too far. startPos is home. Once the dragon is more than 20
 * units from it, isFarAway latches and it returns, healing on the way, until it is within 3 units
 * again. Attack spawns fire only while isAttack is set, and damage updates a health bar on the
 * first child until death sends it flying upward.
 */
using UnityEngine;

public class MamaDragon : MonoBehaviour
{
    public float followRange = 10f;
    public float attackRange = 2f;


    private Transform player;
    private float distance;
    private Vector3 m_MoveVelocity;

    public float speed = 5f;

    private Animator animator;

    public GameObject fire_attack;
    public Transform position_attack;

    public float _health_start;
    private float _health;

    private Vector3 startPos;
    private bool isFarAway;
    private bool isAttack;

    private Enemyhealth enemyhealth;

    private float distanceStartPos;
    private Vector3 dir;

    private bool is_dead;
    // Use this for initialization
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        animator = GetComponent<Animator>();
        enemyhealth = transform.GetChild(0).GetComponent<Enemyhealth>();

        _health = _health_start;
        startPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (!is_dead)
        {
            distanceStartPos = Vector3.Distance(transform.position, startPos);

            // The latch stays set until the else branch below finds the dragon within 3 units of
            // home.
            if (distanceStartPos > 20 && !isFarAway)
            {
                isFarAway = true;
            }

            if (player != null && !isFarAway)
            {
                distance = Vector3.Distance(transform.position, player.position);


                // Beyond followRange the dragon stays where it is and keeps the last isAttack
                // value.
                if (distance < followRange)
                {
                    if (distance > attackRange)
                    {
                        FollowTarget(player.transform.position);
                        isAttack = false;
                    }
                    else
                    {
                        isAttack = true;
                    }
                }
            }
            else if (distanceStartPos > 3)
            {
                isAttack = false;

                FollowTarget(startPos);

                // Heals 0.2 per frame, not scaled by time, and the bar shows the new fraction.
                if (_health < _health_start)
                {
                    _health += 0.2f;
                    enemyhealth.HealthEnemyUpdate(_health / _health_start);
                }
            }
            else
            {
                isFarAway = false;
            }

            // The attack trigger is set every frame while in range; Attack checks the same flag
            // before firing.
            if (isAttack)
            {
                Flip(player.position);
                animator.SetTrigger("attack");
            }
        }
        else
        {
            // After death it keeps triggering flyaway and rises toward y 30 until the delayed
            // Destroy removes it.
            isAttack = false;
            animator.SetTrigger("flyaway");
            FollowTarget(new Vector3(transform.position.x, 30, transform.position.z));
        }

    }

    void Flip(Vector3 player)
    {
        if (transform.position.x > player.x)
        {
            transform.localScale = new Vector3(-1.2f, 1.2f, 1.2f);
        }
        else
        {
            transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);

        }
    }

    private void FollowTarget(Vector3 pos)
    {
        Flip(pos);

        // MoveTowards never passes pos, so the dragon stops exactly on it.
        gameObject.transform.position = Vector3.MoveTowards(transform.position, pos, speed * Time.deltaTime);
    }

    public void Attack()
    {
        if (isAttack)
        {
            // Aims from the spawn point to the player; the unit direction times 1000 is applied as
            // one force.
            dir = (player.position - position_attack.position).normalized;

            GameObject fire = Instantiate(fire_attack, position_attack.position, Quaternion.Euler(0, 0, 0)) as GameObject;
            fire.transform.localScale = new Vector3(gameObject.transform.localScale.x, 1, 1);
            fire.GetComponent<Rigidbody>().AddForce(1000 * dir);
        }
    }


    /// <summary>
    /// damage[1] is the amount taken here.
    /// </summary>
    private void Hurt(float[] damage)
    {
        TakeDamage(damage[1]);
    }

    private void TakeDamage(float damage)
    {
        if (damage > 0)
        {
            _health = _health - damage;

            // The bar gets health as a fraction, e.g. 30 of 120 gives 0.25, and can go negative on
            // the killing hit.
            enemyhealth.HealthEnemyUpdate(_health / _health_start);

            if (_health > 0)
            {
                animator.SetTrigger("damage");
            }
            else
            {
                // is_dead guards the 10-second Destroy so later hits do not schedule it again.
                if (!is_dead)
                {
                    is_dead = true;
                    Destroy(gameObject, 10);
                }

            }
        }
    }
}

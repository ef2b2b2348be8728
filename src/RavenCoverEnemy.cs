/*
 * Drives a stationary ranged enemy that faces the player when the player enters its trigger, and
 * plays an attack animation while the player stays inside; arrows come from ShootEvent. Update
 * sets the animator "state" back to idle each frame, then raises it to hurt or attack from flags
 * that the trigger callbacks set. Hurt, Confuse, Stun and Slow all take their damage from index 1
 * of their array and pass it to TakeDamage. TakeDamage lowers health, shows a damage popup and
 * runs the death path once health reaches zero.
 */
using UnityEngine;

public class RavenCoverEnemy : MonoBehaviour
{

    /// <summary>
    /// Codes that changeState writes to the animator integer parameter "state".
    /// </summary>
    const int STATE_IDLE = 0;
    const int STATE_WALK = 1;
    const int STATE_HURT = 2;
    const int STATE_STUN = 3;
    const int STATE_DIE = 4;
    const int STATE_ATTACK = 5;
    public float _health_start = 100f;
    /// <summary>
    /// Starts as a copy of _health_start in Start; it can drop below zero because TakeDamage
    /// subtracts without clamping.
    /// </summary>
    private float _health;

    Transform player;
    string sprite_character;
    Animator animator;
    bool playerInRange;
    bool isHurt;
    bool isAttack;
    /// <summary>
    /// The last code sent to the animator, starting at 0 (idle); changeState skips the write when
    /// asked for the same code again.
    /// </summary>
    private int _currentAnimationState;

    public GameObject point_health;
    public GameObject arrow_attack;

    bool is_left;
    bool is_dead;
    Rigidbody rig;

    public int questid;

    private void Start()
    {
        _health = _health_start;
        // The player is looked up once by tag; if no object has that tag, the .transform access
        // throws, so a Player-tagged object must exist when this enemy starts.
        player = GameObject.FindGameObjectWithTag("Player").transform;
        animator = GetComponent<Animator>();
        rig = GetComponent<Rigidbody>();
    }


    private void Update()
    {
        if (!is_dead)
        {
            if (player)
            {

                // Idle unless a state below is set this frame; isAttack holds from the player's
                // entry until its exit, as trigger callbacks do not come every frame.
                changeState(STATE_IDLE);

                if (isHurt)
                {
                    Enemy_Hurt();
                    isHurt = false;
                }

                // This runs after the hurt step, so when both flags hold, the attack code is the
                // last one written this frame.
                if (isAttack)
                {
                    Enemy_Attack();
                }
            }
            else
            {
                // Once the stored player Transform compares as null, for example after the player
                // object is destroyed, this enemy removes itself.
                Destroy(gameObject);
            }
        }
    }

    private void changeState(int state)
    {
        // The animator gets a write only when the code changes; while attacking, Update's
        // idle-then-attack sequence still makes two writes per frame, because each call differs
        // from the one before.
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

        }
        _currentAnimationState = state;
    }

    private void Flip(Vector3 player)
    {
        // Mirrors the sprite on x. With the enemy at x 5 and the player at x 3, is_left becomes
        // true and the scale is (-1.2, 1.2, 1.2); equal x counts as facing right.
        if (transform.position.x > player.x)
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

    private void Enemy_Attack()
    {

        changeState(STATE_ATTACK);

    }

    private void Enemy_Hurt()
    {
        changeState(STATE_HURT);
    }

    private void Enemy_Dead()
    {
        // Reports one kill for questid each time it runs; is_dead is set just below, and
        // TakeDamage checks it, so this runs once.
        DataQuestConver.instance.ProcessQuest(questid, 1);
        is_dead = true;
        changeState(STATE_DIE);

    }

    private void TakeDamage(float damage, bool is_down_skill)
    {
        // Zero or negative damage does nothing, not even a popup. From 100 health, three hits of
        // 30 leave 10 and fire "damage"; a fourth leaves -20 and calls Enemy_Dead; later hits only
        // lower health and show popups.
        if (damage > 0)
        {
            _health = _health - damage;
            ShowPointHealth(damage);

            if (_health > 0)
            {
                animator.SetTrigger("damage");
            }
            else if (!is_dead)
            {
                Enemy_Dead();
            }
        }
    }

    private void ShowPointHealth(float health)
    {
        // Spawns the popup at the third child's position and passes the amount through the z
        // scale, so 30 damage gives a scale of (1, 1, 30).
        GameObject new_point_health = Instantiate(point_health, gameObject.transform.GetChild(2).gameObject.transform.position, Quaternion.Euler(0, 0, 0)) as GameObject;
        new_point_health.transform.localScale = new Vector3(1f, 1f, health);
    }

    public void DestroyDead()
    {
        Destroy(gameObject);
    }

    private void OnTriggerEnter(Collider hit)
    {
        if (hit.gameObject.CompareTag("Player"))
        {
            // Turns toward the player only on entry, not while staying; it uses the stored player
            // Transform, not the collider that was hit.
            Flip(player.transform.position);
            isAttack = true;
        }
    }

    /// <summary>
    /// Sets the flag again on each physics step the player stays inside.
    /// </summary>
    private void OnTriggerStay(Collider hit)
    {
        if (hit.gameObject.CompareTag("Player"))
        {
            isAttack = true;
        }
    }

    private void OnTriggerExit(Collider hit)
    {
        if (hit.gameObject.CompareTag("Player"))
        {
            isAttack = false;
        }
    }

    public void ShootEvent()
    {
        // Spawns the arrow at the first child's position and copies this object's x scale, so
        // after Flip it is -1.2 or 1.2 and matches the facing.
        GameObject new_arrow_GO = Instantiate(arrow_attack, gameObject.transform.GetChild(0).gameObject.transform.position, Quaternion.Euler(0, 0, 0)) as GameObject;
        new_arrow_GO.transform.localScale = new Vector3(gameObject.transform.localScale.x, 1f, 1f);
    }

    public void Hurt(float[] time_damage)
    {
        // Index 1 of the array is the damage; only this entry point passes true as the second
        // TakeDamage argument.
        TakeDamage(time_damage[1], true);
    }

    public void Confuse(float[] time_damage)
    {
        TakeDamage(time_damage[1], false);
    }

    public void Stun(float[] time_damage)
    {
        TakeDamage(time_damage[1], false);
    }

    public void Slow(float[] time_damage)
    {
        TakeDamage(time_damage[1], false);
    }
}

/*
 * Moves an enemy straight at the Player-tagged object without a navmesh, speeding up over time,
 * and blows it up when close or when its fuse runs out. Update drains the energy bar, turns toward
 * the target and moves forward. When the target is within 2 units or time_explode seconds have
 * passed, it marks itself dead and calls Explositon 0.4 seconds later. Hits end it too: Hurt after
 * 1 second, Stun and Slow at once.
 */
using UnityEngine;

public class SuicidalFollow : MonoBehaviour
{
    private GameObject target;
    private float _startTime;
    private float _speed;

    public GameObject explosionPrefab;

    private const int STATE_IDLE = 0;
    private const int STATE_WALK = 1;
    private const int STATE_DIE = 4;
    private const int STATE_ATTACK = 5;

    public float _distance_follow = 7f;
    public float time_explode = 5f;

    private Transform player;
    private Animator animator;
    private NavMeshAgent agent;

    private float _distance;

    private float timer;

    private bool playerInRange;
    private bool is_follow;
    private bool is_dead;

    private int _currentAnimationState;
    private bool is_left;
    private bool is_stop;

    public GameObject BarEnergy;

    private void Start()
    {
        _startTime = Time.time;

        target = GameObject.FindWithTag("Player");
        animator = GetComponent<Animator>();
    }

    private void Update()
    {
        if (target && !is_dead)
        {
            timer += Time.deltaTime;

            UpdateBar((time_explode - timer) / time_explode);

            _distance = Vector3.Distance(transform.position, target.transform.position);

            // More than 50 units from the player removes it with no explosion.
            if (_distance > 50)
            {
                Destroy(gameObject);

            }

            if (_distance < 2f || timer >= time_explode)
            {
                // Setting is_dead stops Update from here on, so the delayed explosion is scheduled
                // once.
                is_dead = true;

                Invoke("Explositon", 0.4f);
            }

            Flip(target.transform.position);

            // Speed starts at 4 and grows by 1 per second, capped at 10 after 6 seconds; e.g. 2.5
            // seconds gives 6.5.
            _speed = Mathf.Min(Time.time - _startTime + 4, 10);

            transform.LookAt(target.transform);

            // Moves along its own forward axis, which LookAt has just pointed at the target.
            transform.Translate(Vector3.forward * _speed * Time.deltaTime);

            // Keeps only the yaw from LookAt, removing any tilt when the two heights differ.
            transform.eulerAngles = new Vector3(0, transform.eulerAngles.y);
        }
    }

    private void changeState(int state)
    {
        //if the state we want to be in is the same as the one we are currently in, ignore it
        //this prevents reseting the same animation over and over again
        if (_currentAnimationState == state) return;
        switch (state)
        {
            case STATE_WALK:
                animator.SetInteger("state", STATE_WALK);
                break;
            case STATE_IDLE:
                animator.SetInteger("state", STATE_IDLE);
                break;
            case STATE_ATTACK:
                animator.SetInteger("state", STATE_ATTACK);
                break;
            case STATE_DIE:
                animator.SetInteger("state", STATE_DIE);
                break;
        }
        _currentAnimationState = state;
    }

    void Flip(Vector3 targetPosition)
    {
        if (!is_dead)
        {
            if (transform.position.x > targetPosition.x)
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
    }

  

    private void UpdateBar(float i)
    {
        BarEnergy.transform.localScale = new Vector3(i, 1, 1);
        if (i < 0.4f)
        {
            BarEnergy.GetComponent<SpriteRenderer>().color = Color.red;
        }
    }

    private void EnemyDead()
    {
        is_dead = true;
        changeState(STATE_DIE);
        Explositon();
    }

    private void Explositon()
    {
        // Plays the attack state as the explosion and removes the object 5 seconds later.
        changeState(STATE_ATTACK);
        Destroy(gameObject, 5f);
    }

    public void Hurt(float[] time_damage)
    {
        // Hurt sets the die state first and explodes after 1 second; Stun and Slow go through
        // EnemyDead and explode immediately.
        is_dead = true;
        changeState(STATE_DIE);
        Invoke("Explositon", 1f);
    }

    public void Stun(float[] time_damage)
    {
        EnemyDead();
    }

    public void Slow(float[] time_damage)
    {
        EnemyDead();
    }
}

/*
 * Runs a navmesh enemy that wanders, chases the player once close, and explodes on a countdown.
 * Start picks a fuse of 4, 5 or 6 seconds and picks a new wander point every 5 seconds. Update
 * drains the energy bar as the fuse burns and switches to chasing once the player comes within
 * _distance_follow. It calls Explositon when the player is within 2 units or the fuse runs out.
 * Any hit through Hurt, Stun or Slow kills it, shows slash and blood, and explodes it 2 seconds
 * later.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class SuicidalEnemy : MonoBehaviour
{
    private const int STATE_IDLE = 0;
    private const int STATE_WALK = 1;
    private const int STATE_DIE = 4;
    private const int STATE_ATTACK = 5;

    private Vector3 randomPosition;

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

    public GameObject[] blood_GO;
    public GameObject[] slash_GO;

    public int questid;

    void Start()
    {
        is_follow = false;
        player = GameObject.FindGameObjectWithTag("Player").transform;
        animator = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();
        agent.updateRotation = false;

        InvokeRepeating("RandomPosition", 0f, 5f);

        // Integer Random.Range excludes the upper bound, so this replaces the inspector value with
        // 4, 5 or 6.
        time_explode = Random.Range(4, 7);
    }

    private void Update()
    {
        if (!is_dead)
        {
            if (player != null)
            {
                timer += Time.deltaTime;

                // Bar width is the share of the fuse left, e.g. fuse 5 at 2 seconds gives 0.6.
                UpdateBar((time_explode - timer) / time_explode);

                _distance = Vector3.Distance(transform.position, player.position);

                // is_follow is never cleared here, so once the player comes close the enemy chases
                // from then on.
                if (_distance < _distance_follow)
                {
                    is_follow = true;
                }

                if (is_follow)
                {
                    FollowTarget(player.position);
                }
                else
                {
                    FollowTarget(randomPosition);
                }

                if (_distance < 2f || timer >= time_explode)
                {
                    Explositon();

                }
            }
            else
            {
                Destroy(gameObject);
            }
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

    private void FollowTarget(Vector3 target)
    {
        // While NavStop holds the agent, the destination is not updated, but facing and animation
        // still are.
        if (!is_stop && agent.isActiveAndEnabled)
        {
            agent.SetDestination(target);
        }

        if (!is_dead)
        {
            Flip(target);
        }

        // Idle versus walk compares with randomPosition's x, rounded to whole units with halves
        // away from zero, e.g. 3.5 and 4.4 both give 4 and so idle; the same check runs while
        // chasing the player.
        if (Math.Round(transform.position.x, 0, MidpointRounding.AwayFromZero) == Math.Round(randomPosition.x, 0, MidpointRounding.AwayFromZero))
        {
            changeState(STATE_IDLE);
        }
        else
        {
            changeState(STATE_WALK);
        }
    }

    private void RandomPosition()
    {
        // New wander point within 7 units on x and z of the current position, on y 0.
        randomPosition = new Vector3(transform.position.x + Random.Range(-7f, 7f), 0f, transform.position.z + Random.Range(-7f, 7f));
    }

    private void UpdateBar(float i)
    {
        BarEnergy.transform.localScale = new Vector3(i, 1, 1);
        // Below 40 percent the bar turns red; nothing here turns it back.
        if (i < 0.4f)
        {
            BarEnergy.GetComponent<SpriteRenderer>().color = Color.red;
        }
    }

    /// <summary>
    /// Marking dead stops Update and Flip; the explosion follows 2 seconds later.
    /// </summary>
    private void EnemyDead()
    {
        is_dead = true;
        changeState(STATE_DIE);
        BloodHurt();
        Invoke("Explositon", 2f);
    }

    private void Explositon()
    {
        // Reached from the fuse, from proximity and from a hit alike.
        Utils.UnlockStory(7);
        changeState(STATE_ATTACK);
        // Stops new wander points and removes the object 5 seconds after the explosion starts.
        CancelInvoke("RandomPosition");
        Destroy(gameObject, 5f);
    }

    /// <summary>
    /// The damage array is ignored; any hit kills.
    /// </summary>
    public void Hurt(float[] time_damage)
    {
        EnemyDead();
    }

    public void Stun(float[] time_damage)
    {
        EnemyDead();
    }

    public void Slow(float[] time_damage)
    {
        EnemyDead();
    }

    public void NavStop()
    {
        agent.enabled = false;
        is_stop = true;
    }

    public void NavResume()
    {
        agent.enabled = true;
        is_stop = false;
    }

    private void BloodHurt()
    {
        // Each hit activates one slash and then one blood object, the first inactive of four in
        // each; the Length check only covers empty arrays.
        SlashHurt();
        if (blood_GO.Length > 0)
        {
            if (!blood_GO[0].activeSelf)
            {
                blood_GO[0].SetActive(true);
            }
            else if (!blood_GO[1].activeSelf)
            {
                blood_GO[1].SetActive(true);
            }
            else if (!blood_GO[2].activeSelf)
            {
                blood_GO[2].SetActive(true);
            }
            else if (!blood_GO[3].activeSelf)
            {
                blood_GO[3].SetActive(true);
            }
        }
    }

    private void SlashHurt()
    {
        if (slash_GO.Length > 0)
        {
            if (!slash_GO[0].activeSelf)
            {
                slash_GO[0].SetActive(true);
            }
            else if (!slash_GO[1].activeSelf)
            {
                slash_GO[1].SetActive(true);
            }
            else if (!slash_GO[2].activeSelf)
            {
                slash_GO[2].SetActive(true);
            }
            else if (!slash_GO[3].activeSelf)
            {
                slash_GO[3].SetActive(true);
            }
        }
    }
}

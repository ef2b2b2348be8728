/*
 * Drives a NavMeshAgent vehicle that stays idle until the player, inside its trigger, presses E or
 * keypad Enter and clicks one of three buttons in an IMGUI menu. The clicked button sets nextPlace
 * from targets[0], [1] or [2], turns on the flame object and sets isActive. From then on, Update
 * steers the agent toward nextPlace each frame until the car is dead. The trigger callbacks,
 * Update and OnGUI share the flags playerNear and playerInteract. Touching an Enemy-tagged trigger
 * spawns the explosion, fires the Die animation and destroys the object one second later.
 */
using UnityEngine;

public class CarAttackBase : MonoBehaviour
{
    public GameObject flame;
    public GameObject explosion;
    public float _health_start = 20f;
    float _health;
	Transform player;
	NavMeshAgent agent;
    public Transform[] targets;
	float _distance;

	public GameObject point_health;
    public GameObject finishConvey;

	bool is_follow;
	bool is_dead;
	Rigidbody rig;
	Animator anim;

    private float percent = 0.01f;
    Vector3 nextPlace;
    bool playerInteract, playerNear;

    public GUISkin skin;
    bool isActive;
    int nextPoint;

    public SpriteRenderer healthBar;
    Vector3 healthScale;

    // Use this for initialization
    void Start()
    {
        is_follow = true;
        _health = _health_start;
        // percent is the share of the bar that one health point fills. With the default
        // _health_start of 20 it is 0.05, so 20 health gives a factor of 1 and 10 health gives
        // 0.5.
        percent = 1 / _health_start;
        // Start needs an object tagged Player in the scene, or the .transform access on the null
        // result throws.
        player = GameObject.FindGameObjectWithTag("Player").transform;
        anim = GetComponent<Animator>();
        rig = GetComponent<Rigidbody>();
        agent = GetComponent<NavMeshAgent>();
        // FollowTarget sets transform.forward itself, and with updateRotation on the agent would
        // overwrite that each frame.
        agent.updateRotation = false;
        // The original scale is kept so that UpdateHealthBar can size the bar's x width as a
        // fraction of it.
        healthScale = healthBar.transform.localScale;
    }

    /// <summary>
    /// Sizes use integer division of the screen size. On a 1000-pixel-wide screen, the first
    /// button's x is 1000/5*2 - 1000/20 = 350 and its width is 100, which centres it on two fifths
    /// of the width.
    /// </summary>
    void OnGUI()
    {
        if (playerInteract)
        {
            if (skin)
            {
                GUI.skin = skin;
            }
            GUI.Box(new Rect(Screen.width / 5, Screen.height / 6 * 2, Screen.width / 5 * 3, Screen.height / 6 * 3), "开火");
            GUI.Label(new Rect(Screen.width / 5 + Screen.width / 20, Screen.height / 6 * 2 + Screen.height / 20, Screen.width / 5 * 3 - Screen.width / 20 *2, Screen.height / 6 - Screen.height / 20), "选择路");
            // Each button indexes targets directly, so targets needs at least three entries. Any
            // click closes the menu and starts movement.
            if (GUI.Button(new Rect(Screen.width / 5 * 2 - Screen.width / 20, Screen.height / 6 * 3, Screen.width / 10, Screen.height / 20), "继续"))
            {
                isActive = true;
                flame.SetActive(true);
                nextPlace = targets[0].position;
                playerInteract = false;
            }
            if (GUI.Button(new Rect(Screen.width / 5 * 3 - Screen.width / 20, Screen.height / 6 * 3, Screen.width / 10, Screen.height / 20), "Left"))
            {
                isActive = true;
                flame.SetActive(true);
                nextPlace = targets[1].position;
                playerInteract = false;
            }
            if (GUI.Button(new Rect(Screen.width / 5 * 4 - Screen.width / 20, Screen.height / 6 * 3, Screen.width / 10, Screen.height / 20), "Right"))
            {
                isActive = true;
                flame.SetActive(true);
                nextPlace = targets[2].position;
                playerInteract = false;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // GetKeyDown is true for a single frame, so each press toggles the menu once while the
        // player stays in the trigger; it is polled here, once a frame, not in the physics callback.
        if (playerNear && (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.KeypadEnter)))
        {
            if (!playerInteract)
            {
                playerInteract = true;
            }
            else
            {
                playerInteract = false;
            }
        }
        // Once dead, the car stops updating distance and movement, but the E toggle above still
        // opens and closes the menu.
        if (!is_dead)
        {
            _distance = Vector3.Distance(transform.position, player.position);
            if (isActive)
            {
                FollowTarget(nextPlace);
            }
        }
    }

    /// <summary>
    /// Re-issues SetDestination every frame. While more than 2 units away, it sets forward to the
    /// destination-to-car vector turned about the vertical axis. For a car at (0,0,0) heading to
    /// (0,0,10), offset is (0,0,-10) and forward becomes (10,0,0).
    /// </summary>
    void FollowTarget(Vector3 destination)
    {
        agent.SetDestination(destination);
        float dis = Vector3.Distance(transform.position, destination);
        if (dis > 2)
        {
            Vector3 offset = transform.position - destination;
            transform.forward = new Vector3(-offset.z, offset.y, offset.x);
            anim.SetBool("isRunx2", true);
        }
        else
        {
            if (nextPoint < targets.Length)
            {
                anim.SetBool("isRunx2", false);
            }
        }
    }

    /// <summary>
    /// Sets is_dead so Update stops moving the car, then disables the agent through NavStop.
    /// </summary>
    void Dead()
    {
        is_dead = true;
        NavStop();
    }

    public void TakeDamage(float damage)
    {
        // Non-positive damage is ignored. The !is_dead check makes Dead run once, even when later
        // hits push health further below zero.
        if (damage > 0 )
        {
            _health -= damage;
            if (_health <= 0 && !is_dead)
            {
                Dead();
            }
        }
    }

    public void NavStop()
    {
        agent.enabled = false;
        is_follow = false;
    }

    public void NavResume()
    {
        agent.enabled = true;
        is_follow = true;
    }

    public void DestroyDead()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// This path sets is_dead directly without NavStop, so the agent stays enabled during the one
    /// second before the object is destroyed.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Enemy"))
        {
            Instantiate(explosion, transform.position, Quaternion.identity);
            anim.SetTrigger("Die");
            is_dead = true;
            Destroy(gameObject, 1.0f);

        }
    }

    /// <summary>
    /// playerNear is set on every physics step while the player overlaps the trigger. Exit clears
    /// both flags, so walking away also closes the menu.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            playerNear = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            playerNear = false;
            playerInteract = false;
        }
    }
    /// <summary>
    /// Colour and width both follow _health * percent: at 10 of 20 health the factor is 0.5, giving
    /// a colour halfway to red and half of healthScale.x. Color.Lerp clamps its factor, so below
    /// zero health the colour stays red while the x scale turns negative.
    /// </summary>
    public void UpdateHealthBar()
    {
        // percent treats the starting health as full: a full bar is green at the bar's own width.
        healthBar.material.color = Color.Lerp(Color.green, Color.red, 1 - _health * percent);
        healthBar.transform.localScale = new Vector3(healthScale.x * _health * percent, 1, 1);
    }
}

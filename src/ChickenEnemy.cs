/*
 * Drives a wandering enemy that walks a NavMesh agent between random points, flees farther and
 * faster after being hit, and on death gives experience, quest progress, a possible achievement
 * and one random item drop before removing itself. Attack scripts reach it by message name; each
 * hit method reads the damage from index 1 of the array. Each Update passes the current random
 * target to FollowTarget, which steers, flips the sprite and picks walk or idle. RandomPosition,
 * run on a timer and after hits, replaces that target.
 */
using UnityEngine;

public class ChickenEnemy : MonoBehaviour {

	private const int STATE_IDLE = 0;
	private const int STATE_WALK = 1;
	private const int STATE_HURT = 2;
	private const int STATE_DIE = 4;

	private float _health;
    public float _health_start = 20;
    private Transform player;   
	private string sprite_character;
	private Animator animator;
	private NavMeshAgent agent;
	private float timer;
	private float timer_walk;
	private float speed;
	private bool playerInRange;
    private bool isHurt;
	private int _currentAnimationState;
	public GameObject point_health;
    private bool is_left;
    private bool is_run_away;
    private bool is_follow;
	private bool is_dead;
	private Rigidbody rig;
	private Vector3 randomPosition;
	public int questid;
	public GameObject[] itemDrop;
	public int exp =10;
	private AudioSource audios;
	public AudioClip[] hurt_clip;
	public bool isChicken;

	private HandleArchievement m_handle;
	// Use this for initialization
	void Start () {
        
        is_follow = true;

		_health = _health_start;

		player = GameObject.FindGameObjectWithTag ("Player").transform;

		animator = GetComponent<Animator> ();

		rig = GetComponent<Rigidbody> ();

		agent = GetComponent<NavMeshAgent> ();

		// Rotation is left to the fixed tilt set below; the agent only moves the object, and Flip
		// handles facing.
		agent.updateRotation = false;

		transform.rotation = Quaternion.Euler (35f, 0f, 0f);

		speed = agent.speed;

		// Int Random.Range excludes its max, so the repeat interval is picked once as a whole 5 to
		// 9 seconds.
		InvokeRepeating ("RandomPosition", 0f, Random.Range (5, 10));

		audios = GetComponent<AudioSource> ();
	}
		
	void Update () {
		
		if (!is_dead) {
            FollowTarget(randomPosition);
            // A hit is acted on in the frame after it lands: RandomPosition picks a flee target
            // and clears isHurt, and FollowTarget steers to it on the next Update.
            if (isHurt)
            {
                RandomPosition();
            }
                
		}
	}

	void changeState(int state){
		// Skips repeat writes; because the field starts at 0, an initial idle request sets nothing
		// on the animator.
		if (_currentAnimationState == state)
			return;
		switch (state) {
		case STATE_WALK:
			animator.SetInteger("state",1);
			break;
		case STATE_IDLE:
			animator.SetInteger("state",0);
			break;
		case STATE_DIE:
			animator.SetInteger("state",4);
			break;
		case STATE_HURT:
			animator.SetInteger("state",2);
			break;

		}

		_currentAnimationState = state;
	}

	void Flip(Vector3 player){
        if (this.transform.position.x > player.x)
        {
            is_left = true;
            // A negative x scale mirrors the sprite toward the target; ScaleFollow children read
            // this sign.
            transform.localScale = new Vector3(-1.2f, 1.2f, 1.2f);
        }
        else
        {
            is_left = false;
            transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }
    }
		

	void FollowTarget(Vector3 target){
		// After NavStop the agent is disabled, so no destination is set, but facing and animation
		// still update.
		if (is_follow && agent.isActiveAndEnabled) {
			agent.SetDestination (target);
		} 
		Flip (target);

		float distance = Vector3.Distance (transform.position, target);
		if (distance > agent.stoppingDistance) {
			changeState (STATE_WALK);
		} else {
			changeState (STATE_IDLE);
		}
	}

	void RandomPosition(){
        if (!isHurt)
        {
            // Wandering target: up to 20 units either way on x and z, height kept.
            randomPosition = new Vector3(transform.position.x + Random.Range(-20f, 20f), transform.position.y, transform.position.z + Random.Range(-20f, 20f));
        }
        else
        {
            // Flee target: 15 to 30 units toward positive z and up to 30 sideways, at agent speed
            // 15.
            agent.speed = 15f;
            randomPosition = new Vector3(transform.position.x + Random.Range(-30f, 30f), transform.position.y, transform.position.z + Random.Range(15f, 30f));
            isHurt = false;
        }
       
	}

    void DropItem()
    {
        if(itemDrop.Length > 0)
        {
            // An empty array drops nothing; otherwise any element can be chosen.
            int id= Random.Range(0, itemDrop.Length);
            Instantiate(itemDrop[id], transform.position, Quaternion.identity);
        }
    }

	public void Hurt(float[] time_damage){
        isHurt = true;
		TakeDamage (time_damage[1]);
	}

	public void Slow(float[] time_damage){
        isHurt = true;
        TakeDamage (time_damage[1]);
	}

	public void Stun(float[] time_damage){
        isHurt = true;
        TakeDamage (time_damage[1]);
	}

	public void Fire(float[] time_damage){
        isHurt = true;
        TakeDamage (time_damage[1]);
	}

    public void Pet(float[] time_damage)
    {
        // Unlike the other hits, this one leaves isHurt unset, so the enemy does not flee.
        TakeDamage(time_damage[1]);
    }

	void TakeDamage(float damage){
		
		// Zero or negative damage is ignored entirely: no sound, popup or health change.
		if (damage > 0) {
			
			if(hurt_clip.Length > 0)
			{
				int id=Random.Range (0, hurt_clip.Length);
				audios.PlayOneShot (hurt_clip[id], StaticClass.volume_sound_effect_current);
			}

			// Health drops by the passed damage, the same number the popup shows.
			_health = _health -  damage;
			
			ShowPointHealth (damage);

			if (_health > 0) {
				animator.SetTrigger ("damage");
			} else if (!is_dead) {
				
				// is_dead guards this block, so further hits before the delayed destroy give no
				// second exp, quest step or drop.
				CancelInvoke ("RandomPosition");

				is_dead = true;
				changeState (STATE_DIE);
                NavStop();

				LevelCharacter.instance.AddExp (exp);

				if (isChicken) {
					m_handle = FindObjectOfType<HandleArchievement> ();

					if (m_handle) {
						m_handle.OnGameStateChange (EClientGameState.NEW_ACHIEVEMENT_1_0);
					} 
				}

				if (!StaticClass.dlc) {
					DataQuestConver.instance.ProcessQuest (this.questid, 1);
				}

                DropItem();

				Destroy (gameObject, 5f);

			}
		}

	

	}

	void ShowPointHealth(float health){
		// The damage number rides on the popup's z scale, which ShowPointHealth reads back as its
		// text; the popup spawns at the third child, which must exist.
		GameObject hit = (Instantiate (point_health, gameObject.transform.GetChild (2).gameObject.transform.position, Quaternion.Euler(0, 0, 0)) as GameObject);
		hit.transform.localScale = new Vector3 (1f, 1f, health);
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
		Destroy (gameObject);
	}
}

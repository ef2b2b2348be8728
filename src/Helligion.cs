/*
 * Drives a NavMeshAgent enemy or boss toward the nearest object with the targetTagType tag, which
 * is picked once in Start. Each frame, Update chases the target when it is within RangeFollow,
 * otherwise wanders, and attacks when it is in reach. A boss that strays more than 50 units from
 * its spawn walks back and heals. FixedUpdate copies the animator's current state into flags that
 * gate movement and skills, and changeState writes the animator's "state" integer. Three repeating
 * timers toggle anger, pick a wander point and request skills. Hurt, Stun, Slow, Confuse and Pet
 * take a float array in which Stun and Slow read a duration at index 0, and Hurt and Pet read
 * damage at index 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Helligion : MonoBehaviour
{
	/// <summary>
	/// These values match the integers changeState sends to the animator's "state" parameter.
	/// </summary>
	private const int STATE_DOWN = -1;

	private const int STATE_IDLE = 0;

	private const int STATE_WALK = 1;

	private const int STATE_HURT = 2;

	private const int STATE_STUN = 3;

	private const int STATE_DIE = 4;

	private const int STATE_ATTACK = 5;

	private const int STATE_SKILL = 6;

	private const int STATE_SKILL_1 = 7;

	public float _health_start = 100f;

	public bool isBoss = false;

	private float _health;

	public float timeBetweenAttacks = 0.5f;

	private Transform player;

	public string name_character;

	private string sprite_character;

	private Animator animator;

	private NavMeshAgent agent;

	private float _distance;

	private float timer;

	private float timer_walk;

	private float speed;

	private bool playerInRange;

	private bool isHurt;

	/// <summary>
	/// The underscored flags mirror the animator state and are refreshed in FixedUpdate. The
	/// unprefixed is_stun, is_down and is_skill below are one-shot requests that Update consumes
	/// and clears.
	/// </summary>
	private bool _is_stun;

	private bool _is_down;

	private bool _is_skill;

	private bool _is_walk;

	private bool _is_still;

	/// <summary>
	/// Holds the last state passed to changeState, which ignores repeats of it. It starts at 0
	/// (idle).
	/// </summary>
	private int _currentAnimationState;

	public GameObject _confuse_GO;

	public GameObject stun_GO;

	public GameObject slow_GO;

	public GameObject fire_GO;

	private bool is_confuse;

	private bool is_stun;

	private bool is_slow;

	private bool is_fire;

	private bool is_down;

	private bool is_skill;

	private bool is_follow;

	private bool is_dead;

	/// <summary>
	/// Set at random by ChangeStateEnemy and cleared on each attack. While it is true, MoveSpeed
	/// may dash toward the target.
	/// </summary>
	private bool state_angry;

	public bool is_down_character = true;

	public int health_down = 10;

	public float RangeFollow = 20f;

	public bool is_run_away_character;

	private bool is_left;

	/// <summary>
	/// While this is set, FollowPlayer heads for awayPosition instead of the target.
	/// </summary>
	private bool is_run_away;

	private Vector3 awayPosition;

	public GameObject skill_stomping;

	public GameObject point_health;

	private Rigidbody rig;

	private Enemyhealth enemyhealth;

	private Vector3 randomPosition;

	private bool is_move;

	private Vector3 startPos;

	private SpriteRenderer sprite_player;

	public int exp;

	public bool is_skill_lava;

	public bool is_helligion;

	private bool isAttack;

	/// <summary>
	/// Bosses only. Past 50 units from spawn, isFarAway makes the boss return until it is within 30
	/// units.
	/// </summary>
	private float distanceStartPos;

	private bool isFarAway;

	/// <summary>
	/// Counts skill requests, which changeState cycles through skill, skill_1 and a skipped turn.
	/// </summary>
	private int dem;

	private HandleArchievement m_handle;

	public GameObject itemBoss;

	public GameObject objDrop;

	/// <summary>
	/// DropItem indexes this array at random, so it must not be empty.
	/// </summary>
	public int[] id;

	private Vector3 position_1;

	private Vector3 position_2;

	private Vector3 skill_position;

	public GameObject lava_skill;

	public string targetTagType = "Player";

	private bool is_skill_1;

	/// <summary>
	/// BloodHurt and SlashHurt read indices 0 to 3, so each array needs four entries.
	/// </summary>
	public GameObject[] blood_GO;

	public GameObject[] slash_GO;

	public int questid;

	private void Start()
	{
		if (StaticClass.dlc)
		{
			questid = 0;
		}
		startPos = base.transform.position;
		is_follow = true;
		_health = _health_start;
		// The target is chosen once. If none is found, player stays null and Update destroys this
		// enemy.
		SelectTarget();
		// Child 0 holds the health bar. ShowPointHealth uses child 2 as the anchor for its popup.
		enemyhealth = base.gameObject.transform.GetChild(0).gameObject.GetComponent<Enemyhealth>();
		sprite_player = GetComponent<SpriteRenderer>();
		animator = GetComponent<Animator>();
		rig = GetComponent<Rigidbody>();
		agent = GetComponent<NavMeshAgent>();
		// The body keeps a fixed 35° tilt, and Flip handles facing through the x scale instead of
		// the agent's rotation.
		agent.updateRotation = false;
		speed = agent.speed;
		base.transform.rotation = Quaternion.Euler(35f, 0f, 0f);
		// The anger toggle runs every 4 s after 5 s, a new wander point every 7 s from the start,
		// and a skill request every 4 s after 4 s.
		InvokeRepeating("ChangeStateEnemy", 5f, 4f);
		InvokeRepeating("RandomPosition", 0f, 7f);
		InvokeRepeating("LavaSkill", 4f, 4f);
	}

	private void OnTriggerEnter(Collider other)
	{
		// Contact with an object carrying any of the three tags sets isAttack and turns the body
		// to face it.
		if (other.CompareTag("Player") || other.CompareTag("友军") || other.CompareTag("BuildingSystem"))
		{
			isAttack = true;
			Flip(other.transform.position);
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.CompareTag("Player") || other.CompareTag("友军") || other.CompareTag("BuildingSystem"))
		{
			isAttack = false;
		}
	}

	private void Update()
	{
		if (isBoss)
		{
			distanceStartPos = Vector3.Distance(base.transform.position, startPos);
			if (distanceStartPos > 50f && !isFarAway)
			{
				isFarAway = true;
			}
		}
		if (is_dead)
		{
			return;
		}
		// While the animator is in the stun state, chasing, attacking and target-loss handling are
		// skipped.
		if (!_is_stun)
		{
			if (player)
			{
				timer += Time.deltaTime;
				_distance = Vector3.Distance(base.transform.position, player.position);
				// Destroying the parent also removes this object; a helligion has no parent and is
				// removed itself. The check below for the same distance is only reached within this
				// frame, before destruction takes effect.
				if (_distance > 100f)
				{
					UnityEngine.Object.Destroy(is_helligion ? base.gameObject : base.transform.parent.gameObject);
					CancelInvoke("RandomPosition");
					CancelInvoke("ChangeStateEnemy");
					CancelInvoke("LavaSkill");
				}
				// In normal behaviour the dash check runs first, then the enemy chases within
				// RangeFollow or wanders to randomPosition.
				if (!isFarAway)
				{
					MoveSpeed(_distance);
					if (_distance <= RangeFollow)
					{
						FollowPlayer(player.position);
					}
					else if (_distance > 100f)
					{
						UnityEngine.Object.Destroy(base.gameObject);
					}
					else
					{
						FollowTarget(randomPosition);
					}
					// Attack reach is stoppingDistance plus 0.7, so a stoppingDistance of 2
					// attacks at 2.7 or closer. Resetting is_move lets the next dash fire its
					// trigger again.
					if (_distance <= agent.stoppingDistance + 0.7f && timer >= timeBetweenAttacks)
					{
						Enemy_Attack();
						state_angry = false;
						is_move = false;
						timer = 0f;
					}
				}
				else if (distanceStartPos > 30f)
				{
					// The boss heals 0.2 per frame on the way home, which is 12 per second at 60
					// fps.
					FollowTarget(startPos);
					if (_health < _health_start)
					{
						_health += 0.2f;
						enemyhealth.HealthEnemyUpdate(_health / _health_start);
					}
				}
				else
				{
					// Once the boss is within 30 units of spawn, normal behaviour resumes.
					isFarAway = false;
				}
				if (isHurt)
				{
					changeState(STATE_HURT);
					isHurt = false;
				}
				if (is_skill)
				{
					// A skill fires only between 3 and 30 units from the target. The request is
					// cleared either way.
					if (_distance < 30f && _distance > 3f)
					{
						changeState(STATE_SKILL);
					}
					is_skill = false;
				}
			}
			else if (!is_helligion)
			{
				// When the target is gone, a non-helligion enemy is removed together with its
				// parent.
				UnityEngine.Object.Destroy(base.transform.parent.gameObject);
			}
			else
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
		// These requests are applied outside the stun check, so a new stun or knockdown still
		// reaches the animator.
		if (is_stun)
		{
			changeState(STATE_STUN);
			is_stun = false;
		}
		if (is_down)
		{
			changeState(STATE_DOWN);
			is_down = false;
		}
	}

	private void FixedUpdate()
	{
		// Polls the state name of layer 0 each physics step. Update, MoveSpeed and LavaSkill read
		// the resulting flags.
		if (animator.GetCurrentAnimatorStateInfo(0).IsName("down") || animator.GetCurrentAnimatorStateInfo(0).IsName("up"))
		{
			_is_down = true;
		}
		else
		{
			_is_down = false;
		}
		if (animator.GetCurrentAnimatorStateInfo(0).IsName("skill") || animator.GetCurrentAnimatorStateInfo(0).IsName("skill_1"))
		{
			_is_skill = true;
		}
		else
		{
			_is_skill = false;
		}
		if (animator.GetCurrentAnimatorStateInfo(0).IsName("stun"))
		{
			_is_stun = true;
		}
		else
		{
			_is_stun = false;
		}
		if (animator.GetCurrentAnimatorStateInfo(0).IsName("walk"))
		{
			_is_walk = true;
		}
		else
		{
			_is_walk = false;
		}
		if (animator.GetCurrentAnimatorStateInfo(0).IsName("still"))
		{
			_is_still = true;
		}
		else
		{
			_is_still = false;
		}
	}

	private void changeState(int state)
	{
		if (_currentAnimationState != state)
		{
			switch (state)
			{
			case STATE_WALK:
				animator.SetInteger("state", 1);
				break;
			case STATE_IDLE:
				animator.SetInteger("state", 0);
				break;
			case STATE_STUN:
				animator.SetInteger("state", 3);
				break;
			case STATE_ATTACK:
				animator.SetInteger("state", 5);
				break;
			case STATE_SKILL:
				// dem cycles through 0, 1 and 2: at 0 the animator gets 6, at 1 it gets 7, and at
				// 2 it gets nothing. In every case the state becomes STATE_SKILL, so a second
				// skill request is ignored until some other state is set.
				if (dem % 3 == 0)
				{
					animator.SetInteger("state", 6);
					dem++;
				}
				else if (dem % 3 == 1)
				{
					animator.SetInteger("state", 7);
					dem++;
				}
				else
				{
					dem++;
				}
				break;
			case STATE_DIE:
				animator.SetInteger("state", 4);
				break;
			case STATE_HURT:
				animator.SetInteger("state", 2);
				break;
			case STATE_DOWN:
				animator.SetInteger("state", -1);
				break;
			}
			_currentAnimationState = state;
		}
	}

	private void Flip(Vector3 player)
	{
		// Is_left records which way the body faces, and RunAway uses it.
		if (base.transform.position.x > player.x)
		{
			is_left = true;
			base.transform.localScale = new Vector3(-1.2f, 1.2f, 1.2f);
		}
		else
		{
			is_left = false;
			base.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
		}
	}

	private void FollowPlayer(Vector3 player)
	{
		// With the agent disabled by NavStop, navigation is skipped, but the walk or idle
		// animation still follows _distance.
		if (is_follow && agent.isActiveAndEnabled)
		{
			if (!is_run_away)
			{
				agent.SetDestination(player);
			}
			else
			{
				agent.SetDestination(awayPosition);
				float awayDistance = Vector3.Distance(base.transform.position, awayPosition);
				// Fleeing ends within stoppingDistance plus 1 of the escape point.
				if (awayDistance < agent.stoppingDistance + 1f)
				{
					is_run_away = false;
				}
			}
			Flip(player);
		}
		if (_distance > agent.stoppingDistance)
		{
			changeState(STATE_WALK);
		}
		else
		{
			changeState(STATE_IDLE);
		}
	}

	private void FollowTarget(Vector3 target)
	{
		if (is_follow && agent.isActiveAndEnabled)
		{
			agent.SetDestination(target);
		}
		Flip(target);
		// Walk or idle is chosen by the distance to this target, not to the player.
		float distance = Vector3.Distance(base.transform.position, target);
		if (distance > agent.stoppingDistance)
		{
			changeState(STATE_WALK);
		}
		else
		{
			changeState(STATE_IDLE);
		}
	}

	private void RandomPosition()
	{
		// The wander point lies within ±7 on x and ±5 on z of the current position, at y 0.
		randomPosition = new Vector3(base.transform.position.x + UnityEngine.Random.Range(-7f, 7f), 0f, base.transform.position.z + UnityEngine.Random.Range(-5f, 5f));
	}

	private void ChangeStateEnemy()
	{
		// The integer Random.Range excludes its maximum, so this is a 50% chance.
		if (UnityEngine.Random.Range(0, 2) == 1)
		{
			state_angry = true;
		}
		else
		{
			state_angry = false;
		}
	}

	private void MoveSpeed(float distance)
	{
		// The dash requires anger, no knockdown, skill or slow, and a distance between 5 and 14.
		// It moves straight at triple speed, bypassing the agent.
		if (state_angry && !_is_down && !_is_skill && distance > 5f && distance < 14f && !is_slow)
		{
			if (!is_move)
			{
				animator.SetTrigger("move");
				is_move = true;
			}
			base.gameObject.transform.position = Vector3.MoveTowards(base.transform.position, player.position, speed * 3f * Time.deltaTime);
		}
	}

	private void Enemy_Attack()
	{
		// A mynaxtor picks attack or skill with equal odds, and every other character attacks.
		timer = 0f;
		if (name_character == "mynaxtor")
		{
			if (UnityEngine.Random.Range(0, 2) == 1)
			{
				changeState(STATE_ATTACK);
			}
			else
			{
				changeState(STATE_SKILL);
			}
		}
		else
		{
			changeState(STATE_ATTACK);
		}
	}

	private void Enemy_Dead()
	{
		// Destruction waits 3 s for the death animation, while rewards, drops and timer
		// cancellation happen at once.
		UnityEngine.Object.Destroy(base.gameObject, 3f);
		Utils.UnlockStory(10);
		DataQuestConver.instance.ProcessQuest(20, 1);
		is_dead = true;
		changeState(STATE_DIE);
		LevelCharacter.instance.AddExp(exp);
		m_handle = FindObjectOfType<HandleArchievement>();
		if (m_handle)
		{
			m_handle.OnGameStateChange(EClientGameState.NEW_ACHIEVEMENT_1_9);
		}
		DropItem();
		if (itemBoss)
		{
			UnityEngine.Object.Instantiate(itemBoss, base.transform.position, Quaternion.identity);
		}
		CancelInvoke("RandomPosition");
		CancelInvoke("ChangeStateEnemy");
		CancelInvoke("LavaSkill");
	}

	public void Hurt(float[] time_damage)
	{
		// On average one hit in three plays the hurt state.
		if (UnityEngine.Random.Range(0, 3) == 1)
		{
			isHurt = true;
		}
		if (is_run_away_character)
		{
			RunAway(is_left);
		}
		TakeDamage(time_damage[1]);
	}

	public void Stun(float[] time_damage)
	{
		OnStun();
		// Each new stun restarts the timer, so the stun ends time_damage[0] seconds after the
		// latest call.
		CancelInvoke("OffStun");
		Invoke("OffStun", time_damage[0]);
	}

	private void OnStun()
	{
		stun_GO.SetActive(value: true);
		// The animator's is_stun bool holds the stun until OffStun, while is_stun is only a
		// one-shot request for Update.
		is_stun = true;
		animator.SetBool("is_stun", value: true);
	}

	private void OffStun()
	{
		stun_GO.SetActive(value: false);
		animator.SetBool("is_stun", value: false);
	}

	public void Slow(float[] time_damage)
	{
		OnSlow();
		CancelInvoke("OffSlow");
		Invoke("OffSlow", time_damage[0]);
	}

	private void OnSlow()
	{
		is_slow = true;
		slow_GO.SetActive(value: true);
		animator.speed = 0.5f;
		// Speed captured in Start drops to a sixth, so 6 becomes 1, and OffSlow restores it.
		agent.speed = speed / 6f;
	}

	private void OffSlow()
	{
		slow_GO.SetActive(value: false);
		animator.speed = 1f;
		agent.speed = speed;
		is_slow = false;
	}

	public void Confuse(float[] time_damage)
	{
		Stun(time_damage);
	}

	public void Pet(float[] time_damage)
	{
		// Unlike TakeDamage, this shows no blood, never knocks down and triggers the damage
		// animation even on a lethal hit.
		if (time_damage[1] > 0f)
		{
			_health -= time_damage[1];
			ShowPointHealth(time_damage[1]);
			enemyhealth.HealthEnemyUpdate(_health / _health_start);
			animator.SetTrigger("damage");
			if (_health <= 0f && !is_dead)
			{
				Enemy_Dead();
			}
		}
	}

	private void TakeDamage(float damage)
	{
		if (damage > 0f)
		{
			_health -= damage;
			ShowPointHealth(damage);
			BloodHurt();
			enemyhealth.HealthEnemyUpdate(_health / _health_start);
			if (_health > 0f)
			{
				// A knockdown needs a single hit above health_down. With the default of 10, a hit
				// of 15 knocks down and a hit of 10 does not.
				if (damage > health_down && is_down_character)
				{
					is_down = true;
				}
				animator.SetTrigger("damage");
			}
			else if (!is_dead)
			{
				// The is_dead check keeps a further lethal hit from repeating rewards and drops.
				Enemy_Dead();
			}
		}
	}

	private void DropItem()
	{
		GameObject drop = UnityEngine.Object.Instantiate(objDrop, base.transform.position, Quaternion.identity) as GameObject;
		// The id and amount are set right after Instantiate, before the CreateItem Start reads id.
		CreateItem item = drop.GetComponent<CreateItem>();
		item.id = id[UnityEngine.Random.Range(0, id.Length)];
		item.amount = 3;
		drop.SetActive(value: true);
	}

	public void NavStop()
	{
		// NavResume reverses both of these changes.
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
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void Stomping()
	{
		UnityEngine.Object.Instantiate(skill_stomping, base.transform.position, Quaternion.FromToRotation(Vector3.up, Vector3.zero));
	}

	public void SwordFall()
	{
		if (!is_helligion)
		{
			// Samples the target now and 0.5 s later in Instantiate_Skill, which then places the
			// effect by extrapolation.
			position_1 = new Vector3(player.position.x, 0f, player.position.z);
			StartCoroutine(Instantiate_Skill());
			return;
		}
		// The effect is parented so it moves with the body.
		GameObject stomping = UnityEngine.Object.Instantiate(skill_stomping, base.gameObject.transform.position + new Vector3(0f, 2.1f, 0f), Quaternion.Euler(90f, 90f, 0f)) as GameObject;
		stomping.transform.parent = base.gameObject.transform;
	}

	private IEnumerator Instantiate_Skill()
	{
		yield return new WaitForSeconds(0.5f);
		position_2 = new Vector3(player.position.x, 0f, player.position.z);
		Vector3 predicted = default(Vector3);
		// The prediction is p2 + (p2 − p1), so an x of 4 followed by 6 gives 8.
		predicted.x = 2f * position_2.x - position_1.x;
		predicted.z = 2f * position_2.z - position_1.z;
		skill_position.x = predicted.x;
		skill_position.y = 0f;
		skill_position.z = predicted.z;
		UnityEngine.Object.Instantiate(skill_stomping, skill_position, Quaternion.FromToRotation(Vector3.up, Vector3.zero));
	}

	private void RunAway(bool direction_left)
	{
		if (!direction_left)
		{
			// The escape point lies 2 units along x away from the target side, with z jittered by
			// ±2. Facing left means moving to +x.
			awayPosition = new Vector3(base.transform.position.x - 2f, 0f, base.transform.position.z + UnityEngine.Random.Range(-2f, 2f));
		}
		else
		{
			awayPosition = new Vector3(base.transform.position.x + 2f, 0f, base.transform.position.z + UnityEngine.Random.Range(-2f, 2f));
		}
		is_run_away = true;
	}

	private void SelectTarget()
	{
		GameObject[] targets = GameObject.FindGameObjectsWithTag(targetTagType);
		if (targets.Length > 0)
		{
			if (targetTagType == "Player")
			{
				// Player-tagged targets use NearestPlayer, and other tags use NearestEnemy.
				player = Utils.NearestPlayer(transform, targets).transform;
			}
			else
			{
				player = Utils.NearestEnemy(transform, targets).transform;
			}
		}
	}

	private void LavaSkill()
	{
		// Skills are requested only from the walk or still animation states.
		if (_is_walk || _is_still)
		{
			is_skill = true;
		}
	}

	private void InsSkillLava()
	{
		if (lava_skill)
		{
			UnityEngine.Object.Instantiate(lava_skill, player.transform.position, Quaternion.Euler(0f, 45f, 0f));
		}
		// The enemy flees after placing the lava on the target.
		RunAway(is_left);
	}

	private void ShowPointHealth(float health)
	{
		GameObject point = UnityEngine.Object.Instantiate(point_health, base.gameObject.transform.GetChild(2).gameObject.transform.position, Quaternion.Euler(0f, 0f, 0f)) as GameObject;
		// The popup receives the damage amount through its z scale.
		point.transform.localScale = new Vector3(1f, 1f, health);
	}

	private void BloodHurt()
	{
		SlashHurt();
		// Activates the first inactive blood effect. If all four are active, nothing more is
		// added.
		if (!blood_GO[0].activeSelf)
		{
			blood_GO[0].SetActive(value: true);
		}
		else if (!blood_GO[1].activeSelf)
		{
			blood_GO[1].SetActive(value: true);
		}
		else if (!blood_GO[2].activeSelf)
		{
			blood_GO[2].SetActive(value: true);
		}
		else if (!blood_GO[3].activeSelf)
		{
			blood_GO[3].SetActive(value: true);
		}
	}

	private void SlashHurt()
	{
		// Uses the same first-inactive pooling as the blood effects.
		if (!slash_GO[0].activeSelf)
		{
			slash_GO[0].SetActive(value: true);
		}
		else if (!slash_GO[1].activeSelf)
		{
			slash_GO[1].SetActive(value: true);
		}
		else if (!slash_GO[2].activeSelf)
		{
			slash_GO[2].SetActive(value: true);
		}
		else if (!slash_GO[3].activeSelf)
		{
			slash_GO[3].SetActive(value: true);
		}
	}
}

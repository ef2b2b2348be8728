using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Arena ally that holds its post. FriendlyArena fills listEnemies with the enemies near the arena;
/// the ally turns to the nearest one still tagged "Enemy" and attacks it once it is within
/// attackRange. When it dies the arena sends a new one.
/// </summary>
public class FriendlyAiStand : MonoBehaviour
{
	private const int STATE_IDLE = 0;
	private const int STATE_HURT = 2;
	private const int STATE_DIE = 4;
	private const int STATE_ATTACK = 5;

	public List<GameObject> listEnemies = new List<GameObject>();
	public float attackRange = 2.0f;
	public int startHealth = 100;

	private float currentHealth;
	private Animator animator;
	private GameObject targetEnemy;
	private bool isHurt, isDie;
	private int _currentAnimationState;

	void Start()
	{
		animator = GetComponent<Animator>();
		currentHealth = startHealth;
		transform.rotation = Quaternion.Euler(35, 0, 0);
	}

	void Update()
	{
		if (!isDie)
		{
			// The flag set in TakeDamage becomes a single hurt state change.
			if (isHurt)
			{
				changeState(STATE_HURT);
				isHurt = false;
				return;
			}
			targetEnemy = NearestEnemy();
			if (targetEnemy != null && Vector3.Distance(transform.position, targetEnemy.transform.position) <= attackRange)
			{
				Flip(targetEnemy.transform.position);
				changeState(STATE_ATTACK);
			}
			else
			{
				changeState(STATE_IDLE);
			}
		}
	}

	void changeState(int state)
	{
		if (_currentAnimationState == state) return;
		animator.SetInteger("state", state);
		_currentAnimationState = state;
	}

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

	/// <summary>
	/// Destroyed enemies and dead ones (no longer tagged "Enemy") are skipped; returns null when none
	/// is left.
	/// </summary>
	GameObject NearestEnemy()
	{
		GameObject nearest = null;
		float distance = 0;
		for (int i = 0; i < listEnemies.Count; i++)
		{
			if (listEnemies[i] != null && listEnemies[i].CompareTag("Enemy"))
			{
				float currentDistance = Vector3.Distance(listEnemies[i].transform.position, transform.position);
				if (nearest == null || currentDistance < distance)
				{
					distance = currentDistance;
					nearest = listEnemies[i];
				}
			}
		}
		return nearest;
	}

	private void Hurt(float[] time_damage)
	{
		// time_damage[1] is the damage; [0] is the duration.
		TakeDamage(time_damage[1]);
	}

	private void TakeDamage(float amount)
	{
		if (isDie) return;
		currentHealth -= amount;
		if (currentHealth > 0)
		{
			isHurt = true;
		}
		else
		{
			isDie = true;
			changeState(STATE_DIE);
			// The arena spawns the replacement 6 s later, after this body is gone.
			GetComponentInParent<FriendlyArena>().SpawnFriendly();
			Destroy(gameObject, 5f);
		}
	}
}

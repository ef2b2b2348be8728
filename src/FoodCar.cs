/*
 * Moves an escort target along the targets waypoints with its NavMeshAgent, but only while the
 * player is within 25 units. Health reaching zero or the player straying beyond 70 units runs a
 * failure path. That path marks entry 2 of DataQuestConver.instance.lQuest as step 3 and finished,
 * logs a message, decrements the P_I_NumberQuest pref and calls NextConvoy. Passing the last
 * waypoint instead spawns finishConvey, sets StaticClass.supplyState to 4 and calls
 * ProcessQuest(2, 1). Awake publishes the object through the static instance field.
 */
using UnityEngine;
using System;

public class FoodCar : MonoBehaviour
{
	public static FoodCar instance;
	public float _health_start = 20f;
    public float RangeFollow = 20f;
    float _health;
    Transform player;
    NavMeshAgent agent;
    public Transform[] targets;

	float _distance;

	public GameObject point_health;
    public GameObject finishConvey;

    bool is_follow = false;
    bool is_dead;
    Rigidbody rig;
    Animator anim;

    public GameObject brokenEffect;
    public GameObject deadModel;

    int nextPoint;
    Vector3 nextPlace;
    
    private float percent = 0.01f;
    public SpriteRenderer healthBar;
    Vector3 healthScale;
	
	void Awake ()
	{
		// Each Awake overwrites instance, so with several FoodCar objects the last one awakened is
		// the one reachable here.
		instance = this;
	}

    // Use this for initialization
    void Start()
    {
        is_follow = true;
        _health = _health_start;
        percent = 1 / _health_start;
        player = GameObject.FindGameObjectWithTag("Player").transform;
        anim = GetComponent<Animator>();
        rig = GetComponent<Rigidbody>();
        agent = GetComponent<NavMeshAgent>();
        agent.updateRotation = false;

        // targets needs at least one entry. nextPoint is still 0, so the first arrival sets
        // nextPlace to targets[0] again before advancing.
        nextPlace = targets[0].position;
        UpdateHealthBar();
    }


    // Update is called once per frame
    void Update()
    {
        // Between 25 and 70 units neither branch runs, and the agent keeps the last destination it
        // was given.
        if (!is_dead && player != null)
        {
            _distance = Vector3.Distance(transform.position, player.position);
            if (_distance < 25)
            {
                FollowTarget(nextPlace);
            }
			// PlayerDead sets is_dead, so this check fires only once, although the object is
			// destroyed a second later.
			if (_distance > 70)
			{
				PlayerDead();
			}
        }
    }

    void FollowTarget(Vector3 target)
    {
        agent.SetDestination(target);
        float dis = Vector3.Distance(transform.position, target);
		if (dis > 2)
		{
			Vector3 offset = transform.position - target;
			transform.forward = new Vector3 (-offset.z, offset.y, offset.x); 
			anim.SetBool ("isRun", true);
		}
		else {
			// ChangeNextPoint raises nextPoint no higher than targets.Length, so this test passes
			// on every arrival.
			if (nextPoint <= targets.Length+1) {
				ChangeNextPoint ();
			}
		}
    }

	public void PlayerDead()
	{
        is_dead = true;
        DataQuestConver.instance.lQuest[2].step = 3;
        DataQuestConver.instance.lQuest[2].finish = true;
        ShowLog.instance.AddLog("护卫失败");
        PlayerPrefs.SetInt("P_I_NumberQuest", PlayerPrefs.GetInt("P_I_NumberQuest") - 1);
        DataQuestConver.instance.DisplayQuest();
        DataQuestConver.instance.NextConvoy();
        Destroy(gameObject, 1);
    }

    /// <summary>
    /// Beyond what PlayerDead does, this also disables the agent, plays Die and clears the tag. It
    /// destroys the parent after ten seconds, so this object needs a parent transform.
    /// </summary>
    void Dead()
    {
        is_dead = true;
        NavStop();
        anim.SetTrigger("Die");
        PlayerPrefs.SetInt("P_I_NumberQuest", PlayerPrefs.GetInt("P_I_NumberQuest") - 1);
        DataQuestConver.instance.lQuest[2].step = 3;
        DataQuestConver.instance.lQuest[2].finish = true;
        ShowLog.instance.AddLog("护卫失败");
		DataQuestConver.instance.DisplayQuest ();
        DataQuestConver.instance.NextConvoy();
        gameObject.tag = "Untagged";
        Destroy(transform.parent.gameObject, 10.0f);
    }

    public void CaculateHours()
    {

        DateTime startTime = DateTime.Now - new TimeSpan(1, 0, 0);
        DateTime endTime = DateTime.Now;
        double dblMinute = (endTime - startTime).TotalMinutes; //1个小时内的全部分钟
    }

    /// <summary>
    /// Only dmg[1] is applied, so the array needs at least two elements.
    /// </summary>
    public void Hurt(float [] dmg)
    {
        TakeDamage(dmg[1]);
    }

    public void TakeDamage(float damage)
    {
        // Hits after death, or with non-positive damage, change nothing, though the bar is still
        // redrawn. A surviving hit shows brokenEffect 2 units above the pivot for two seconds.
        if(damage > 0 && !is_dead)
        {
            _health -= damage;
            if (_health > 0)
            {
                GameObject effect = Instantiate(brokenEffect, new Vector3(transform.position.x, transform.position.y + 2.0f, transform.position.z), Quaternion.identity) as GameObject;
                Destroy(effect, 2.0f);
            }
            if (_health <= 0)
            {
                Dead();
            }
        }
        UpdateHealthBar();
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
	/// With three targets, successive arrivals set targets[0], [1] and [2] and raise nextPoint to
	/// 3. The next arrival then takes the completion branch.
	/// </summary>
	public void ChangeNextPoint()
	{
		if (nextPoint < targets.Length)
        {
            nextPlace = targets[nextPoint].position;
            nextPoint++;
        }
        else
        {
			anim.SetBool ("isRun", false);
            Instantiate(finishConvey, transform.position, Quaternion.identity);
            StaticClass.supplyState = 4;
            DataQuestConver.instance.ProcessQuest(2, 1);
            Destroy(gameObject);
        }
    }
    
    /// <summary>
    /// Update Health.
    /// </summary>
    public void UpdateHealthBar()
    {
        // With _health_start 20 and 15 health the factor is 0.75: the colour is a quarter of the
        // way to red and the x scale is set to 0.75.
        healthBar.material.color = Color.Lerp(Color.green, Color.red, 1 - _health * percent);
        // At the starting health the bar is full width and pure green.
        healthBar.transform.localScale = new Vector3(_health * percent, 1, 1);
    }
}

/*
 * Turret behaviour that keeps the nearest object with TargetTagName. While that target is within
 * attackRange, it fires a bullet chosen by the parent Building's level from posFire, with a delay
 * between shots.
 */
using UnityEngine;

public class BunkerFire : MonoBehaviour {

	GameObject[] targets;
	GameObject target;
	float currentDelay ;
	Vector3 dir;
	public float attackDelay = 1f;
	public float attackRange = 15;
	public string TargetTagName = "Enemy";
	public GameObject magicReload;
	public GameObject[] bullet;
	public Transform posFire;
	bool isAttack;
	int count;
	float currentAttackDelay;

	void Update () 
	{
		if(target)
		{
			float distance = Vector3.Distance(transform.position,target.transform.position);

			if(distance< attackRange)
			{
				Fire();
			}else FindTarget();
		}else FindTarget();
		
	}
	
	void FindTarget()
	{
		targets = GameObject.FindGameObjectsWithTag(TargetTagName);
		if(targets.Length>0)
		{

			target = Utils.NearestPlayer(transform,targets);
		}
	}
	
	void Fire()
	{

		// currentAttackDelay starts at 0, so the first call fires at once. After that the delay is
		// attackDelay, or 2 seconds when count reaches a multiple of four.
		if(currentDelay<currentAttackDelay)
		{	
			currentDelay += Time.deltaTime;
			if(magicReload)
			{
				count =1;
				magicReload.SetActive(true);
			}
			
		}else
		{
			count ++;
			if(count %4== 0)
			{
				currentAttackDelay = 2;
				
			}else
			{
			if(magicReload)
			{
				magicReload.SetActive(false);
			}
			currentAttackDelay = attackDelay;
			currentDelay=0;
			int level = GetComponentInParent<Building>().level;
			currentDelay=0;
			dir = (target.transform.position - transform.position).normalized;
			// bullet needs one prefab per level, indexed by level-1.
			GameObject go = Instantiate(bullet[level-1],posFire.position,Quaternion.identity) as GameObject;
			go.transform.LookAt(target.transform.position);
			go.GetComponent<Rigidbody>().AddForce(1500*dir);
			}
		}
	}
}

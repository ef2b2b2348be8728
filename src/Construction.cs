/*
 * A destructible structure that loses health through Hurt and its stun, slow and confuse variants,
 * and shows the remaining share on a HealthConstruction bar. At zero health it fires the die
 * trigger, may drop an item, spawns a destroy effect and removes itself. While isFire is set,
 * which TriggerDetectPlayer does, Update shoots arrows at target in bursts of three.
 */
using UnityEngine;

public class Construction : MonoBehaviour
{
	private float health;
	public float health_start = 20f;
	private Animator animator;
	public GameObject hit_construcstion;
	public HealthConstruction health_construction;
	public GameObject arrow;
	public float attackDelay = 0.3f;
	public bool isFire;
	public GameObject ItemDestroy;

	public GameObject objDrop;
	/// <summary>
	/// Item ids for the drop. One is picked at random, so the array needs at least one entry.
	/// </summary>
	public int[] id;

	private float currentAttackDelay;
	private float currentDelay;
	private Vector3 dir;
	public GameObject target;
	public Transform posFire;
	private int count;
	void Start ()
	{
		health = health_start;
		animator = GetComponent<Animator> ();
		currentAttackDelay = attackDelay;
	}
	void DropItem()
	{
		GameObject newObj;
		newObj = Instantiate(objDrop, transform.position, Quaternion.identity) as GameObject;
		CreateItem createItem = newObj.GetComponent<CreateItem>();
		createItem.id = id[Random.Range(0, id.Length)];
		createItem.amount = 2;
		newObj.SetActive(true);
	}
	public void Hurt(float[] time_damage)
	{
		// Index 1 carries the damage and is cut to a whole number first, so 3.7 removes 3.
		health -= (int)time_damage[1];
		if (health > 0) {
			animator.SetTrigger ("伤害");
			if (health_construction) {
				health_construction.HealthConstructionUpdate (health / health_start);
			}
		} else {
			animator.SetTrigger ("Die");
			if(Utils.RandomPercent(100))
			{
				DropItem();
			}
			
			Instantiate (ItemDestroy, transform.position, Quaternion.identity);
			Destroy (gameObject);
		}
	}
	public void Confuse(float[] time_damage)
	{
		Hurt (time_damage);
	}
	public void Slow(float[] time_damage)
	{
		Hurt (time_damage);
	}
	public void Stun(float[] time_damage)
	{
		Hurt (time_damage);
	}
	public void Hit()
	{
		if (hit_construcstion) {
			GameObject UI_Prefab;
			UI_Prefab = Instantiate (hit_construcstion, new Vector3 (0, 0, 0), Quaternion.identity) as GameObject;
			// The marker is parented to the second child, so the object needs at least two
			// children. Its local position and rotation are zeroed after parenting so it sits on
			// that child.
			UI_Prefab.transform.parent = gameObject.transform.GetChild (1).gameObject.transform;
			UI_Prefab.transform.localPosition = Vector3.zero;
			UI_Prefab.transform.localRotation = Quaternion.Euler (0, 0, 0);


		}

	}

	// Update is called once per frame
	void Update ()
	{
		if (isFire) {
			Fire ();
		}
	}
	void Fire()
	{
		// Waiting time builds until it reaches currentAttackDelay. With attackDelay 0.3, counts 1
		// to 3 each fire and reset the wait. At count 4 the delay becomes 2 without a reset, so
		// the next arrow comes about 1.7 s later, and then the cycle repeats.
		if (currentDelay < currentAttackDelay) {
			currentDelay += Time.deltaTime;
		} else {
			count++;
			if (count % 4 == 0) {
				currentAttackDelay = 2f;
			} else {
				currentAttackDelay = attackDelay;
				currentDelay = 0;
				dir = (target.transform.position - posFire.position).normalized;
				GameObject Arrow;
				Arrow = Instantiate (arrow, posFire.position, Quaternion.identity) as GameObject;
				Arrow.transform.LookAt (target.transform.position);
				Arrow.GetComponent<Rigidbody> ().AddForce (2000f * dir);
			}
		}
	}


}

/*
 * When the player touches it, deals 30 damage to the player through SendMessage and 30 to the
 * final boss.
 */
using UnityEngine;

public class ItemDamageBoss : MonoBehaviour {
	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player"))
		{
			other.gameObject.SendMessage("TakeDamage", 30, SendMessageOptions.DontRequireReceiver);
			FinalBoss.Instance.TakeDamage(30f);
		}
	}
}

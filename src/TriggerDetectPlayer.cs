/*
 * Starts and stops the child Construction firing at a Player-tagged object as it enters and leaves
 * this trigger. The last target stays set after the player leaves.
 */
using UnityEngine;

public class TriggerDetectPlayer : MonoBehaviour
{
	Construction scriptBunker;
	void Start ()
	{
		scriptBunker = GetComponentInChildren<Construction> ();
	}
	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag ("Player")) {
			scriptBunker.isFire = true;
			scriptBunker.target = other.gameObject;
		}
	}
	void OnTriggerExit(Collider other)
	{
		if (other.CompareTag ("Player")) {
			scriptBunker.isFire = false;
		}
	}
}

using UnityEngine;

/// <summary>
/// The gate around the final boss's spawn point; FinalBoss triggers "Open" on anim when the boss
/// dies, leaves or is destroyed.
/// </summary>
public class OpenCloseGate : MonoBehaviour {

	public Animator anim;
}

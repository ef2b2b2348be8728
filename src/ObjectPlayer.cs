/*
 * Moves the player token one 3-unit step per turn from axis input, limited by leftPos and
 * rightPos. Touching an Enemy resets its position and costs one health.
 */
using UnityEngine;

public class ObjectPlayer : MonoBehaviour {

	public static ObjectPlayer Instance;
	public Transform leftPos;
	public Transform rightPos;
	public int health = 100;
	private bool playerTurn;
	private float timer;
	
	void Start () {
		Instance = this;
		playerTurn = true;
	}

	/// <summary>
	/// EndTurn calls this once the enemy turn ends, which allows the next move.
	/// </summary>
	public void PlayerTurn()
	{
		playerTurn = true;
	}
	
	// Update is called once per frame
	void Update () {
		float x = Input.GetAxis("Horizontal");
		float z = Input.GetAxis("Vertical");

		if (playerTurn) {
			// Negative horizontal input steps +x with no bound check. Positive input steps -x only
			// while x is greater than rightPos.
			if(x < -0.1f) 
			{
				playerTurn = false;
				transform.Translate(Vector3.right*3, Space.World);
			}else if(x > 0.1f)
			{
				if(transform.position.x > rightPos.position.x){
					playerTurn = false; 
					transform.Translate(Vector3.left*3, Space.World);
				}
			}
			// A horizontal step ends the turn; no vertical step in the same frame.
			if (!playerTurn) return;

			if(z < -0.1f)
			{
				if(transform.position.z < leftPos.position.z){
					playerTurn = false;
					transform.Translate(Vector3.forward*3, Space.World);
				}
			}else if (z > 0.1f)
			{
				if(transform.position.z > rightPos.position.z)
				{
					playerTurn = false;
					transform.Translate(Vector3.back*3, Space.World);
				}
			}
		}
	}
	
	void OnTriggerEnter(Collider other) 
	{
		if (other.CompareTag ("Enemy")) {
			// Resets the player to the fixed point (0, 0, 9).
			transform.position = new Vector3(0f,0f,9f);
			health--;
		}
	}
}

/*
 * Eases the camera each physics step toward a point 55 units up and 93 units back along Z from the
 * first object tagged Player. It first searches one second after start, then again every step
 * while no player is found.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{	
	public static CameraFollow Instance;
	private GameObject playerTransform;

    public float timer;
    void Start () {
		Instance = this;
        Invoke("FindPlayer",1f);
	}
	void FindPlayer()
	{
		playerTransform = GameObject.FindGameObjectWithTag ("Player");
	}
    void FixedUpdate ()
    {
        if (playerTransform != null)
        {
            timer += Time.deltaTime;
            if (playerTransform != null)
            {
                transform.position = Vector3.Lerp(transform.position, new Vector3(playerTransform.transform.position.x, 55f, playerTransform.transform.position.z - 93f), 5 * Time.deltaTime);
            }
        }
        else
        {
            // Searches again each physics step while there is no player.
            FindPlayer();
        }
    }
}

/*
 * Keeps this player near the other one: one second after start it picks the first Player-tagged
 * object that is not itself, and whenever that one is over 30 units away, moves straight onto its
 * position.
 */
using UnityEngine;

public class P2FollowP1 : MonoBehaviour
{
    public float movementSpeed = 5f;
    private Animator anim;
    private Transform player1;
    private bool isChange;
    private float distance;
    private GameObject[] listPlayer;
    void Start()
    {
        Invoke("FindP1", 1f);
    }
    void FindP1()
    {
        anim = gameObject.GetComponentInChildren<Animator>();
        listPlayer = GameObject.FindGameObjectsWithTag("Player");
        for (int i = 0; i < listPlayer.Length; i++)
        {
            if (listPlayer[i] != gameObject)
            {
                player1 = listPlayer[i].transform;
                break;
            }
        }

    }
    void Update()
    {
        // A Unity object tests false before it is found and after it is destroyed, so nothing
        // happens then.
        if (player1)
        {
            distance = Vector3.Distance(transform.position, player1.position);
            if (distance > 30f)
            {
                transform.position = player1.position;
            }
        }
    }
}

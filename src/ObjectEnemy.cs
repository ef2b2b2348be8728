/*
 * Moves an enemy token one step per enemy turn. When both its own flag and StaticClass.enemyTurn
 * are true, it leaves a lastPosition copy where it stood and steps left, and types 2 and 3 also
 * step sideways at random. It then waits 1.5 seconds before it can move again, and it destroys
 * itself on touching the Player.
 */
using UnityEngine;

public class ObjectEnemy : MonoBehaviour
{

    public GameObject lastPosition;
    /// <summary>
    /// Start overwrites this, so it points to the latest enemy to start.
    /// </summary>
    public static ObjectEnemy Instance;
    public bool enemyTurn;

    private float timer;

    public int typeEnemy = 1;

    // Use this for initialization
    private void Start()
    {
        Instance = this;
        enemyTurn = true;
    }

    // Update is called once per frame
    private void Update()
    {
        if (!enemyTurn)
        {
            // EndTurn keeps the shared flag true for one second, so this 1.5-second cooldown
            // allows one move per enemy turn.
            timer += Time.deltaTime;
            if (timer > 1.5f)
            {
                enemyTurn = true;
                timer = 0;
            }
        }

        if (enemyTurn && StaticClass.enemyTurn)
        {
            // Type 1 moves 6 units left. Type 2 moves 6 left and 3 forward or back. Type 3 moves 3
            // left and 3 forward or back.
            if (typeEnemy == 1)
            {
                Instantiate(lastPosition, transform.position, Quaternion.identity);
                enemyTurn = false;
                transform.Translate(Vector3.left * 6, Space.World);
            }
            if (typeEnemy == 2)
            {
                Instantiate(lastPosition, transform.position, Quaternion.identity);
                enemyTurn = false;
                transform.Translate(Vector3.left * 6, Space.World);
                // Integer Random.Range(0, 2) gives 0 or 1, so each side is equally likely.
                int ran = Random.Range(0, 2);
                if (ran > 0)
                {
                    transform.Translate(Vector3.forward * 3, Space.World);
                }
                else
                {
                    transform.Translate(Vector3.back * 3, Space.World);
                }
            }

            if (typeEnemy == 3)
            {
                Instantiate(lastPosition, transform.position, Quaternion.identity);
                enemyTurn = false;
                transform.Translate(Vector3.left * 3, Space.World);
                int ran = Random.Range(0, 2);
                if (ran > 0)
                {
                    transform.Translate(Vector3.forward * 3, Space.World);
                }
                else
                {
                    transform.Translate(Vector3.back * 3, Space.World);
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Destroy(this.gameObject);
        }
    }
}

using UnityEngine;

public class ActiveTrap : MonoBehaviour
{
    public GameObject Trap;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Only the player arms the trap, then this trigger object is removed 30 seconds later.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Active();

        }
    }

    void Active()
    {
        Trap.SetActive(true);

        Destroy(gameObject, 30);
    }
}

/*
 * Spawns one copy of the people prefab here, fifteen seconds after start.
 */
using UnityEngine;

public class PeopleHouse : MonoBehaviour
{
    public GameObject people;
    void Start()
    {
        Invoke("SpawnPeople", 15f);
    }

    void SpawnPeople()
    {
        Instantiate(people, transform.position, Quaternion.identity);
    }
}

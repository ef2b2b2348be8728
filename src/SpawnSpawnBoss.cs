/*
 * Once per scene, after a random wait, shows an announcement and spawns the given object at this
 * position.
 */
using UnityEngine;

public class SpawnSpawnBoss : MonoBehaviour
{

    public string announcement;
    public GameObject spawn;
    public GameObject ping;
    // Use this for initialization
    void Start()
    {
        // The integer overload gives a delay of 200 to 499 seconds.
        Invoke("Spawn", Random.Range(200, 500));
    }

    void Spawn()
    {
        ShowText.instance.AddText(announcement);
        Instantiate(spawn, transform.position, Quaternion.identity);
    }
}

/*
 * Spawns one enemy_spawn copy at each child's position on Start, so the children act as spawn
 * markers.
 */
using UnityEngine;

public class HeligionSpawn : MonoBehaviour
{

    public GameObject enemy_spawn;
    // Use this for initialization
    private void Start()
    {
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            Instantiate(enemy_spawn, gameObject.transform.GetChild(i).gameObject.transform.position, Quaternion.FromToRotation(Vector3.up, Vector3.zero));
        }
    }

}

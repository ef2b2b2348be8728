/*
 * Removes this object when a collider tagged BulletBuilding enters its trigger.
 */
using UnityEngine;

public class BuildingTarget : MonoBehaviour
{
    public GameObject effectDestroy;
    void Update()
    {
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("BulletBuilding"))
        {
            Destroy(gameObject);
        }
    }
}

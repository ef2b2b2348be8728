/*
 * Mirrors this child's x scale whenever the parent's x scale changes, so it flips along with the
 * parent; Start caches the parent's scale so nothing flips on the first frame.
 */
using UnityEngine;

public class SuicidalEnergyEnemy : MonoBehaviour
{
    private float change_direction;

    private GameObject parent;

    void Start()
    {
        parent = transform.gameObject.transform.parent.gameObject;
        change_direction = parent.transform.localScale.x;
    }

    void Update()
    {
        if (change_direction != parent.transform.localScale.x)
        {
            change_direction = parent.transform.localScale.x;
            // Negates its own x scale rather than copying the parent's, so each parent change
            // toggles it once.
            gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x * -1, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
        }
    }
}

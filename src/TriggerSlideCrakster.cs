/*
 * Sets the parent CraksterEnemy's isSlide on alternate contacts with the player or the second
 * listed tag. count starts at 2, so the first contact counts.
 */
using UnityEngine;

public class TriggerSlideCrakster : MonoBehaviour
{
    private CraksterEnemy crakster;
    private void Awake()
    {
        crakster = gameObject.transform.parent.gameObject.GetComponent<CraksterEnemy>();
    }
    private int count = 2;
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player")|| other.gameObject.CompareTag("友军"))
        {
            if (count % 2 == 0)
            {
                crakster.isSlide = true;
            }
            count++;
        }

    }
}

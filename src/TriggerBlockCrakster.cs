/*
 * Sits on a child of a CraksterEnemy and sets the parent's is_block on every other WeaponPlayer
 * contact (first, third, fifth), so the parent enters the block state.
 */
using UnityEngine;

public class TriggerBlockCrakster : MonoBehaviour
{
    private CraksterEnemy crakster;
    private void Awake()
    {
        crakster = gameObject.transform.parent.gameObject.GetComponent<CraksterEnemy>();
    }
    private int count = 0;
    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag("WeaponPlayer"))
        {
            if(count % 2 ==0)
            {
                crakster.is_block = true;
            }
            count++;
        }
       
    }
}

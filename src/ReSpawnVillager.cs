/*
 * Active hides the first child and shows it again time_respawn seconds later through Invoke; each
 * extra call schedules another reshow.
 */
using UnityEngine;

public class ReSpawnVillager : MonoBehaviour
{
    public float time_respawn = 5;
    // Start is called before the first frame update
    void Start()
    {

    }

    public void Active()
    {
        OffActive();
        Invoke("OnActive", time_respawn);
    }

    void OffActive()
    {
        gameObject.transform.GetChild(0).gameObject.SetActive(false);
    }

    void OnActive()
    {
        gameObject.transform.GetChild(0).gameObject.SetActive(true);
    }
}

/*
 * When a Player enters, checks the fixed amounts 1, 1 and 3 against mission CheckRequireID and
 * shows the resulting message, whether or not the mission is finished.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TriggerMission : MonoBehaviour
{
    public int CheckRequireID;
    int[] amount = new int[3] { 1, 1, 3 };
    void Start()
    {
    }

    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            string message = "";
            if(CheckRequire.instance.CheckFinish(CheckRequireID,amount,out message))
            {
            }
            ShowText.instance.AddText(message);
        }
    }
}

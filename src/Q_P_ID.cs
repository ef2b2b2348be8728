/*
 * When a Player-tagged collider leaves the trigger, shows mesage, reports one unit of progress on
 * quest id, and destroys itself, so each instance fires once.
 */
using UnityEngine;

public class Q_P_ID : MonoBehaviour
{

    public int id;
    //văn bản hướng dẫn
    public string mesage = "Input Message";

    public void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            ShowText.instance.AddText(mesage);
            DataQuestConver.instance.ProcessQuest(id, 1);
            Destroy(gameObject);

        }
    }
     
  }

/*
 * Each time a Player-tagged collider enters the trigger, reports one unit of progress on quest id
 * to DataQuestConver.
 */
using UnityEngine;

public class ProcessQuest : MonoBehaviour
{
    //id nhiệm vụ
    public int id;
    void Start()
    {

    }

    public void Process()
    {
        DataQuestConver.instance.ProcessQuest(id, 1);
    }

    void OnTriggerEnter(Collider hit)
    {
        if (hit.gameObject.CompareTag("Player"))
        {
            Process();

        }
    }
    
 }

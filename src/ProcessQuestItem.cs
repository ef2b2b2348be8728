/*
 * Two seconds after start, reports one unit of progress on quest id and destroys itself.
 */
using UnityEngine;

public class ProcessQuestItem : MonoBehaviour
{
    //id nhiệm vụ
    public int id;
    void Start()
    {
        Destroy(gameObject, 2f);
        Invoke("Process", 2f);
    }

    public void Process()
    {
        DataQuestConver.instance.ProcessQuest(id, 1);
    }

}

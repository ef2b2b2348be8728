using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

/// <summary>
/// Dialogue page sets for one quest; which array is shown is chosen from the quest's step and the
/// full-quest, help and talk-only flags.
/// </summary>
[System.Serializable]
public class QuestConver
{
    public ConverImage[] fullQuest;//đủ nhiệm vụ
    public ConverImage[] start;//bắt đầu
    public ConverImage[] receive;//chấp nhận
    public ConverImage[] reward;//hoàn thành
    public ConverImage[] finish; //Đã hoàn thành
    public ConverImage[] questRepare;//giúp nv
    public ConverImage[] talkingOnly;
    public QuestHelp[] questHelp; //nv phụ


}
[System.Serializable]
public class ConverImage
{
    public string talktext;//văn bản nói
    public Sprite image; //ảnh cho player
}
public class Medicine : MonoBehaviour
{
    public int id;
    /// <summary>
    /// Destroyed after reporting, so one pickup advances the quest by exactly one.
    /// </summary>
    public void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            DataQuestConver.instance.ProcessQuest(id, 1);
            Destroy(gameObject);
        }
    }
}

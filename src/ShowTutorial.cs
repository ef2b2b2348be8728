using UnityEngine;
using UnityEngine.UI;

public class ShowTutorial : MonoBehaviour
{
    public static ShowTutorial instance;
    public Text txtLog;

    public void AddText(string text)
    {
        txtLog.text = " " + text;
        // Each message clears 10 seconds after it is shown; an earlier pending clear is cancelled.
        CancelInvoke("HideText");
        Invoke("HideText", 10);
    }

    private void HideText()
    {
        txtLog.text = string.Empty;
    }

    void Start()
    {
        // Callers using the instance before Start runs would find it null.
        instance = this;
    }

}

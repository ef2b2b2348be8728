using UnityEngine;
using UnityEngine.UI;

public class ShowText : MonoBehaviour {

    public static ShowText instance;
	public Text txtLog;

    // Use this for initialization
    void Start () {
		instance = this;
	}

	public void AddText(string text)
	{
		// Each message restarts an 8-second hide; an earlier pending hide is cancelled.
		txtLog.text = " " + text;
		CancelInvoke ("HideText");
		Invoke ("HideText", 8f);
	}

	public void Close()
	{
		HideText ();
	}

	void HideText()
	{
		txtLog.text = string.Empty;
	}
}

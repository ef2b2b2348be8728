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
		// Each message restarts an 8-second hide. Earlier pending hides can clear a newer message
		// early.
		txtLog.text = " " + text;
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

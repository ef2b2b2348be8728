using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Log panel: keeps the last maxLine messages, newest at the bottom.
/// </summary>
public class ShowLog : MonoBehaviour {

	public static ShowLog instance;
	public Text txtLog;
	public int maxLine = 5;

	List<string> lines = new List<string>();

	void Awake () {
		instance = this;
	}

	public void AddLog(string text)
	{
		lines.Add(text);
		// The oldest line drops out once more than maxLine are kept.
		if (lines.Count > maxLine)
		{
			lines.RemoveAt(0);
		}
		txtLog.text = string.Join("\n", lines.ToArray());
	}
}

/*
 * Shows or hides the first child object on request. Start caches that child, so Show and Hide work
 * only after Start has run.
 */
using UnityEngine;

public class HoverShowText : MonoBehaviour {

	// Use this for initialization
	GameObject text_des;
	void Start () {
		text_des = gameObject.transform.GetChild(0).gameObject;
	}
	
	public void Show()
	{
		text_des.SetActive(true);
	}

	public void Hide()
	{
		text_des.SetActive(false);
	}
}

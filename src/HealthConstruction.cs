/*
 * Scales the second child along x to the health fraction. At zero or below it hides the whole
 * object that holds the bar.
 */
using UnityEngine;

public class HealthConstruction : MonoBehaviour
{
	GameObject healthBar;
	void Start ()
	{
		healthBar = gameObject.transform.GetChild (1).gameObject;
		healthBar.transform.localScale = new Vector3(1,1,1);
	}
	public void HealthConstructionUpdate(float fraction)
	{
		healthBar.transform.localScale = new Vector3(fraction,1,1);
		if(fraction <= 0)
		{
			healthBar.gameObject.transform.parent.gameObject.SetActive(false);
		}
	}

}

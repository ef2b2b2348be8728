/*
 * Creates a single placement checker child once a building is selected. Start disables the
 * component, so Update runs only after something enables it again.
 */
using UnityEngine;

public class PlayerBuilding : MonoBehaviour {

	bool isExist;
	
	void Start () {
		enabled = false;
	}
	
	void Update () 
	{
		if(StaticClass.currentBuilding>0 || Input.GetKeyDown(KeyCode.Joystick1Button0))
		{
			CheckerExist();
			if(!isExist)
			{
				// The checker prefab is picked by the selected building number and placed 2 units
				// along local x.
				GameObject go = Instantiate(Resources.Load("Building/Checker/"+StaticClass.currentBuilding,typeof(GameObject))) as GameObject;
				go.transform.parent = transform;
				go.transform.localPosition = new Vector3(2,0,0);		
			}	
		}

	}

	void CheckerExist()
	{
		// GetComponentsInChildren includes this object itself. isExist ends false unless a child
		// tagged BuildChecker is found.
		Transform[] children = GetComponentsInChildren<Transform>();
		foreach(Transform child in children)
		{
			if(child.CompareTag("BuildChecker"))
			{
				isExist = true;
				break;
			}else isExist = false;
		}
	}
}

/*
 * On start, places one story pickup at each listed position unless its story id is already
 * recorded as collected in PlayerPrefs.
 */
using UnityEngine;

public class DropStory : MonoBehaviour {

	public GameObject storyItem;
	public Transform[] listStoryPos;

	void Start () {
		Drop();
	}

	void Drop(){
		for (int i = 0; i < listStoryPos.Length; i++){
			// Ids start at 11, so position 0 uses key "P_I_Story11". Any stored value other than
			// 1, including a missing key, spawns the pickup.
			if (PlayerPrefs.GetInt("P_I_Story" + (i+11)) != 1)
			{
				GameObject storyObj = Instantiate(storyItem, listStoryPos[i].position, Quaternion.identity)as GameObject; 
				storyObj.GetComponent<ActiveStoryById>().id = i+11;
			}
		}
	}
}

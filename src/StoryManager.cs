/*
 * Each time the panel is enabled, shows button i only if PlayerPrefs key P_I_Story plus i holds 1,
 * hiding it otherwise, including when unset.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryManager : MonoBehaviour {
	public GameObject[] listBtnStory;
	
    private void OnEnable ()
    {
		LoadStory();
	}

	private void LoadStory() {
		for(int i = 0;i <listBtnStory.Length;i++) {
			if (PlayerPrefs.GetInt("P_I_Story"+i) == 1)
            {
				listBtnStory[i].SetActive(true);
			}
			else {
				listBtnStory[i].SetActive(false);
			}
		}
	}
	
	public void ClosePanel() {
		this.gameObject.SetActive(false);
	}
}

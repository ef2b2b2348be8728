/*
 * Marks the chosen language by turning off the first child of each flag button and then turning
 * that child on for the button at index i.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageMainMenu : MonoBehaviour {
    public Button[] btn_flag;
	public void btn_language_flag_click(int i)
	{
        // btn_flag needs at least ten entries and i must be 0 to 9, or indexing throws.
        for (int a = 0; a <= 9; a++)
        {
            btn_flag[a].gameObject.transform.GetChild(0).gameObject.SetActive(false);
        }
        btn_flag[i].gameObject.transform.GetChild(0).gameObject.SetActive(true);
    }

}

/*
 * Fills a story panel for a given id. Ids below 11 show an image with no text, and higher ids show
 * a story text.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryDetail : MonoBehaviour {

	public Image showImg;
	public Sprite[] img;
	public Text showText;
	public string[] story;

	public void LoadStoryData(int id){
		if (id < 11){
			LoadImg(id);
		}else{
			// Id 11 maps to story[0], id 12 to story[1], and so on. Text entries always use
			// img[11] as their picture, so img needs at least 12 sprites.
			id = id - 11;
			LoadText(id);
		}
	}

	void LoadImg(int i){
		showText.text = string.Empty;
		showImg.sprite = img[i];
	}

	void LoadText(int i){
		showImg.sprite = img[11];
		showText.text = story[i];
	}
}

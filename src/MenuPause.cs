/*
 * Each time the pause panel opens, it shows only the first of its three child pages. When it
 * closes, it raises StaticClass.isChangeVolumeMusic and calls
 * InputChangeKey.instance.UpdateChangeKey.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPause : MonoBehaviour {
    public Button btn_resume;
    void OnEnable()
    {
        gameObject.transform.GetChild(0).gameObject.SetActive(true);
        gameObject.transform.GetChild(1).gameObject.SetActive(false);
        gameObject.transform.GetChild(2).gameObject.SetActive(false);
    }
    void OnDisable()
    {
        StaticClass.isChangeVolumeMusic = true;
        InputChangeKey.instance.UpdateChangeKey();
    }
}

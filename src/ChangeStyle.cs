/*
 * Lets the player spend credit points to raise the title of StaticClass.currentCharacter; both
 * values are stored in PlayerPrefs. Pressing E or keypad 0 inside the trigger toggles an IMGUI
 * panel that shows the cost and the player's points, and its button calls UpgradeTitle. Leaving
 * the trigger closes the panel.
 */
using UnityEngine;

public class ChangeStyle : MonoBehaviour {

    public int creaditPointRequire;
    int currentCP;
    bool available;
    bool pressed;
    public GUISkin skin;

	 void OnGUI()
    {
        if (available)
        {
            if (skin)
            {
                GUI.skin = skin;
            }

            // The layout uses fractions of the screen: the box spans the middle three fifths of
            // the width, and vertically runs from one third to five sixths of the height.
            GUI.Box(new Rect(Screen.width / 5, Screen.height / 6 * 2, Screen.width / 5 * 3, Screen.height / 6 * 3), "将军");
            GUI.Label(new Rect(Screen.width / 5 + Screen.width / 20, Screen.height / 6 * 2 + Screen.height/20, Screen.width / 5 * 3 - Screen.width / 20 * 2, Screen.height / 6 - Screen.height / 20), "信用积分需要："+creaditPointRequire);
            GUI.Label(new Rect(Screen.width / 5 + Screen.width / 20, Screen.height / 6 * 2 + Screen.height / 10, Screen.width / 5 * 3 - Screen.width / 20 * 2, Screen.height / 6 - Screen.height / 20), "你的信用积分：" + currentCP);

            if (GUI.Button(new Rect(Screen.width / 5 * 2 - Screen.width / 20, Screen.height / 6 * 3, Screen.width / 10, Screen.height / 20), "升级"))
            {
                UpgradeTitle();
            }
            
        }                
    }

    void UpgradeTitle()
    {
        int cpCurrent = PlayerPrefs.GetInt("P_I_CreaditPoint_" + StaticClass.currentCharacter);
        int title = PlayerPrefs.GetInt("P_I_Title_" + StaticClass.currentCharacter);
        // The cost grows with the title as creaditPointRequire times (title + 1), and points must
        // exceed it, not just equal it. With a requirement of 100 and title 2 the cost is 300, so
        // 301 points leave 1 and raise the title to 3, while exactly 300 does nothing.
        if (cpCurrent > creaditPointRequire + title * creaditPointRequire)
        {
            cpCurrent -= (creaditPointRequire + title * creaditPointRequire);
            PlayerPrefs.SetInt("P_I_CreaditPoint_" + StaticClass.currentCharacter, cpCurrent);
            // currentCP is refreshed only here and on entry, so points changed elsewhere show only
            // after re-entering.
            currentCP = cpCurrent;
            title += 1;
            PlayerPrefs.SetInt("P_I_Title_" + StaticClass.currentCharacter, title);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            currentCP = PlayerPrefs.GetInt("P_I_CreaditPoint_" + StaticClass.currentCharacter);
            // A press made before the player came in does not open the panel.
            pressed = false;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            available = false;
        }
    }

    void Update()
    {
        // Kept until the next physics step's OnTriggerStay, so a press is neither missed nor used twice.
        if (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Keypad0))
        {
            pressed = true;
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (pressed)
        {
            if (other.CompareTag("Player"))
            {
                pressed = false;
                if (!available)
                {
                    available = true;
                }
                else
                {
                    available = false;
                }
                
            }
        }
    }
}

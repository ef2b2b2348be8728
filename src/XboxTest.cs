/*
 * Every frame, counts connected joysticks by their non-empty names. It shows the panel pn when at
 * least one is found and writes the count into txt_num.
 */
using UnityEngine;
using UnityEngine.UI;

public class XboxTest : MonoBehaviour {

    public Text txt_num;
    public GameObject pn;
    int joystickNumberConnect;
    void Update()
    {
        CheckJoyskickConnect();
    }
    void CheckJoyskickConnect()
    {
        // The count is rebuilt from zero each frame, so plugging or unplugging a pad shows on the
        // next frame.
        joystickNumberConnect = 0;
        foreach (string joystickName in Input.GetJoystickNames())
        {
            if (joystickName.ToString() != string.Empty)
            {
                joystickNumberConnect += 1;
            }
        }           
        if(joystickNumberConnect>0)
        {
            pn.SetActive(true);
        }
        else
        {
            pn.SetActive(false);
        }
        
        txt_num.text = joystickNumberConnect.ToString();
    }
}

/*
 * Sets the global StaticClass.dlc flag to true when the object starts.
 */
using UnityEngine;

public class SelectDLC : MonoBehaviour
{
    void Start()
    {
        StaticClass.dlc = true;
        string namePlayer = PlayerPrefs.GetString("P_S_Player1", "1");
    }

}

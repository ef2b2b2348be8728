/*
 * Holds a level and a character id, defaulting to 1 and 101, which GetInfo overwrites with the
 * values stored in PlayerPrefs.
 */
using UnityEngine;

public class GetInfoByCharacter : MonoBehaviour
{
    int level=1;
    int characterId=101;
    int processLevel;

    // Use this for initialization
    void Start ()
    {
    }

    void GetInfo()
    {
        level = PlayerPrefs.GetInt("P_I_Level");
        characterId = PlayerPrefs.GetInt("P_I_CharacterID");
    }

    void LoadInventory()
    {
        
    }

}

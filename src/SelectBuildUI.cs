/*
 * Lets the player pick a building type from a menu that closes itself on a valid choice, storing
 * the choice in StaticClass.currentBuilding. A pick needs a stored money value of at least 10, and
 * types below 3 are also capped at 5 by the stored building count.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectBuildUI : MonoBehaviour
{
    public string[] des;
    public Text txt_des;
    public Button btn_select_default;
    public Text currentBuildingItem,fail;
    int id_select = -1;

    private void OnEnable()
    {
        id_select = -1;
        btn_select_default.Select();
        // Shows the stored building count each time the menu opens.
        currentBuildingItem.text = PlayerPrefs.GetInt("P_I_BuildingItem").ToString();
    }
    public void item_click(int id)
    {
        // This method only reads the money value; it does not subtract it.
        if (PlayerPrefs.GetInt("P_I_Money") >= 10)
        {
            if (id < 3)
            {
                if (PlayerPrefs.GetInt("P_I_BuildingItem") < 5)
                {
                    id_select = id;
                    StaticClass.currentBuilding = id;
                    fail.text = "";
                    this.gameObject.SetActive(false);
                }
                else
                {
                    fail.text = "maximum 5 building !";
                }
            }
            else
            {
                // Types 3 and above skip the building-count cap.
                id_select = id;
                StaticClass.currentBuilding = id;
                fail.text = "";
                this.gameObject.SetActive(false);
            }
        }
        else
        {
            fail.text = "没有足够的材料！";
        }
    }

    public void close_click()
    {
        id_select = -1;
        this.gameObject.SetActive(false);
    }
}

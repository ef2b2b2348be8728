/*
 * Shows or hides the third listItem entry through two public methods.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ItemBarUI : MonoBehaviour
{
    public GameObject[] listItem;

    public void OpenTeleUI()
    {
        listItem[2].SetActive(true);
    }

    public void CloseTeleUI()
    {
        listItem[2].SetActive(false);
    }
}

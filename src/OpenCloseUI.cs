/*
 * Shows or hides the assigned objectOpen through two public methods.
 */
using UnityEngine;

public class OpenCloseUI : MonoBehaviour
{
    public GameObject objectOpen;

    public void OpenPanel()
    {
        objectOpen.SetActive(true);
    }

    public void ClosePanel()
    {
        objectOpen.SetActive(false);
    }
}

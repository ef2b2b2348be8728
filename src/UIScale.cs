/*
 * Close hides the panel by shrinking its scale to zero.
 */
using UnityEngine;

public class UIScale : MonoBehaviour
{
    public GameObject panel;

    public void Close()
    {
        panel.transform.localScale = Vector3.zero;
    }
}

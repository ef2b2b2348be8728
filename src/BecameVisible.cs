/*
 * Shows or hides a sibling object as this sprite enters or leaves any camera's view: the second
 * child of this object's parent.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class BecameVisible : MonoBehaviour
{
    GameObject mainGameObject;//to store the reference of mainGameObject

    private void Awake()
    {
        mainGameObject = gameObject.transform.parent.GetChild(1).gameObject;
    }

    void OnBecameInvisible()
    {
        mainGameObject.SetActive(false);
    }

    void OnBecameVisible()
    {
        mainGameObject.SetActive(true);
    }
}

/*
 * On Awake, fills the required TextMesh's text from Language.Get, using the serialized keyValue as
 * the lookup key.
 */
using UnityEngine;
 
[RequireComponent (typeof(TextMesh))]
public class LocalizedTextMesh : MonoBehaviour
{
    public string keyValue;
    public void Awake()
    {
        LocalizeTextMesh(keyValue);
    }

    public void LocalizeTextMesh(string keyValue)
    {
        // A null key logs the object's name and leaves the existing text unchanged.
        if (keyValue == null)
        {
            Debug.LogError("Please set the KeyValue that should be used for this TextMesh (" + gameObject.name + ")");
            return;
        }


        TextMesh tm = gameObject.GetComponent<TextMesh>();

        tm.text = Language.Get(keyValue);
    }
}

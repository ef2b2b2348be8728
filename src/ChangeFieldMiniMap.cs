/*
 * Each frame maps the slider value to mini-map size: 0 gives 10, 1 gives 35.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeFieldMiniMap : MonoBehaviour
{
    public Slider sld;
    public Camera miniMap;
    private void Update()
    {
        miniMap.orthographicSize = 10 + sld.value * 25;
    }
}

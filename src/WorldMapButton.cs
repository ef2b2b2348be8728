/*
 * Opens or closes the world map by flipping its active state, either from the cInput key named
 * WorldMap or from the public click handler.
 */
using UnityEngine;

public class WorldMapButton : MonoBehaviour {

    bool isopen;
    public GameObject world_map;

    void Update()
    {
        if (cInput.GetKeyDown("WorldMap"))
        {
            WorldMap_click();
        }
    }
    public void WorldMap_click()
    {
        world_map.SetActive(!world_map.activeSelf);
    }
}

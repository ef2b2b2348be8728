/*
 * At Start, walks a grid from this object's position, truncated to whole numbers, out to radius in
 * positive x and z, stepping by xDistance and zDistance. It instantiates objectToPlace at height 0
 * in randomly chosen cells.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomObjects : MonoBehaviour {

    int posX;
    int posZ;

    [Range(5, 1000)]
    public int ratio;     

    List<int> arr = new List<int>();

    [Range(-800, 700)]
    private int sizeX;
    [Range(-800, 700)]
    private int sizeZ;

    public GameObject objectToPlace;
    private int ran;
    GameObject newObject;

    [Range(1, 15)]
    public int xDistance = 1;
    [Range(1, 15)]
    public int zDistance = 1;
    [Range(50, 1000)]
    public int radius = 200;
    public int radiusX = 10;
    public int radiusZ = 10;

	// Use this for initialization
	void Start () 
    {
        Place(); 
	}

    void Place()
    {
        posX = (int)transform.position.x;
        posZ = (int)transform.position.z;

        sizeX = posX + radius;
        sizeZ = posZ + radius;

        // For example, radius 200 with both steps 1 gives 40,000 cells, so a ratio of 100 places
        // about 400 objects.
        for (int j = posX; j < sizeX; j += xDistance)
        {
            for (int i = posZ; i < sizeZ; i += zDistance)
            {
                // Int Range excludes ratio, so each grid cell has a 1 in ratio chance.
                int ran = Random.Range(0, ratio);

                if (ran == 0)
                {
                    newObject = Instantiate(objectToPlace, new Vector3(j, 0, i), Quaternion.identity) as GameObject;                   
                }
            }
        }
    }             
}

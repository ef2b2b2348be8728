using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Placement preview: green when clear, red when touching a "BuildingSystem" collider; places or
/// cancels on input.
/// </summary>
public class BuildChecker : MonoBehaviour
{
    bool available;

    private Renderer rend;

    Vector3 rot = new Vector3(0, 0, 0);

    // Start is called before the first frame update
    void Start()
    {
        rend = GetComponent<Renderer>();
        // On-screen hint text for rotating, placing and cancelling.
        ShowText.instance.AddText("旋转：按住[R] \n 放置：鼠标左键 \n 取消：鼠标右键");
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKey(KeyCode.R))
        {
            // Each held frame adds 5 degrees, so turning speed follows frame rate.
            rot.y += 5;
            transform.rotation = Quaternion.Euler(rot);
        }

        if (available)
        {

            rend.material.color = Color.green;
            // A mouse click over UI is not counted as a placement.
            if (cInput.GetKeyDown("传送")||Input.GetKeyDown(KeyCode.Joystick1Button2) || (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject()))
            {
                if (StaticClass.currentBuilding > 0)
                {
                    // The prefab is loaded from Resources under "Building/" plus the numeric id;
                    // an id of 0 means nothing is chosen.
                    GameObject buildingToSpawn = Object.Instantiate(Resources.Load("Building/" + StaticClass.currentBuilding, typeof(GameObject))) as GameObject;

                    buildingToSpawn.transform.position = new Vector3(transform.position.x, transform.position.y - 0.5f, transform.position.z);

                    buildingToSpawn.transform.rotation = Quaternion.Euler(rot);

                    StaticClass.currentBuilding = 0;

                    Destroy(gameObject);
                }
            }
        }
        else
        {
            rend.material.color = Color.red;
        }

        // Right click, gamepad button 1, or the pointer over UI cancels the preview and clears the
        // chosen building.
        if (Input.GetMouseButtonDown(1)||EventSystem.current.IsPointerOverGameObject() || Input.GetKeyDown(KeyCode.Joystick1Button1))
        {
            StaticClass.currentBuilding = 0;
            Destroy(gameObject);
        }
    }

    // Reset each physics step; OnTriggerStay clears it again in that step if there is still an
    // overlap, so frames drawn between steps keep the last step's answer.
    void FixedUpdate()
    {
        available = true;
    }

    void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("BuildingSystem"))
        {
            available = false;
        }
    }
}

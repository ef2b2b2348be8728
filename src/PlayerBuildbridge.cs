using UnityEngine;

public class PlayerBuildbridge : MonoBehaviour
{
    public GameObject build;
    float t;
    GameObject bridge;
    /// <summary>
    /// GetKeyDown is read every frame, so no press of B is missed.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.B))
        {
            // Pressing B again replaces the bridge that was being built.
            Destroy(bridge);
            t = 0;
            bridge = Instantiate(build, transform.position, Quaternion.identity) as GameObject;
        }
        if (Input.GetKey(KeyCode.B) && bridge != null)
        {

            t += Time.deltaTime;
            // Both length and forward offset grow with hold time, for example 2 s gives scale z 20
            // and offset 10.
            bridge.transform.localScale = new Vector3(1, 1, 10 * t);
            bridge.transform.position = new Vector3(transform.position.x, 0, transform.position.z + t * 5);
        }
    }
}

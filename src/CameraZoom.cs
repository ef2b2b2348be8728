using UnityEngine;

/// <summary>
/// The scroll wheel takes priority over the X_CameraRoll axis, and the axis is scaled down ten
/// times.
/// </summary>
public class CameraZoom : MonoBehaviour
{
    float temp;
    public float zoomSpeed = 1f;
    public float minFOV = 1f;
    public float maxFOV = 20f;
    void Update()
    {
        float f1;
        if (Input.GetAxis("Mouse ScrollWheel") != 0)
        {
            f1 = Input.GetAxis("Mouse ScrollWheel") * -zoomSpeed;
        }
        else
        {
            f1 = Input.GetAxis("X_CameraRoll") * -(zoomSpeed / 10);
        }
        if (f1 != 0)
        {
            // The last nonzero input is kept and eases back by 0.005 per frame, dropping to 0
            // inside ±0.005.
            temp = f1;
        }
        if (temp != 0)
        {
            if (temp > 0)
            {
                temp = temp - 0.005f;
            }
            if (temp < 0)
            {
                temp = temp + 0.005f;
            }
            if (temp < 0.005f && temp > -0.005f)
            {
                temp = 0;
            }
            // The range is checked with this frame's raw input, but the change applied is temp /
            // 5.
            if (Camera.main.fieldOfView + f1 > minFOV && Camera.main.fieldOfView + f1 < maxFOV)
            {
                Camera.main.fieldOfView = Camera.main.fieldOfView + temp / 5;
            }
        }
    }

}

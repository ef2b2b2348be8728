using UnityEngine;

/// <summary>
/// The scroll wheel takes priority over the X_CameraRoll axis, and the axis is scaled down ten
/// times.
/// </summary>
public class CameraZoom : MonoBehaviour
{
    float easedZoom;
    public float zoomSpeed = 1f;
    public float minFOV = 1f;
    public float maxFOV = 20f;
    void Update()
    {
        float zoomInput;
        if (Input.GetAxis("Mouse ScrollWheel") != 0)
        {
            zoomInput = Input.GetAxis("Mouse ScrollWheel") * -zoomSpeed;
        }
        else
        {
            zoomInput = Input.GetAxis("X_CameraRoll") * -(zoomSpeed / 10);
        }
        if (zoomInput != 0)
        {
            // The last nonzero input is kept and eases back by 0.005 per frame, dropping to 0
            // inside ±0.005.
            easedZoom = zoomInput;
        }
        if (easedZoom != 0)
        {
            if (easedZoom > 0)
            {
                easedZoom = easedZoom - 0.005f;
            }
            if (easedZoom < 0)
            {
                easedZoom = easedZoom + 0.005f;
            }
            if (easedZoom < 0.005f && easedZoom > -0.005f)
            {
                easedZoom = 0;
            }
            // The range is checked with this frame's raw input, but the change applied is easedZoom /
            // 5.
            if (Camera.main.fieldOfView + zoomInput > minFOV && Camera.main.fieldOfView + zoomInput < maxFOV)
            {
                Camera.main.fieldOfView = Camera.main.fieldOfView + easedZoom / 5;
            }
        }
    }

}

/*
 * Changes the camera's target size by zoomPower per second while ZoomIn or ZoomOut is held. ZoomIn
 * adds to the current size, ZoomOut subtracts from it, and no limit is applied here.
 */
using UnityEngine;

public class KeyboardZoom : PlatformExclusiveControl
{
    public KeyCode ZoomIn;
    public KeyCode ZoomOut;

    public float zoomPower;

    private void Update()
    {
        if (Input.GetKey(ZoomIn))
        {
            CameraManager.Instance.SetTargetSize(CameraManager.Instance.GetCurrentSize() + zoomPower * Time.deltaTime);
        }

        if (Input.GetKey(ZoomOut))
        {
            CameraManager.Instance.SetTargetSize(CameraManager.Instance.GetCurrentSize() - zoomPower * Time.deltaTime);
        }
    }
}

/*
 * Zooms the camera with the scroll wheel in steps of Step, keeping the size between MinOrthoSize
 * and MaxOrthoSize.
 */
using UnityEngine;

public class MouseZoom : PlatformExclusiveControl
{
    public float MinOrthoSize = 3f;
    public float MaxOrthoSize = 7f;
    public float InitOrthoSize = 3f;
    public float Step = .1f;

    void OnEnable()
    {
        CameraManager.Instance.SetTargetSize(InitOrthoSize);
    }

    /// <summary>
    /// Storing the size on disable lets the next OnEnable restore the zoom the user left.
    /// </summary>
    void OnDisable()
    {
        InitOrthoSize = CameraManager.Instance.GetCurrentSize();
    }

    void Update()
    {
        if (Input.GetAxis("Mouse ScrollWheel") > 0)
        {
            // Scrolling up shrinks the size from its current value: 5 becomes 4.9 with the default
            // Step, and 3 stays at 3.
            CameraManager.Instance.SetTargetSize(
                Mathf.Clamp(CameraManager.Instance.GetCurrentSize() - Step, MinOrthoSize, MaxOrthoSize)
            );
        }
        else if (Input.GetAxis("Mouse ScrollWheel") < 0)
        {
            CameraManager.Instance.SetTargetSize(
                Mathf.Clamp(CameraManager.Instance.GetCurrentSize() + Step, MinOrthoSize, MaxOrthoSize)
            );
        }
    }
}

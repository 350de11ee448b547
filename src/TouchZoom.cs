/*
 * Zooms the camera with a two-finger pinch. The target ortho size changes by how much the finger
 * distance changed since the last frame, clamped between MinOrthoSize and MaxOrthoSize. The size
 * in use when the component is disabled is saved into InitOrthoSize and applied again on the next
 * enable.
 */
using UnityEngine;

public class TouchZoom : PlatformExclusiveControl
{
    public float MinOrthoSize = 3f;
    public float MaxOrthoSize = 7f;
    public float InitOrthoSize = 3f;
    public float Step = 0.1f;
    private float initTouchDistance = 0f;


    private void OnEnable()
    {
        

            CameraManager.Instance.SetTargetSize(InitOrthoSize);
      

    }
    private void OnDisable()
    {
        InitOrthoSize = CameraManager.Instance.GetCurrentSize();
    }
    // Update is called once per frame
    void Update()
    {

        if (Input.touchCount == 2)
        {
            Touch touch1 = Input.GetTouch(0);
            Touch touch2 = Input.GetTouch(1);

            Vector2 AnteriorTouch1ContactPosition = touch1.position - touch1.deltaPosition;
            Vector2 AnteriorTouch2ContactPosition = touch2.position - touch2.deltaPosition;

            float OldTouchDistance = (AnteriorTouch1ContactPosition - AnteriorTouch2ContactPosition).magnitude;

            // Find the difference in the distances between each frame.
            float currentDistance = (touch1.position - touch2.position).magnitude;
            // Fingers moving together give a positive difference and a larger size, which zooms
            // out. Going from 300 to 280 pixels adds 20 times 0.1, which is 2.
            float deltaMagnitudeDiff = OldTouchDistance - currentDistance;

            CameraManager.Instance.SetTargetSize(Mathf.Clamp(CameraManager.Instance.GetCurrentSize() + deltaMagnitudeDiff * Step, MinOrthoSize, MaxOrthoSize));



        }
        else initTouchDistance = -1;


    }
}

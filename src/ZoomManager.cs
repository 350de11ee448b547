/*
 * Eases an orthographic camera toward a target size every frame, and lets the scroll wheel or a
 * two-finger pinch nudge that target. GoToZoom sets the target to a preset level and blocks input
 * for RestTime seconds.
 */
using TMPro;
using UnityEngine;

public class ZoomManager : MonoBehaviour
{

    public Camera OrthoCamera;
    public bool ControlActive = true;

    public int CurrentZoomLevel = 1;
    public float[] ZoomLevels;
    public float RestTime = 0.85f;

    public float ZoomSpeed = 0.1f;
    private float currentRestTime;


    float targetOrthoSize;





    float initTouchDistance = 0f;
    void Start()
    {
        // CurrentZoomLevel must be a valid index into ZoomLevels here. Zoom also reads indices 1
        // and 2, so the array needs at least three entries.
        targetOrthoSize = ZoomLevels[CurrentZoomLevel];
    }

    // Update is called once per frame
    void Update()
    {
        // Easing runs before the rest check, so the camera keeps moving while input is paused.
        updateCameraSize();

        if (currentRestTime > 0f)
        {
            currentRestTime -= Time.deltaTime;
            return;
        }
            

        // inputs here
        if (ControlActive == false)
        {
            return;
        }

        if (UTILS.IS_MOBILE() == false)
        {
            if (Input.GetAxis("Mouse ScrollWheel") > 0f) // forward
            {
                Zoom(true);
            }
            else if (Input.GetAxis("Mouse ScrollWheel") < 0f) // backwards
            {
                Zoom(false);
            }
        }
        else if (Input.touchCount >= 2) // mobile
        {

            // The pinch is compared with the distance on the first two-finger frame, not the
            // previous frame, so holding a spread keeps zooming by one step every frame.
            if (initTouchDistance == -1)
            {
                initTouchDistance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
                
            }

            float currentDistance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);

            if (currentDistance > initTouchDistance)
            {
                Zoom(true);
            }
            if (currentDistance < initTouchDistance)
            {
                Zoom(false);
            }
        }
        else
        {
            
            initTouchDistance = -1f;
        }



        
    }


    void Zoom(bool closer)
    {
        // Steps from the camera's actual size rather than the target, and stays between levels 1
        // and 2. CurrentZoomLevel does not change.
        targetOrthoSize = Mathf.Clamp(OrthoCamera.orthographicSize + (closer ? -ZoomSpeed : ZoomSpeed), ZoomLevels[1], ZoomLevels[2]);

    }


    void updateCameraSize()
    {
        if (targetOrthoSize != OrthoCamera.orthographicSize)
        {
            if (Mathf.Abs(OrthoCamera.orthographicSize - targetOrthoSize) < 0.001)
            {
                OrthoCamera.orthographicSize = targetOrthoSize;
            }
            else
            {
                // Closes part of the gap each frame. At 60 fps the factor is 0.05, so a size of 5
                // heading to 7 becomes 5.1; once within 0.001, the size snaps to the target.
                OrthoCamera.orthographicSize = Mathf.Lerp(OrthoCamera.orthographicSize, targetOrthoSize, Time.deltaTime * 3f);
            }
        }



    }

    public void GoToZoom(int zoom)
    {
        CurrentZoomLevel = Mathf.Clamp(zoom, 0, ZoomLevels.Length - 1);
        targetOrthoSize = ZoomLevels[CurrentZoomLevel];
        currentRestTime = RestTime;
    }

    public void GoToClosestZoom()
    {
        GoToZoom(0);
    }

    public void GoToFleetZoom()
    {
        GoToZoom(1);
    }
}

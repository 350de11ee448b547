using UnityEngine;

public class ZoomControl : MonoBehaviour
{
    public float MinOrthoSize = 3f;
    public float MaxOrthoSize = 7f;
    public float InitOrthoSize = 3f;
    public float Step = 0.1f;
    /// <summary>
    /// Starts at 0, not -1, so the first pinch compares against 0 and zooms in until the touches
    /// are released once.
    /// </summary>
    private float initTouchDistance = 0f;


    private void OnEnable()
    {
        CameraManager.Instance.SetTargetSize(InitOrthoSize);
    }

    // Update is called once per frame
    void Update()
    {

        if (UTILS.IS_MOBILE() == false)
        {
            if (Input.GetAxis("Mouse ScrollWheel") > 0f) // forward
            {
                // Scrolling forward lowers the ortho size, which zooms in.
                CameraManager.Instance.SetTargetSize(Mathf.Clamp(CameraManager.Instance.GetCurrentSize() - Step, MinOrthoSize, MaxOrthoSize));

            }
            else if (Input.GetAxis("Mouse ScrollWheel") < 0f) // backwards
            {
                CameraManager.Instance.SetTargetSize(Mathf.Clamp(CameraManager.Instance.GetCurrentSize() + Step, MinOrthoSize, MaxOrthoSize));

            }
        }
        else if (Input.touchCount >= 2) // mobile
        {
            if (initTouchDistance == -1)
            {
                initTouchDistance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);

            }

            float currentDistance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);

            // A pinch zooms by a fixed step each frame, based on the direction relative to where
            // the fingers first landed: spread fingers lower the ortho size, which zooms in.
            if (currentDistance > initTouchDistance)
            {
                CameraManager.Instance.SetTargetSize(Mathf.Clamp(CameraManager.Instance.GetCurrentSize() - Step, MinOrthoSize, MaxOrthoSize));
                return;
            }
            if (currentDistance < initTouchDistance)
            {
                CameraManager.Instance.SetTargetSize(Mathf.Clamp(CameraManager.Instance.GetCurrentSize() + Step, MinOrthoSize, MaxOrthoSize));
                return;
            }
        }
        else
        {

            initTouchDistance = -1f;
        }



    }
}

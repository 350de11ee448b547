/*
 * Pans the camera while the middle mouse button is held, moving the target position opposite to
 * the cursor's motion measured in viewport units.
 */
using UnityEngine;

public class PanManager : MonoBehaviour
{
    public TouchManager touchManager ;
    public float PanAmplitude = 4f;
    Vector3 lastUntouchedPos;

    public bool IsDragging;

    float dragTimeTolerance;

    float currentDragTime;
    // Update is called once per frame
    void Update()
    {

        if (Input.GetMouseButtonDown(2))
        {
            IsDragging = true;
        }
        if (Input.GetMouseButtonUp(2))
        {
            IsDragging = false;
        }

        if (IsDragging)
        {
            currentDragTime += Time.deltaTime;
            if (currentDragTime > dragTimeTolerance)
            {
                Vector3 pos = Camera.main.ScreenToViewportPoint(UTILS.GET_CURSOR_POSITION());
                // Uses the cursor's movement since the last frame times PanAmplitude. A move of
                // 0.1 viewport units to the right with an amplitude of 4 shifts the target 0.4 to
                // the left.
                CameraManager.Instance.SetTargetPosition(CameraManager.Instance.GetCurrentPosition() - (pos - lastUntouchedPos) * PanAmplitude);
                lastUntouchedPos = pos;
            }
            else
            {
                lastUntouchedPos = Camera.main.ScreenToViewportPoint(UTILS.GET_CURSOR_POSITION());

            }
            

        }
        else
        {
            // The cursor is tracked even when idle so that the first drag frame starts from its
            // current spot rather than an old one.
            lastUntouchedPos = Camera.main.ScreenToViewportPoint(UTILS.GET_CURSOR_POSITION());
            currentDragTime = 0;
        }
    }
}

/*
 * Drags the camera while the right mouse button is held, moving it opposite to the cursor's
 * motion.
 */
using UnityEngine;

public class Mouse_Pan : PlatformExclusiveControl
{
    private Vector3 lastUntouchedPos;
    public float PanAmplitude = 4f;
    public float ReferenceOrthoSize = 15f;

    [HideInInspector]
    public bool IsDragging = false;

    /// <summary>
    /// Calls the base Start so the platform check still runs.
    /// </summary>
    protected override void Start()
    {
        base.Start();
    }

    private float computePanAmplitude()
    {
        // Scales with zoom: at size 7.5 and reference 15, the amplitude is halved.
        return PanAmplitude * (CameraManager.Instance.GetCurrentSize() / ReferenceOrthoSize);
    }

    private void OnEnable()
    {
        var pan = ES3.Load<float>("PAN_SPEED", 0);

        if (pan != 0)
        {
            // The same saved pan speed is scaled by 0.01 here, so a stored 2 gives 0.02.
            PanAmplitude = pan * 0.01f;
        }
    }

    private void Update()
    {
        IsDragging = Input.GetMouseButton(1);
        if (IsDragging)
        {
            var pos = Input.mousePosition;
            // Last minus current, so a 10-pixel cursor move right at an amplitude of 0.4 shifts
            // the target 4 units left. Translate runs at priority 0, so drags are ignored while a
            // centring move is under way.
            var dist = lastUntouchedPos - pos;
            dist *= computePanAmplitude();

            CameraManager.Instance.Translate(dist);

            lastUntouchedPos = pos;
        }
        else
        {
            // Tracking the cursor while idle makes the first drag frame move nothing.
            lastUntouchedPos = Input.mousePosition;
        }
    }
}

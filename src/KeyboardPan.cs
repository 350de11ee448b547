/*
 * Pans the camera with the Horizontal and Vertical input axes, at PanSpeed units per second.
 */
using UnityEngine;

public class KeyboardPan : PlatformExclusiveControl
{
    public float PanSpeed = 2f;

    private void Update()
    {
        Vector3 dir = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));

        if (dir.magnitude > 0.1f)
        {
            // Starts from the current position, not the pending target, and requests the move at
            // priority 10.
            CameraManager.Instance.SetTargetPosition(CameraManager.Instance.GetCurrentPosition() + dir * PanSpeed * Time.deltaTime);
        }
    }

    private void OnEnable()
    {
        var KPS = ES3.Load<float>("PAN_SPEED", 0);

        if (KPS != 0)
        {
            // A saved value is scaled by 100, so 0.05 gives a speed of 5; a stored 0 or a missing
            // key keeps the inspector value.
            PanSpeed = KPS * 100;
        }
    }
}

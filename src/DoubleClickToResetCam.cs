/*
 * Recentres the camera on the active player's home world when the middle mouse button is pressed,
 * unless the blocking GameObject is active.
 */
using UnityEngine;

public class DoubleClickToResetCam : PlatformExclusiveControl
{
    public float TimeTolerance = 0.15f;
    private float currentTime;
    public GameObject DontDoItIfThisGameObjectIsActive;

    private void Update()
    {
        if (Input.GetMouseButtonDown(2))
        {
            doAction();
        }
    }

    private void doAction()
    {
        if (DontDoItIfThisGameObjectIsActive.activeSelf) return;
        CameraManager.Instance.SetPosOnPlayerHomeWorld(PlayerManager.Instance.ActivePlayer);
    }
}

/*
 * Recentres the camera on the active player's home world when keyCode is pressed, unless the
 * blocking GameObject is active.
 */
using UnityEngine;

public class KeyToResetCam : PlatformExclusiveControl
{
    public KeyCode keyCode;
    public GameObject DontDoItIfThisGameObjectIsActive;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(keyCode) && !DontDoItIfThisGameObjectIsActive.activeSelf)
        {
            CameraManager.Instance.SetPosOnPlayerHomeWorld(PlayerManager.Instance.ActivePlayer);
        }
    }
}

/*
 * Recenters the camera on the active player's home world every frame that three or more touches
 * are down, as long as the given object is inactive.
 */
using UnityEngine;

public class TritouchToResetCam : PlatformExclusiveControl
{
    public GameObject DontDoItIfThisGameObjectIsActive;


    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount > 2 && !DontDoItIfThisGameObjectIsActive.activeSelf)
        {
            CameraManager.Instance.SetPosOnPlayerHomeWorld(PlayerManager.Instance.ActivePlayer);
        }
    }
}

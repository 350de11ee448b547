/*
 * Sends EventName to FSM once per press of KeyCode.
 */
using UnityEngine;

public class KeyboardSendEvent : PlatformExclusiveControl
{
    public PlayMakerFSM FSM;
    public string EventName;

    public KeyCode KeyCode;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode))
        {
            FSM.SendEvent(EventName);
        }
    }
}

/*
 * Base class for input components that run only on the platforms matching their targetDevice.
 * Start checks the runtime platform, removes the component when it does not match, and otherwise
 * calls SetUp, which subclasses can override.
 */
using UnityEngine;

public class PlatformExclusiveControl : MonoBehaviour
{
    public enum TargetDevice { Mouse, TouchScreen, Keyboard, Controller }
    public TargetDevice targetDevice;

    protected virtual void Start()
    {
        bool isTargetPlatform = false;

        // Mouse and Keyboard accept the Windows editor and the Windows, macOS and Linux players;
        // TouchScreen accepts the Windows editor, Android and iOS. Controller falls to default, so
        // a Controller component is always removed.
        switch (targetDevice)
        {
            case TargetDevice.Mouse:
            case TargetDevice.Keyboard:
                if (Application.platform == RuntimePlatform.WindowsEditor) isTargetPlatform = true;
                if (Application.platform == RuntimePlatform.WindowsPlayer) isTargetPlatform = true;
                if (Application.platform == RuntimePlatform.OSXPlayer) isTargetPlatform = true;
                if (Application.platform == RuntimePlatform.LinuxPlayer) isTargetPlatform = true;
                break;
            case TargetDevice.TouchScreen:
                if (Application.platform == RuntimePlatform.WindowsEditor) isTargetPlatform = true;
                if (Application.platform == RuntimePlatform.Android) isTargetPlatform = true;
                if (Application.platform == RuntimePlatform.IPhonePlayer) isTargetPlatform = true;
                break;
            default:
                break;
        }

        if (!isTargetPlatform)
        {
            // Destroy(this) removes only this component, not its GameObject.
            Destroy(this); //for machine possessing both pointing devices
            return;
        }

        // Reached only on a matching platform.
        SetUp();
    }

    protected virtual void SetUp()
    {

    }
}

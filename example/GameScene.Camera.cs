using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The Game scene's camera controls, music, options panel, editor cheats and the Easy Save example's object churn.
/// </summary>
public static partial class GameScene
{
    static partial void CameraAndSound(GameObject camera)
    {
        // The pans, zooms and resets (platform-only ones remove themselves elsewhere), pans at the options' default speed 6.
        CameraControl<Mouse_Pan>(camera, PlatformExclusiveControl.TargetDevice.Mouse).PanAmplitude = 0.06f;
        CameraControl<KeyboardPan>(camera, PlatformExclusiveControl.TargetDevice.Keyboard).PanSpeed = 600;
        CameraControl<TouchPan>(camera, PlatformExclusiveControl.TargetDevice.TouchScreen).PanAmplitude = 0.06f;
        camera.AddComponent<PanManager>();
        MouseZoom mouseZoom = CameraControl<MouseZoom>(camera, PlatformExclusiveControl.TargetDevice.Mouse);
        mouseZoom.MinOrthoSize = 5;
        mouseZoom.MaxOrthoSize = 35;
        mouseZoom.InitOrthoSize = 15;
        mouseZoom.Step = 2;
        KeyboardZoom keyZoom = CameraControl<KeyboardZoom>(camera, PlatformExclusiveControl.TargetDevice.Keyboard);
        keyZoom.ZoomIn = KeyCode.PageUp;
        keyZoom.ZoomOut = KeyCode.PageDown;
        keyZoom.zoomPower = 10;
        TouchZoom touchZoom = CameraControl<TouchZoom>(camera, PlatformExclusiveControl.TargetDevice.TouchScreen);
        touchZoom.MinOrthoSize = 5;
        touchZoom.MaxOrthoSize = 35;
        touchZoom.InitOrthoSize = 15;
        touchZoom.Step = 0.05f;
        // Same range and step as MouseZoom, so both agree on the wheel.
        ZoomControl zoomControl = camera.AddComponent<ZoomControl>();
        zoomControl.MinOrthoSize = 5;
        zoomControl.MaxOrthoSize = 35;
        zoomControl.InitOrthoSize = 15;
        zoomControl.Step = 2;
        // Zoom levels drive the camera's size themselves: switched off while CameraManager eases it.
        ZoomManager levels = camera.AddComponent<ZoomManager>();
        levels.OrthoCamera = camera.GetComponent<Camera>();
        levels.ZoomLevels = new[] { 8f, 15f, 30f };
        levels.enabled = false;

        // The camera stays put while the options are open.
        GameObject options = Obj("Options", (Transform)null, typeof(Canvas));
        GameObject panel = Inactive(Obj("OptionsPanel", options));
        KeyToResetCam keyReset = CameraControl<KeyToResetCam>(camera, PlatformExclusiveControl.TargetDevice.Keyboard);
        keyReset.keyCode = KeyCode.Space;
        keyReset.DontDoItIfThisGameObjectIsActive = panel;
        CameraControl<DoubleClickToResetCam>(camera, PlatformExclusiveControl.TargetDevice.Mouse).DontDoItIfThisGameObjectIsActive = panel;
        CameraControl<TritouchToResetCam>(camera, PlatformExclusiveControl.TargetDevice.TouchScreen).DontDoItIfThisGameObjectIsActive = panel;

        // Renders the focus layer over the galaxy at the same zoom.
        Camera focusCam = Comp<Camera>("FocusCamera", camera);
        focusCam.cullingMask = 1 << LayerMask.NameToLayer("Focus");
        focusCam.gameObject.AddComponent<MatchParentOrthoSize>();

        // The "back home" prompt lives on the resource bar, enabled once the human's turn has begun.
        GameObject bar = UnityEngine.Resources.FindObjectsOfTypeAll<ResourcesLayout>().First().gameObject;
        CameraTooFarDetector tooFar = Comp<CameraTooFarDetector>("CameraTooFar", bar);
        tooFar.CameraObject = camera;
        tooFar.ObjectToShow = Inactive(EventButton(Obj("BackToHomeWorld", bar), "HOME BUTTON"));

        NappesManager nappes = Comp<NappesManager>("Music", null);
        nappes.Nappes = new[] { Clip("Nappe1"), Clip("Nappe2") };
        nappes.MusicClips = new[] { Clip("Music1"), Clip("Music2") };
        nappes.musicMixerGroup = new AudioMixerGroup { name = "Music" };
        nappes.nappeMixerGroup = new AudioMixerGroup { name = "Nappes" };
        AudioSource ambience = Comp<AudioSource>("Ambience", null);
        ambience.clip = Clip("Ambience");
        ambience.loop = true;
        ambience.gameObject.AddComponent<MusicVolumeController>();

        OptionsGroup group = options.AddComponent<OptionsGroup>();
        ClickSoundButton("OptionsButton", options).onClick.AddListener(group.Activate);
        OptionsPanel(group, panel);

        Obj("GameCheats", (Transform)null, typeof(GameCheats));

        // The Easy Save example: objects made from prefabs and destroyed, re-parented and rescaled.
        UniqueObjectManager unique = Comp<UniqueObjectManager>("UniqueGameLogic", null);
        unique.prefabs = new[] { Engine.Prefab("Cube"), Engine.Prefab("Sphere") };
        unique.sceneObjects = new[] { Obj("SceneCube", unique.gameObject), Obj("SceneSphere", unique.gameObject) };
        unique.gameObject.AddComponent<UniqueGameLogic>();
    }

    /// <summary>The options panel of a group (the Game scene's and the main menu's): music, SFX and pan-speed sliders and Close.</summary>
    public static void OptionsPanel(OptionsGroup group, GameObject panel)
    {
        group.optionsGroup = panel;
        ClickSoundButton("Close", panel).onClick.AddListener(group.Deactivate);
        Obj("MusicSlider", panel, typeof(Slider), typeof(MusicSlider));
        Obj("SFXSlider", panel, typeof(Slider), typeof(SFXSlider)).GetComponent<SFXSlider>().soundOnChange = Sound("Sample");
        Obj("PanSpeedSlider", panel, typeof(Slider), typeof(PanSpeedSlider));
    }

    static T CameraControl<T>(GameObject go, PlatformExclusiveControl.TargetDevice device) where T : PlatformExclusiveControl
    {
        T control = go.AddComponent<T>();
        control.targetDevice = device;
        return control;
    }

    /// <summary>A button that plays a click when touched and a sound when hovered.</summary>
    static Button ClickSoundButton(string name, GameObject parent)
    {
        Button button = Comp<Button>(name, parent);
        PlaySoundScript sound = button.gameObject.AddComponent<PlaySoundScript>();
        sound.Sound = Sound("Click");
        sound.Sound.PitchRange = 0.1f;
        sound.PlayOnTouch = true;
        sound.PlayOnHover = true;
        return button;
    }
}

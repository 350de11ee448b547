/*
 * Checks camera movement, zoom, focus, sound and options, the example object churn and the editor
 * cheats, all through simulated input. Helpers write to the fake Input fields (keys, axes, mouse
 * buttons, touches) and step frames. Camera position and orthographic size are then compared with
 * values worked out from pan amplitude and zoom. Home and Inward are read from the live scene, so
 * drags toward the galaxy centre stay inside the bounds whichever side the home planet lies on.
 * Tests run one at a time because parallelization is disabled, so shared statics are never touched
 * by two tests at once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Camera and view controls, sound and options, the Easy Save example's object churn and the editor cheats.
/// </summary>
public class ViewTests : System.IDisposable
{
    public void Dispose()
    {
        // EditorCheats and PlatformOnlyControlsRemoveThemselvesElsewhere change these statics.
        // Resetting them after every test returns later tests to desktop, non-editor behaviour.
        Application.platform = RuntimePlatform.LinuxPlayer;
        Application.isEditor = false;
    }

    static Transform Cam { get { return Camera.main.transform; } }

    static float Size { get { return Camera.main.orthographicSize; } }

    /// <summary>
    /// The active player's first owned planet, where the camera's home is checked.
    /// </summary>
    static Vector3 Home { get { return PlayerManager.Instance.ActivePlayer.OwnedPlanets[0].transform.position; } }

    /// <summary>Toward the middle of the galaxy from the home world, along x.</summary>
    static float Inward { get { return Home.x < CameraManager.Instance.Boundaries.center.x ? 1 : -1; } }

    /// <summary>Frames for the camera to reach its target position and size.</summary>
    static void Settle() { Engine.Step(150); }

    static void Key(KeyCode key)
    {
        Input.Pressed.Add(key);
        Engine.Step();
    }

    static void Axis(string axis, float value, int frames)
    {
        // Holds the axis at the given value for that many frames, one step each.
        for (int i = 0; i < frames; i++)
        {
            Input.Axes[axis] = value;
            Engine.Step();
        }
    }

    /// <summary>Drags with a mouse button (1 right, 2 middle) by a screen offset, then lets go.</summary>
    static void Drag(int button, float dx, float dy)
    {
        // Every drag starts from the same screen point, so the offset is the only movement.
        Input.mousePosition = new Vector3(960, 540);
        Engine.Step();
        // Four frames in turn: position, press (down and held), move while held, then release.
        Input.MouseDown[button] = Input.MouseHeld[button] = true;
        Engine.Step();
        Input.mousePosition += new Vector3(dx, dy);
        Engine.Step();
        Input.MouseHeld[button] = false;
        Input.MouseUp[button] = true;
        Engine.Step();
    }

    static void Touches(params Touch[] touches)
    {
        Input.Touches.AddRange(touches);
        Engine.Step();
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // Compares only x and y, within 0.25 units.
        Assert.True(Vector2.Distance(expected, actual) < 0.25f, "expected " + expected + ", camera at " + actual);
    }

    [Fact]
    public void CameraAndView()
    {
        TestGame.Boot();
        TestGame.Start(TestGame.Lineup("Empire", "Pirates"));
        // Read once, before the camera moves, so later expectations share one direction.
        float inward = Inward;

        Key(KeyCode.Space);
        Settle();
        Near(Home, Cam.position);

        // Right-button drag: 50 px at the pan amplitude 0.06 and size 15 is 3 units, the map following the mouse.
        Drag(1, -inward * 50, 0);
        Settle();
        Near(Home + new Vector3(inward * 3, 0), Cam.position);

        Axis("Horizontal", -inward, 1);
        Settle();
        // One frame of keyboard pan outward takes the camera from 3 units inward to more than 3
        // units outward, a move of over 6 units.
        Assert.True((Cam.position.x - Home.x) * inward < -3);

        // A middle click goes home; a middle drag of a quarter screen moves one unit.
        Input.MouseDown[2] = true;
        Engine.Step();
        Input.MouseUp[2] = true;
        Settle();
        Near(Home, Cam.position);
        Drag(2, -inward * 480, 0);
        Settle();
        Near(Home + new Vector3(inward, 0), Cam.position);

        Axis("Mouse ScrollWheel", 1, 1);
        Settle();
        // One frame of forward wheel zooms in from size 15 to 13.
        Assert.Equal(13, Size, 2);
        Input.Held.Add(KeyCode.PageUp);
        // Holding PageUp for 30 frames zooms out past 13.5.
        Engine.Step(30);
        Input.Held.Clear();
        Settle();
        Assert.True(Size > 13.5f);
        // The FocusCamera child keeps the same size as the main camera.
        Assert.Equal(Size, Cam.Find("FocusCamera").GetComponent<Camera>().orthographicSize);
    }

    [Fact]
    public void ViewFollowsTheCameraAndFocus()
    {
        TestGame.Boot();
        PlayerManager players = TestGame.Start(TestGame.Lineup("Empire", "Pirates"));
        Planet home = players.ActivePlayer.OwnedPlanets[0];
        Fleet fleet = players.ActivePlayer.OwnedFleets[0];
        SpriteRenderer ship = fleet.GetComponentInChildren<TaintAccordingToZoom>().spriteRenderer;
        Canvas ui = home.transform.Find("UI").GetComponent<Canvas>();
        Transform blip = Object.FindObjectsOfType<Planet>().First(p => p.BlipVisual.activeInHierarchy).BlipVisual.transform;

        // Sixty frames of backward wheel take the size past 27. There the planet's UI canvas hides
        // and the ship sprite turns blue.
        Axis("Mouse ScrollWheel", -1, 60);
        Settle();
        Assert.True(Size > 27);
        Assert.False(ui.enabled);
        Assert.Equal(new Color(0.5f, 0.6f, 1f), ship.color);
        // The blip scale per unit of size is recorded, to show later that it scales in direct
        // proportion.
        float scalePerSize = blip.localScale.x / Size;
        Axis("Mouse ScrollWheel", 1, 150);
        Settle();
        Assert.Equal(5, Size, 2);
        Assert.True(ui.enabled);
        Assert.Equal(Color.white, ship.color);
        // At size 5, the blip scale is that ratio times 5.
        Assert.Equal(scalePerSize * 5, blip.localScale.x, 3);

        // Far from home for more than five seconds, the way back shows.
        GameObject back = Object.FindObjectOfType<CameraTooFarDetector>().ObjectToShow;
        Key(KeyCode.Space);
        Settle();
        Assert.False(back.activeSelf);
        Axis("Horizontal", Inward, 1);
        Engine.Step(60);
        // After 60 frames the button is still hidden, and after 180 in total it shows, bracketing
        // the five-second wait.
        Assert.False(back.activeSelf);
        Engine.Step(120);
        Assert.True(back.activeSelf);
        TestGame.Press(back);
        Settle();
        Assert.False(back.activeSelf);

        FocusManager.Instance.SetFocusOnFleet(fleet);
        // Focus moves every transform of the fleet to layer 10 and turns on the post-process.
        // EndFocus puts them back on layer 0.
        Assert.True(fleet.GetComponentsInChildren<Transform>().All(t => t.gameObject.layer == 10));
        Assert.True(FocusManager.Instance.postProcess.enabled);
        FocusManager.Instance.EndFocus();
        Assert.True(fleet.GetComponentsInChildren<Transform>().All(t => t.gameObject.layer == 0));
        Assert.False(FocusManager.Instance.postProcess.enabled);
    }

    [Fact]
    public void SoundAndOptions()
    {
        TestGame.Boot();
        TestGame.Start(TestGame.Lineup("Empire", "Pirates"));
        Transform options = GameObject.Find("Options").transform;
        Button open = options.Find("OptionsButton").GetComponent<Button>();
        Transform panel = options.GetComponent<OptionsGroup>().optionsGroup.transform;

        open.onClick.Invoke();
        Assert.True(panel.gameObject.activeSelf);
        // Single asserts that exactly one Click source plays, with its pitch kept between 0.9 and
        // 1.1.
        AudioSource click = Played("Click").Single();
        Assert.True(click.isPlaying);
        Assert.InRange(click.pitch, 0.9f, 1.1f);
        open.GetComponent<PlaySoundOnPointerEnter>().OnPointerEnter(null);
        // Hovering plays a second click.
        Assert.Equal(2, Played("Click").Length);

        Engine.Step();
        // Setting the SFX slider plays a Sample clip at the new volume.
        panel.Find("SFXSlider").GetComponent<Slider>().value = 0.5f;
        AudioSource sample = Played("Sample").Single();
        Assert.Equal(0.5f, sample.volume);
        panel.Find("MusicSlider").GetComponent<Slider>().value = 0.25f;
        // The music slider sets the ambience source and every source on Music.
        Assert.Equal(0.25f, GameObject.Find("Ambience").GetComponent<AudioSource>().volume);
        Assert.All(GameObject.Find("Music").GetComponents<AudioSource>(), s => Assert.Equal(0.25f, s.volume));
        Slider panSpeed = panel.Find("PanSpeedSlider").GetComponent<Slider>();
        // The default pan speed is 6. The next game's pans check the saved value of 3.
        Assert.Equal(6, panSpeed.value);
        panSpeed.value = 3;
        panel.Find("Close").GetComponent<Button>().onClick.Invoke();
        Assert.False(panel.gameObject.activeSelf);
        Engine.Step(40);
        // The sample is gone within 40 frames. It is compared with == null because Unity makes a
        // destroyed object equal null.
        Assert.True(sample == null);
        // A sound with no clip plays nothing, wherever it is asked for.
        SoundManager.Instance.PlaySoundAtPoint(new SoundInfo(), Vector3.zero);

        // The ambient clip's fade-out ends with the clip, after its start delay: the next clip starts then.
        GameObject music = GameObject.Find("Music");
        // Stopping the first music source starts the fade-out tween checked below.
        music.GetComponents<AudioSource>()[0].Stop();
        Engine.Step();
        iTween fadeOut = music.GetComponents<iTween>().Last();
        // A snapshot of the current tweens, so that any tween created later counts as the next
        // clip starting.
        HashSet<iTween> launched = new HashSet<iTween>(music.GetComponents<iTween>());
        Assert.True(Host.RunUntil(() => !fadeOut, 900));
        float faded = Time.time;
        Assert.True(Host.RunUntil(() => music.GetComponents<iTween>().Any(t => !launched.Contains(t)), 900));
        // The next clip's tween appears within 0.1 s of the fade ending.
        Assert.InRange(Time.time - faded, 0, 0.1f);

        // The next game's pans read the saved speed.
        SceneManager.LoadScene("Game");
        // A speed of 3 gives a mouse amplitude of 0.03, half of 0.06 at the default 6, and a
        // keyboard speed of 300.
        Assert.Equal(0.03f, Camera.main.GetComponent<Mouse_Pan>().PanAmplitude, 4);
        Assert.Equal(300, Camera.main.GetComponent<KeyboardPan>().PanSpeed, 2);
    }

    static AudioSource[] Played(string clip)
    {
        return Object.FindObjectsOfType<AudioSource>().Where(s => s.clip != null && s.clip.name == clip).ToArray();
    }

    [Fact]
    public void ObjectChurn()
    {
        TestGame.Boot();
        TestGame.Start(TestGame.Lineup("Empire", "Pirates"));
        // Waits up to 450 frames for exactly 10 created objects.
        Assert.True(Host.RunUntil(() => UniqueObjectManager.CreatedObjects.Count == 10, 30 * 15));
        GameObject[] made = UniqueObjectManager.CreatedObjects.ToArray();
        Assert.Equal(10, made.Length);
        Engine.Step(30 * 6);

        // After 180 more frames, at least one original has been destroyed and the count stays at 9
        // or 10.
        Assert.InRange(UniqueObjectManager.CreatedObjects.Count, 9, 10);
        Assert.Contains(made, g => g == null);
        // Created objects are parented under other created objects.
        Assert.Contains(UniqueObjectManager.CreatedObjects[0].transform.parent.gameObject, UniqueObjectManager.CreatedObjects);
        // Some scene objects have been rescaled away from one.
        Assert.Contains(UniqueObjectManager.SceneObjects, g => g.transform.localScale != Vector3.one);
    }

    [Fact]
    public void EditorCheats()
    {
        TestGame.Boot();
        Application.isEditor = true;
        PlayerManager players = TestGame.Start(TestGame.Lineup("Empire", "Pirates"));
        Player human = players.ActivePlayer;
        // Index 1 is the first AI, because Lineup puts the human first.
        Player enemy = players.players[1];
        int material = human.CurrentMaterial, score = human.CurrentScore, fleets = enemy.OwnedFleets.Count;

        Key(KeyCode.R);
        // R gives 50 material, P gives 100 score, and F adds an enemy fleet at the human's home
        // planet.
        Assert.Equal(material + 50, human.CurrentMaterial);
        Key(KeyCode.P);
        Assert.Equal(score + 100, human.CurrentScore);
        Key(KeyCode.F);
        Assert.Equal(fleets + 1, enemy.OwnedFleets.Count);
        Assert.Equal(human.OwnedPlanets[0], enemy.OwnedFleets.Last().CurrentPlanet);
        // Fleets are counted before saving so that the loaded fleet data can be checked against
        // them.
        int saved = Object.FindObjectsOfType<Fleet>().Length;
        Key(KeyCode.S);
        Assert.True(LoadSaveManager.IS_SAVED_GAME());
        Key(KeyCode.L);
        Assert.Equal(saved, LoadSaveManager.Instance.FleetData.Count);
        Key(KeyCode.W);
        // W leads to the WinScreen scene within 200 frames.
        Assert.True(Host.RunUntil(() => Host.SceneName == "WinScreen", 200));
    }

    [Fact]
    public void CameraClampsToBoundsAndTakesPansOnceArrived()
    {
        TestGame.Boot();
        TestGame.Start(TestGame.Lineup("Empire", "Pirates"));
        Rect bounds = CameraManager.Instance.Boundaries;

        // A pan is ignored while the camera travels home, then taken once it has arrived.
        Key(KeyCode.Space);
        // Space starts the trip home; this drag, made while the camera travels, is ignored.
        Drag(1, 500, 500);
        Settle();
        Near(Home, Cam.position);
        Drag(1, -5000, 5000);
        Settle();
        // A drag of -5000 and +5000 px moves the camera toward +x and -y, and it stops at the
        // bounds corner (xMax, yMin).
        Near(new Vector3(bounds.xMax, bounds.yMin), Cam.position);
    }

    [Fact]
    public void ZoomClampsToItsRangeAndLevels()
    {
        TestGame.Boot();
        TestGame.Start(TestGame.Lineup("Empire", "Pirates"));
        Axis("Mouse ScrollWheel", 1, 60);
        Settle();
        // Sixty frames of forward wheel stop at size 5; 150 frames backward stop at 35.
        Assert.Equal(5, Size, 2);
        Axis("Mouse ScrollWheel", -1, 150);
        Settle();
        Assert.Equal(35, Size, 2);

        // Zoom levels drive the size instead of the camera manager: manual zoom stays between levels 1 and 2.
        ZoomManager levels = Camera.main.GetComponent<ZoomManager>();
        // The camera manager is disabled so that only the zoom levels set the size.
        CameraManager.Instance.enabled = false;
        levels.enabled = true;
        // Level -1 leads to size 8.
        levels.GoToZoom(-1);
        Engine.Step(120);
        Assert.Equal(8, Size);
        Axis("Mouse ScrollWheel", 1, 1);
        Engine.Step(120);
        Assert.Equal(15, Size);
        // The wheel backwards zooms out.
        Axis("Mouse ScrollWheel", -1, 1);
        Engine.Step(120);
        Assert.True(Size > 15);
        levels.GoToZoom(9);
        Engine.Step(120);
        // Level 9 leads to size 30.
        Assert.Equal(30, Size);
    }

    [Fact]
    public void PanAmplitudeFollowsTheSavedSpeedAndTheZoom()
    {
        TestGame.Boot();
        // The pan speed is saved before the game starts, so the first pans use it.
        ES3.Save("PAN_SPEED", 3f);
        TestGame.Start(TestGame.Lineup("Empire", "Pirates"));
        float inward = Inward;
        Key(KeyCode.Space);
        Settle();

        // 100 px at 0.03 and size 15 is 3 units; 50 px at size 35 is 3.5.
        Drag(1, -inward * 100, 0);
        Settle();
        Near(Home + new Vector3(inward * 3, 0), Cam.position);
        Axis("Mouse ScrollWheel", -1, 150);
        Settle();
        Drag(1, inward * 50, 0);
        Settle();
        // At size 35, 50 px at 0.03 is 3.5 units, moving the camera from 3 units inward to 0.5
        // units outward.
        Near(Home + new Vector3(-inward * 0.5f, 0), Cam.position);
    }

    [Fact]
    public void PlatformOnlyControlsRemoveThemselvesElsewhere()
    {
        TestGame.Boot();
        TestGame.Start(TestGame.Lineup("Empire", "Pirates"));
        GameObject cam = Camera.main.gameObject;
        // On desktop the touch controls remove themselves, the mouse pan stays, and GameCheats is
        // absent outside the editor.
        Assert.Null(cam.GetComponent<TouchPan>());
        Assert.Null(cam.GetComponent<TouchZoom>());
        Assert.Null(cam.GetComponent<TritouchToResetCam>());
        Assert.NotNull(cam.GetComponent<Mouse_Pan>());
        Assert.Null(Object.FindObjectOfType<GameCheats>());

        TestGame.Boot();
        // Set after Boot and before Start, so the next game's controls see Android. Dispose resets
        // it.
        Application.platform = RuntimePlatform.Android;
        TestGame.Start(TestGame.Lineup("Empire", "Pirates"));
        cam = Camera.main.gameObject;
        Assert.Null(cam.GetComponent<Mouse_Pan>());
        Assert.Null(cam.GetComponent<KeyboardPan>());
        Assert.Null(cam.GetComponent<MouseZoom>());
        Assert.Null(cam.GetComponent<KeyToResetCam>());
        float inward = Inward;

        // Three fingers go home, one finger pans (100 px at 0.06 and size 15 against 23), two pinch.
        Touches(new Touch(), new Touch(), new Touch());
        Settle();
        Near(Home, Cam.position);
        Touches(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(-inward * 100, 0) });
        Settle();
        // 100 * 0.06 * 15 / 23 is about 3.9 units.
        Near(Home + new Vector3(inward * 100 * 0.06f * 15 / 23, 0), Cam.position);
        // The fingers were at 850 and 1070, 220 px apart, and are now 320 px apart. The spread
        // zooms in from 15 to 10.
        Touches(new Touch { position = new Vector2(800, 540), deltaPosition = new Vector2(-50, 0), phase = TouchPhase.Moved },
            new Touch { position = new Vector2(1120, 540), deltaPosition = new Vector2(50, 0), phase = TouchPhase.Moved });
        Settle();
        Assert.Equal(10, Size, 2);
    }
}

/*
 * Builds the two end-of-game scenes in code. Both get a tagged main camera, a SaveEraser at the
 * root and a button back to the main menu. The win scene adds a results canvas with the star
 * recorder, the best-score texts, the rank unlock gauge and a winner banner.
 */
using UnityEngine;
using UnityEngine.UI;
using static Build;
using Kind = Unlockable.UnlockableType;

/// <summary>The scenes that end a game: the win screen and the game-over screen.</summary>
public static partial class ResultScenes
{
    public static void BuildWin()
    {
        Camera();
        Obj("SaveEraser", (Transform)null, typeof(SaveEraser));
        GameObject canvas = Obj("Results", (Transform)null, typeof(Canvas));

        // The recorder comes first: its Start saves the rank the unlock gauge reads in its own Start.
        GameResultsRecorder recorder = Comp<GameResultsRecorder>("Stars", canvas);
        recorder.UnlockedGO = Obj("Unlocked", recorder.gameObject);
        // Three stars, each an Image with a TogglableSprite given the StarOn and StarOff sprites.
        recorder.stars = new TogglableSprite[3];
        for (int i = 0; i < 3; i++)
        {
            recorder.stars[i] = Obj("Star" + i, recorder.gameObject, typeof(Image)).AddComponent<TogglableSprite>();
            recorder.stars[i].OnSprite = Sprite("StarOn");
            recorder.stars[i].OffSprite = Sprite("StarOff");
        }

        GameResultScoreText scores = Comp<GameResultScoreText>("Scores", canvas);
        scores.CurrentScoreText = Text("Score", scores.gameObject);
        scores.FactionBestText = Text("FactionBest", scores.gameObject);
        // Each best-score text gets its own child New object; the three pairs are built alike.
        scores.FactionBestNew = Obj("New", scores.FactionBestText.gameObject);
        scores.LengthBestText = Text("LengthBest", scores.gameObject);
        scores.LengthBestNew = Obj("New", scores.LengthBestText.gameObject);
        scores.FactionLengthBestText = Text("FactionLengthBest", scores.gameObject);
        scores.FactionLengthBestNew = Obj("New", scores.FactionLengthBestText.gameObject);

        UnlocksJauge unlocks = Comp<UnlocksJauge>("Unlocks", canvas);
        // What each rank unlocks, as the data's UnlockedAtPlayerRank and the science levels set them.
        unlocks.Unlockables = new[]
        {
            Unlock(Kind.None), Unlock(Kind.Faction, "Nerds"), Unlock(Kind.Modifier, "LONGPLAY"), Unlock(Kind.NewTechs), Unlock(Kind.Faction, "Pandaru"),
            Unlock(Kind.Modifier, "ORGANIC"), Unlock(Kind.Modifier, "MINERAL"), Unlock(Kind.Faction, "Gitans"), Unlock(Kind.NewTechs),
            Unlock(Kind.Modifier, "LONGERPLAY"), Unlock(Kind.Faction, "PtitGris"), Unlock(Kind.Modifier, "DENSIFY"), Unlock(Kind.NewTechs),
            Unlock(Kind.Faction, "Ctulhu"), Unlock(Kind.Modifier, "RESOURCES_RICH"), Unlock(Kind.Modifier, "LONGEST"), Unlock(Kind.Faction, "Replicants")
        };
        unlocks.pan = Obj("Scroll", unlocks.gameObject, typeof(RectTransform), typeof(ScrollRect)).GetComponent<ScrollRect>();
        unlocks.PanelTemplate = Obj("Panel", unlocks.pan.gameObject, typeof(RectTransform), typeof(Image));
        Image("Image", unlocks.PanelTemplate);
        Text("Text", unlocks.PanelTemplate);
        unlocks.Jauge = Obj("Jauge", unlocks.gameObject, typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
        // One slider step per entry: the list above has 17, the first being None, so maxValue is
        // 17.
        unlocks.Jauge.maxValue = unlocks.Unlockables.Length;
        unlocks.hitbox = Obj("Hitbox", unlocks.gameObject, typeof(RectTransform), typeof(Image)).GetComponent<Image>();

        ColorMeAccordingToRace banner = Obj("WinnerBanner", canvas, typeof(Image)).AddComponent<ColorMeAccordingToRace>();
        banner.targetPlayer = ColorMeAccordingToRace.PickPlayerOnEnable.Winner;
        BackToMenu(canvas);
    }

    /// <summary>
    /// Makes one gauge entry. Only a Faction entry looks its name up as a Race in Assets, and its
    /// icon is that race's Logo. Any other kind, or a race not found, gets a null icon. The name
    /// defaults to an empty string, as for None and NewTechs.
    /// </summary>
    static Unlockable Unlock(Kind type, string name = "")
    {
        Race race = type == Kind.Faction ? Assets.Find<Race>(name) : null;
        return new Unlockable { Type = type, Name = name, Icon = race == null ? null : race.Logo };
    }

    /// <summary>
    /// The game-over scene has only the camera, the SaveEraser and a canvas holding the back
    /// button.
    /// </summary>
    public static void BuildGameover()
    {
        Camera();
        Obj("SaveEraser", (Transform)null, typeof(SaveEraser));
        BackToMenu(Obj("Gameover", (Transform)null, typeof(Canvas)));
    }

    /// <summary>The button back to the main menu.</summary>
    static void BackToMenu(GameObject canvas)
    {
        NavigationButton back = Comp<NavigationButton>("MainMenu", canvas);
        back.NextState = "MainMenu";
        // Click hooks the NavigationButton's GoToState, whose NextState is MainMenu.
        Click(back.gameObject, back.GoToState);
    }

    static void Camera()
    {
        // typeof(Camera) names UnityEngine.Camera, as type lookup skips this method of the same
        // name.
        Obj("Main Camera", (Transform)null, typeof(Camera)).tag = "MainCamera";
    }
}

/*
 * Builds the main menu and custom game screens in code. Each screen gets its own canvas of buttons
 * tied to navigation components, plus parentless helper objects: an EventSystem and SoundManager
 * for the menu, a RaceBank for the custom screen. The custom screen makes race, star and perk
 * templates and passes them to the selector components. It also adds one dropdown per modifier
 * kind and a hot-seat line-up. It borrows GameScene's options panel and tutorial map, and keeps
 * the line-up block prefab in a static field so repeated builds of CustomGame share one instance.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Build;

/// <summary>The menus' own objects: the main menu's buttons, the custom game screen and the hot-seat line-up.</summary>
public static partial class Menus
{
    /// <summary>
    /// Line-up block prefab, made on the first LineupBlock call and kept for the life of the
    /// process, since it is static.
    /// </summary>
    private static GameObject playerInfoBlock;

    static partial void MainMenu()
    {
        GameObject canvas = Obj("Canvas", (Transform)null, typeof(Canvas));
        Obj("Title", canvas, typeof(Image), typeof(FadeFrom));
        Obj("Version", canvas, typeof(Text), typeof(VersionText));
        Obj("EditorTools", canvas, typeof(HideOutsideEditor));

        // A column of buttons walked downward with Tab.
        Button custom = Comp<Button>("CustomGameButton", canvas);
        NavigationButton toCustom = custom.gameObject.AddComponent<NavigationButton>();
        // Matches a scene name Host.Boot registers, as do "Game" and "MainMenu" below.
        toCustom.NextState = "CustomGame";
        custom.onClick.AddListener(toCustom.GoToState);
        Button tutorial = Comp<Button>("TutorialButton", canvas);
        StartTutorial startTutorial = tutorial.gameObject.AddComponent<StartTutorial>();
        startTutorial.NextState = "Game";
        tutorial.onClick.AddListener(startTutorial.GoToState);
        Button options = Comp<Button>("OptionsButton", canvas);
        OptionsGroup group = options.gameObject.AddComponent<OptionsGroup>();
        options.onClick.AddListener(group.Activate);
        // The Game scene's options panel, and the sound manager its SFX slider plays through.
        GameScene.OptionsPanel(group, Inactive(Obj("Options", canvas)));
        Comp<SoundManager>("SoundManager", null).SFXMixerGroups = new[] { new AudioMixerGroup { name = "SFX" } };
        // Laid out 100 units apart downward, custom at the origin, so the on-screen order matches
        // the selectOnDown chain custom, tutorial, options.
        tutorial.transform.localPosition = new Vector3(0, -100, 0);
        options.transform.localPosition = new Vector3(0, -200, 0);
        custom.navigation.selectOnDown = tutorial;
        tutorial.navigation.selectOnDown = options;

        EventSystem events = Comp<EventSystem>("EventSystem", null);
        // Keyboard navigation starts at the top button of the column.
        events.firstSelectedGameObject = custom.gameObject;
        events.gameObject.AddComponent<InputNavigator>();
    }

    static partial void CustomGame()
    {
        // CustomGame builds no GAME MANAGER, so this standalone RaceBank is filled from the same
        // asset lists the Game scene's manager uses.
        RaceBank races = Comp<RaceBank>("RaceBank", null);
        races.RACES = Assets.OfType<Race>().ToArray();
        races.ALLRACES = Assets.OfType<BaseRace>().ToArray();
        GameObject canvas = Obj("Canvas", (Transform)null, typeof(Canvas));

        RaceSelector selector = Comp<RaceSelector>("RaceSelector", canvas);
        RaceButton button = Obj("RaceButton", selector.gameObject, typeof(Image), typeof(Button)).AddComponent<RaceButton>();
        button.GetComponent<Button>().onClick.AddListener(button.OnTouch);
        button.Frame = button.GetComponent<Image>();
        button.Title = Text("Title", button.gameObject);
        button.starTemplate = Image("Star", Obj("Stars", button.gameObject)).gameObject;
        button.illu = Image("Illustration", button.gameObject);
        selector.ButtonTemplate = button.gameObject;

        RaceSelected selected = Comp<RaceSelected>("RaceSelected", canvas);
        // Empire is shown until the player picks another race.
        selected.SelectedRace = Assets.Find<Race>("Empire");
        selected.Portrait = Image("Portrait", selected.gameObject);
        selected.Ships = new[] { Image("Ship1", selected.gameObject), Image("Ship2", selected.gameObject) };
        selected.Title = Text("Title", selected.gameObject);
        selected.Description = Text("Description", selected.gameObject);
        TogglableSprite star = Obj("Star", Obj("Stars", selected.gameObject), typeof(Image)).AddComponent<TogglableSprite>();
        star.OnSprite = Sprite("StarOn");
        star.OffSprite = Sprite("StarOff");
        selected.starTemplate = star.gameObject;
        selected.FactionPerkTemplate = Obj("Perk", Obj("Perks", selected.gameObject));
        Image("Icon", selected.FactionPerkTemplate);
        Text("Text", selected.FactionPerkTemplate);
        ColorMeAccordingToRace frame = Obj("Frame", selected.gameObject, typeof(Image)).AddComponent<ColorMeAccordingToRace>();
        frame.targetPlayer = ColorMeAccordingToRace.PickPlayerOnEnable.None;

        // One dropdown per kind of modifier, each list sorted by rank as ModifierDropdown expects.
        ModifierChoice("Length", canvas, Assets.OfType<GameLengthModifier>());
        ModifierChoice("Resources", canvas, Assets.OfType<ResourcesModifier>());
        // Only modifiers whose runtime type is exactly Modifier are kept. The length and resources
        // subclasses, already listed above, are left out of this list.
        ModifierChoice("Galaxy", canvas, Assets.OfType<Modifier>().Where(m => m.GetType() == typeof(Modifier)));
        GameObject randomize = Obj("Randomize", canvas, typeof(Button), typeof(RandomizeCusto));
        Click(randomize, randomize.GetComponent<RandomizeCusto>().Randomize);
        MapDropdown maps = Obj("Map", canvas, typeof(Dropdown)).AddComponent<MapDropdown>();
        // Index 0 is the procedural map and 1 the tutorial map. Reading TutorialMap builds that
        // map on its first access.
        maps.MAPS = new[] { Prefabs.ProceduralMap, GameScene.TutorialMap };
        maps.GetComponent<Dropdown>().onValueChanged.AddListener(maps.MapSelection);
        GameObject play = Obj("Play", canvas, typeof(EndCustomGameButton));
        Click(play, play.GetComponent<EndCustomGameButton>().EndCustom);
        NavigationButton back = Comp<NavigationButton>("Back", canvas);
        back.NextState = "MainMenu";
        Click(back.gameObject, back.GoToState);

        // The hot-seat line-up: a block per player under `Vertical`.
        GameObject hotSeat = Obj("HotSeat", canvas);
        Obj("Vertical", hotSeat);
        PlayerInfoLayout lineup = hotSeat.AddComponent<PlayerInfoLayout>();
        lineup.PlayerInfoBlock = LineupBlock();
        // The player count: an option a block, one block more than its value, shown at Start's 2.
        Dropdown count = Comp<Dropdown>("PlayerCount", hotSeat);
        count.captionText = Text("Label", count.gameObject);
        // With five races the options are "1" to "5".
        count.AddOptions(Enumerable.Range(1, races.RACES.Length).Select(n => n.ToString()).ToList());
        // Index 2 is the third option, labelled "3". The listener is added only after this line,
        // so UpdateBlocks is not called for the starting value.
        count.value = 2;
        count.onValueChanged.AddListener(lineup.UpdateBlocks);
    }

    static void ModifierChoice(string name, GameObject parent, IEnumerable<Modifier> modifiers)
    {
        ModifierDropdown dropdown = Obj(name, parent, typeof(Dropdown)).AddComponent<ModifierDropdown>();
        // OrderBy is stable, so modifiers of equal rank keep their asset order. ToList snapshots
        // the sequence once.
        dropdown.Modifiers = modifiers.OrderBy(m => m.UnlockedAtPlayerRank).ToList();
    }

    /// <summary>The line-up block prefab: title, name field, race dropdown (filled by RaceDropdown), AI dropdown.</summary>
    static GameObject LineupBlock()
    {
        // Returning the cached prefab keeps the AI options below from being added a second time.
        if (playerInfoBlock != null) return playerInfoBlock;
        playerInfoBlock = Engine.Prefab("PlayerInfoBlock");
        PlayerInfoBlock block = playerInfoBlock.AddComponent<PlayerInfoBlock>();
        block.Title = Text("Title", playerInfoBlock);
        block.PlayerName = Comp<InputField>("Name", playerInfoBlock);
        block.RaceDP = Obj("Race", playerInfoBlock, typeof(Dropdown), typeof(RaceDropdown)).GetComponent<Dropdown>();
        block.AIDP = Comp<Dropdown>("AI", playerInfoBlock);
        // Option index 0 means a human player and 1 an AI.
        block.AIDP.AddOptions(new List<string> { "Human", "AI" });
        return playerInfoBlock;
    }
}

using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The Game scene's science part: the world science popup, the science screen and the shortcut on income buttons.
/// </summary>
public static partial class GameScene
{
    public static WorldSciencePopupLayout SciencePopup;
    public static ScienceScreenLayout ScienceScreen;

    private static GameObject matPrice, sciPrice, hapPrice;

    static partial void Science(GameObject gameManager)
    {
        // The world popup: tech items laid out in world space around the origin, linked by lines.
        SciencePopup = Inactive(Obj("WORLD SCIENCE", (Transform)null)).AddComponent<WorldSciencePopupLayout>();
        GameObject item = Inactive(Obj("TechItem", SciencePopup.gameObject));
        Comp<TextMeshPro>("Title", item);
        Comp<TextMeshPro>("Desc", item);
        WorldScienceButton wsb = item.AddComponent<WorldScienceButton>();
        wsb.animator = item.AddComponent<Animator>();
        wsb.buyButton = Comp<Button>("Buy", item);
        wsb.buyButton.onClick.AddListener(wsb.OnTouch);
        wsb.icon = Image("Icon", item);
        wsb.iconMask = Image("IconMask", item);
        wsb.priceText = Text("Price", item);
        wsb.titleText = Text("TitleText", item);
        wsb.descText = Text("DescText", item);
        SciencePopup.TechItemTemplate = item;
        SciencePopup.ConnectionPrefab = Assets.Find<GameObject>("Connection");

        // The science screen: one row per rank, each row's hidden ITEM cloned per tech.
        ScienceScreen = Inactive(Obj("SCIENCE SCREEN", (Transform)null, typeof(Canvas))).AddComponent<ScienceScreenLayout>();
        GameObject level = Obj("Level", Obj("Levels", ScienceScreen.gameObject));
        GameObject buy = Obj("ITEM", level, typeof(Button), typeof(Animator));
        Text("Title", buy);
        Text("Description", buy);
        BuyTechButton btb = buy.AddComponent<BuyTechButton>();
        btb.Icon = Image("Icon", buy);
        buy.GetComponent<Button>().onClick.AddListener(btb.BuyTech);
        PriceTag tag = Comp<PriceTag>("PriceTag", buy);
        if (sciPrice == null)
        {
            matPrice = Price("MatPrice");
            sciPrice = Price("SciPrice");
            hapPrice = Price("HapPrice");
        }
        tag.MatPrefab = matPrice;
        tag.SciPrefab = sciPrice;
        tag.HapPrefab = hapPrice;
        ScienceScreen.TechLevelTemplate = level;

        // The science shortcut on each income button's tech icon; the FSM opens the popup on its event.
        foreach (IncomeButton ib in Resources.FindObjectsOfTypeAll<IncomeButton>())
            if (ib.techNeeded != null) ScienceShortcut(ib.techNeeded);
        GameManagerFsm.On("TOUCH SCIENCE BUTTON", () => SciencePopup.gameObject.SetActive(true));
    }

    /// <summary>A ScienceShortcutButton on a child of an income button, sending its event to the game FSM.</summary>
    public static ScienceShortcutButton ScienceShortcut(GameObject techNeeded)
    {
        ScienceShortcutButton shortcut = techNeeded.AddComponent<ScienceShortcutButton>();
        shortcut.FLOW = GameManagerFsm;
        Button button = techNeeded.GetComponent<Button>();
        if (button == null) button = techNeeded.AddComponent<Button>();
        button.onClick.AddListener(shortcut.OnTouch);
        return shortcut;
    }

    /// <summary>A price icon prefab holding its `Text`.</summary>
    static GameObject Price(string name)
    {
        GameObject go = Engine.Prefab(name, typeof(Image));
        Text("Text", go);
        return go;
    }
}

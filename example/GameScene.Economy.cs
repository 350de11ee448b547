/*
 * Builds the economy UI under one parentless canvas. Each sub-builder makes its panel inactive,
 * fills its script's fields with children made by the Build helpers, and stores GameManagerFsm in
 * the scripts' FLOW fields, so that property must already return the game FSM when Economy runs.
 * Buttons the graph answers go through EventButton: the click sets LAST TOUCHED to the button and
 * sends the event, and Flow decides what follows. The other buttons call their own script's method
 * through Click. Flow later finds these panels by script type and closes or reopens them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The Game scene's economy panels, inactive as the FSM keeps them: the planet panel (incomes, colonise, add pop,
/// shipyard), the construction chooser, the trade screen and trade buttons, and the diplomacy screen.
/// </summary>
public static partial class GameScene
{
    static partial void Economy(GameObject gameManager)
    {
        // The panels sit side by side under this root, so each one can be shown or hidden on its
        // own.
        GameObject ui = Obj("ECONOMY UI", (Transform)null, typeof(Canvas));
        PlanetPanel(ui);
        ConstructionChooser(ui);
        TradeScreen(ui);
        Diplomacy(ui);
    }

    /// <summary>The planet panel: its income tree, colonise and add-pop buttons, and the shipyard.</summary>
    static void PlanetPanel(GameObject ui)
    {
        // Flow reaches this object as the parent of PlanetIncomeLayout: ShowPlanet reopens it and
        // ClosePanels hides it.
        GameObject panel = Inactive(Obj("PlanetPanel", ui));
        PlanetIncomeLayout incomes = Comp<PlanetIncomeLayout>("Incomes", panel);
        incomes.FLOW = GameManagerFsm;
        // Four pop levels. The loop stores each one at its own index, PopLevel0 at 0 through
        // PopLevel3 at 3.
        incomes.PopLevels = new GameObject[4];
        for (int i = 0; i < incomes.PopLevels.Length; i++)
        {
            PopLevelLayout level = Comp<PopLevelLayout>("PopLevel" + i, incomes.gameObject);
            GameObject go = level.gameObject;
            // Two income slots per level, so eight IncomeButtons in all.
            level.IncomeButtons = new[] { IncomeSlot("Income0", go), IncomeSlot("Income1", go) };
            level.TopLeftLink = Obj("TopLeftLink", go, typeof(Image));
            level.TopRightLink = Obj("TopRightLink", go, typeof(Image));
            level.BotLeftLink = Obj("BotLeftLink", go, typeof(Image));
            level.BotRightLink = Obj("BotRightLink", go, typeof(Image));
            level.PostMultipleLink = Obj("PostMultipleLink", go, typeof(Image));
            level.PreMainLink = Obj("PreMainLink", go, typeof(Image));
            level.PostMainLink = Obj("PostMainLink", go, typeof(Image));
            incomes.PopLevels[i] = go;
        }

        // The graph answers both buttons' clicks on CURRENT PLANET.
        GameObject colonize = EventButton(Obj("ColonizeButton", panel, typeof(Button), typeof(ColonizeButton)), "COLONIZE BUTTON");
        // EventButton has already added ButtonEvent and the click listener, so only the button's
        // own script still needs the FSM.
        colonize.GetComponent<ColonizeButton>().FLOW = GameManagerFsm;
        PriceFrame("Price", colonize);
        // Obj adds the Button first. Click reuses it instead of adding a second one, so the click
        // listener and the Button component are the same.
        GameObject addPop = EventButton(Obj("AddPopButton", panel, typeof(Button), typeof(AddPopButton), typeof(AddPopButtonLayout)), "ADD POP BUTTON");
        addPop.GetComponent<AddPopButton>().FLOW = GameManagerFsm;
        PriceFrame("Price", addPop);

        ShipyardLayout shipyard = Comp<ShipyardLayout>("Shipyard", panel);
        shipyard.FLOW = GameManagerFsm;
        // One button per Construction asset, in the order Assets.OfType returns them, each named
        // after its construction.
        shipyard.ConstructionButtons = Assets.OfType<Construction>().ToList().Select(c =>
        {
            GameObject go = Obj(c.Name, shipyard.gameObject, typeof(Button), typeof(Animator), typeof(ConstructionButton));
            ConstructionButton cb = go.GetComponent<ConstructionButton>();
            // The listener is bound to cb itself, so construct can be assigned after it; it is
            // read when the button is clicked.
            Click(go, cb.Construct);
            cb.construct = c;
            cb.PriceTag = PriceFrame("PriceTag", go);
            cb.ConstructionNameText = Text("Name", go);
            cb.SFX_OnConstructionSuccessful = Sound("Construction");
            return cb;
        }).ToArray();
    }

    /// <summary>One income slot: its button, animator, price tag, tech icon and income icons (one holder a resource).</summary>
    static GameObject IncomeSlot(string name, GameObject parent)
    {
        GameObject go = Obj(name, parent, typeof(Button), typeof(Animator), typeof(IncomeButton));
        IncomeButton button = go.GetComponent<IncomeButton>();
        button.animator = go.GetComponent<Animator>();
        // As with the other slots, Click finds the Button that Obj added and attaches OnTouch to
        // it.
        Click(go, button.OnTouch);
        button.priceTag = PriceFrame("PriceTag", go);
        button.techNeeded = Obj("TechNeeded", go, typeof(Image));
        button.SFX_SuccessfulSlotOpened = Sound("SlotOpened");
        MixedResourceFrame frame = Comp<MixedResourceFrame>("Income", go);
        // Each resource has a holder object (e.g. MatIcons) with one icon Image; frame.mat and the
        // others point at that icon, not at the holder.
        frame.mat = Obj("Mat", Obj("MatIcons", frame.gameObject), typeof(Image));
        frame.sci = Obj("Sci", Obj("SciIcons", frame.gameObject), typeof(Image));
        frame.hap = Obj("Hap", Obj("HapIcons", frame.gameObject), typeof(Image));
        return go;
    }

    /// <summary>The construction chooser: an option template whose toggle reports to its script.</summary>
    static void ConstructionChooser(GameObject ui)
    {
        // Flow opens the chooser on CONSTRUCTIONS BUTTON. While it is open, Flow.TouchPlanet
        // ignores planet touches.
        GameObject chooser = Inactive(Obj("ConstructionInterface", ui, typeof(ConstructionInterface)));
        GameObject option = Obj("Option", chooser, typeof(Toggle), typeof(ConstructionChoseButton));
        // onValueChanged passes the toggle's new bool, so OnTouch receives it on every change,
        // both on and off.
        option.GetComponent<Toggle>().onValueChanged.AddListener(option.GetComponent<ConstructionChoseButton>().OnTouch);
        chooser.GetComponent<ConstructionInterface>().optionTemplate = option;
    }

    /// <summary>The trade screen (sell/buy pick, slider, confirm) and the fixed-price trade buttons.</summary>
    static void TradeScreen(GameObject ui)
    {
        // Flow reopens this screen on TRADE BUTTON, together with the TradeButtons object.
        GameObject screen = Inactive(Obj("TradeScreen", ui));
        TradeScreenManager trade = screen.AddComponent<TradeScreenManager>();
        trade.ToSellImage = Image("ToSellIcon", screen);
        trade.ToBuyImage = Image("ToBuyIcon", screen);
        trade.ToSellText = Text("ToSellAmount", screen);
        trade.ToBuyText = Text("ToBuyAmount", screen);
        trade.slider = Comp<Slider>("Slider", screen);
        trade.slider.onValueChanged.AddListener(trade.OnSliderChange);
        // confirmGroup is the Confirm object itself, returned by Click with its Button attached.
        trade.confirmGroup = Click(Obj("Confirm", screen), trade.OnConfirm);
        Click(Obj("Cancel", screen), trade.OnCancel);
        trade.OnConfirmSound = Sound("Trade");
        trade.resButtonsGroup = Inactive(Obj("ResourceButtons", screen));
        // Two groups of three types give six resource buttons.
        foreach (bool toSell in new[] { true, false })
        {
            GameObject group = Obj(toSell ? "ToSellButtons" : "ToBuyButtons", trade.resButtonsGroup);
            foreach (ResourceType type in new[] { ResourceType.Material, ResourceType.Science, ResourceType.Happiness })
            {
                // The name is the enum name cut to three lowercase letters: Material gives "mat",
                // Science "sci", Happiness "hap".
                TradeResourceButton b = Comp<TradeResourceButton>(type.ToString().Substring(0, 3).ToLower(), group);
                b.IsToSell = toSell;
                b.Type = type;
                Click(b.gameObject, b.OnTouch);
            }
        }

        // Flow opens this object as the parent of TradeButton and closes it the same way in
        // ClosePanels.
        GameObject buttons = Inactive(Obj("TradeButtons", ui));
        // One button for each direction between Material and Happiness.
        TradeButton(buttons, ResourceType.Material, ResourceType.Happiness);
        TradeButton(buttons, ResourceType.Happiness, ResourceType.Material);
    }

    /// <summary>A trade button giving one of a resource for three of another.</summary>
    static void TradeButton(GameObject parent, ResourceType pay, ResourceType get)
    {
        // The enums are turned into text when concatenated, e.g. Material and Happiness give
        // "MaterialForHappiness".
        TradeButton b = Obj(pay + "For" + get, parent, typeof(Button), typeof(TradeButton)).GetComponent<TradeButton>();
        // The payer gives three of pay and gains one of get. For Material→Happiness, that is 3
        // Material for 1 Happiness.
        b.Cost = new ResourceCost { Cost = 3, Type = pay };
        b.Gain = new ResourceCost { Cost = 1, Type = get };
        Click(b.gameObject, b.OnTouch);
        b.CostFrame = PriceFrame("Cost", b.gameObject);
        b.GainFrame = PriceFrame("Gain", b.gameObject);
    }

    /// <summary>The diplomacy screen and its row template: name, relation bars, tribute button.</summary>
    static void Diplomacy(GameObject ui)
    {
        // Flow opens this screen on DIPLOMACY BUTTON.
        GameObject screen = Inactive(Obj("Diplomacy", ui, typeof(DiplomacyLayout)));
        DiploClanItem row = Comp<DiploClanItem>("Clan", screen);
        row.nameText = Text("Name", row.gameObject);
        row.PositiveSlider = Image("Positive", row.gameObject);
        row.NegativeSlider = Image("Negative", row.gameObject);
        // Click returns the object, so GetComponent finds the Button that Click had to add, since
        // Obj added none.
        row.PayButton = Click(Obj("Pay", row.gameObject), row.PayTribute).GetComponent<Button>();
        // A child label for the tribute button.
        Text("Text", row.PayButton.gameObject);
        screen.GetComponent<DiplomacyLayout>().RaceTemplate = row.gameObject;
    }
}

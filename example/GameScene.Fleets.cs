/*
 * Builds the fleet-side UI and the touch routing. Most panels are parentless roots made inactive,
 * and their scripts get the game FSM in FLOW. The fleet action buttons, the popup's OK, the scan,
 * slot, add-slot and science buttons send graph events through EventButton, which Flow answers.
 * Fleets depends on three things already in the scene: Camera.main (the upgrade screen and touch
 * catcher hang under it), a FightManager, and an FXBank on the game manager. It ends with the
 * touch routing: a touch manager, a large collider following the camera, and Escape mapped to
 * TOUCH EMPTINESS.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The Game scene's fleet part: fleet panels, move and target marks, exploration popup, fight screen, upgrade
/// screen, portraits, planet arrows and the touch routing. Panels start hidden; the FSM enables them.
/// </summary>
public static partial class GameScene
{
    static partial void Fleets(GameObject gameManager)
    {
        // Read once, so every script built here shares the same FSM.
        PlayMakerFSM flow = GameManagerFsm;
        // The main camera must exist; cam.transform is used below without a null check.
        Camera cam = Camera.main;

        // Flow.SelectFleet reopens this panel whenever a fleet of the active player is chosen.
        GameObject fleetUi = Inactive(Obj("FleetInterface", (Transform)null, typeof(Canvas)));
        FleetInterface buttons = fleetUi.AddComponent<FleetInterface>();
        buttons.FLOW = flow;
        // Flow checks each action before acting, e.g. MOVE BUTTON shows the move marks only when
        // CanMove holds.
        buttons.MoveButton = EventButton(Obj("Move", fleetUi, typeof(Image)), "MOVE BUTTON");
        buttons.AttackButton = EventButton(Obj("Attack", fleetUi, typeof(Image)), "ATTACK BUTTON");
        buttons.UpgradeButton = EventButton(Obj("Upgrade", fleetUi, typeof(Image)), "UPGRADE BUTTON");
        buttons.RepairButton = EventButton(Obj("Repair", fleetUi, typeof(Image)), "REPAIR BUTTON");
        // Defend gets a Button but no event and no listener here.
        buttons.DefendButton = Obj("Defend", fleetUi, typeof(Image), typeof(Button));

        // Flow.Mark opens these move marks. Flow.Move acts only while they are open.
        Inactive(Obj("ShowAvailablePlanets", (Transform)null, typeof(ShowAvailablePlanets))).GetComponent<ShowAvailablePlanets>().FLOW = flow;
        // The target marks. Flow.Attack and TouchPlanet act only while these are open.
        ShowAvailableTarget targets = Inactive(Obj("ShowAvailableTarget", (Transform)null, typeof(ShowAvailableTarget))).GetComponent<ShowAvailableTarget>();
        targets.FLOW = flow;
        targets.TargetSignModel = Engine.Prefab("TargetSign", typeof(SpriteRenderer));

        // Flow.Move opens the popup only when MoveToPlanet returns true. OK sends DONE, which Flow
        // answers by closing it.
        GameObject explo = Inactive(Obj("ExplorationPopup", (Transform)null, typeof(Canvas)));
        ExplorationPopup popup = explo.AddComponent<ExplorationPopup>();
        popup.FLOW = flow;
        popup.descriptionText = Comp<TextMeshProUGUI>("Description", explo);
        popup.resFrame = Comp<MixedResourceFrame>("Reward", explo);
        // The same holder and icon layout as the income slots, one per resource.
        popup.resFrame.mat = Obj("Mat", Obj("MatIcons", popup.resFrame.gameObject), typeof(Image));
        popup.resFrame.sci = Obj("Sci", Obj("SciIcons", popup.resFrame.gameObject), typeof(Image));
        popup.resFrame.hap = Obj("Hap", Obj("HapIcons", popup.resFrame.gameObject), typeof(Image));
        popup.techImage = Image("Tech", explo);
        EventButton(Obj("OK", explo), "DONE");

        PlanetScanLayout scan = Inactive(Obj("PlanetScanLayout", (Transform)null, typeof(PlanetScanLayout))).GetComponent<PlanetScanLayout>();
        scan.FLOW = flow;
        // SCAN BUTTON makes the active player scan CURRENT PLANET.
        scan.scanButton = EventButton(Obj("Scan", scan.gameObject), "SCAN BUTTON").GetComponent<Button>();

        // FightScreen reads the FXBank on gameManager, so the game manager must already carry one.
        FightScreen(gameManager);
        UpgradeScreen(flow, cam);
        FleetDetails(flow);

        // Flow.ShowPlanet opens these arrows beside the planet panel.
        GameObject change = Inactive(Obj("ChangePlanet", (Transform)null, typeof(Canvas)));
        ChangePlanetManager arrows = change.AddComponent<ChangePlanetManager>();
        arrows.LeftArrow = Arrow("Left", change, false);
        arrows.RightArrow = Arrow("Right", change, true);

        Inactive(Obj("TouchManager", (Transform)null, typeof(TouchManager))).GetComponent<TouchManager>().FlowManager = flow;
        // A child of the camera, 20 units ahead, so it follows every pan. At 1000×1000 it is far
        // larger than the view at the widest zoom set for the camera (ortho size 35, 70 units
        // tall).
        GameObject catcher = Obj("TouchCatcher", cam.transform, typeof(BoxCollider2D), typeof(TouchCatcher));
        catcher.transform.localPosition = new Vector3(0, 0, 20);
        catcher.GetComponent<BoxCollider2D>().size = new Vector2(1000, 1000);
        // Escape sends TOUCH EMPTINESS. On a human's turn outside a fight, Flow answers it with
        // ClosePanels.
        KeyboardSendEvent escape = gameManager.AddComponent<KeyboardSendEvent>();
        escape.targetDevice = PlatformExclusiveControl.TargetDevice.Keyboard;
        escape.FSM = flow;
        escape.KeyCode = KeyCode.Escape;
        escape.EventName = "TOUCH EMPTINESS";
    }

    /// <summary>The fight screen's two zones on the FIGHT MANAGER, and the miss effect the shots use.</summary>
    static void FightScreen(GameObject gameManager)
    {
        // A FightManager must already be in the scene; otherwise fight is null and the next line
        // throws.
        FightManager fight = Object.FindObjectOfType<FightManager>();
        GameObject screen = Obj("FightScreen", fight.gameObject, typeof(Canvas));
        // Flow.Fight hides both zones again once each fight ends.
        fight.ZoneA = Zone("ZoneA", screen);
        fight.ZoneB = Zone("ZoneB", screen);
        // The bank's list is replaced by a single miss effect.
        gameManager.GetComponent<FXBank>().FXs = new[] { Engine.Prefab("MissFX", typeof(SpriteRenderer), typeof(LifeSpan)) };
    }

    static FightZone Zone(string name, GameObject screen)
    {
        // Each zone starts hidden.
        GameObject go = Inactive(Obj(name, screen));
        FightZone zone = go.AddComponent<FightZone>();
        zone.Portrait = Image("Portrait", go);
        zone.AtkText = Text("ATK", go);
        zone.HPText = Text("HP", go);
        zone.shieldVisual = Obj("Shield", go, typeof(ParticleSystem));
        // The phase block is a template inside Phases, and its Animator is also stored in
        // phase.animator.
        GameObject block = Obj("Phase", Obj("Phases", go), typeof(Animator));
        FightScreenPhaseBlock phase = block.AddComponent<FightScreenPhaseBlock>();
        phase.animator = block.GetComponent<Animator>();
        phase.weaponTemplate = Obj("Weapon", Obj("Weapons", block), typeof(Image));
        phase.TotalTextHolder = Obj("Total", block);
        phase.TotalText = Text("Text", phase.TotalTextHolder);
        zone.WeaponBlockTemplate = block;
        zone.ToDisplayInGalaxy = Obj("InGalaxy", go);
        return zone;
    }

    /// <summary>
    /// The upgrade screen: a camera canvas (its raycaster finds the slot a dragged module is dropped on) with the
    /// slots, the module list a chosen slot opens, and the draggable modules.
    /// </summary>
    static void UpgradeScreen(PlayMakerFSM flow, Camera cam)
    {
        // A child of the camera, 5 units ahead and scaled to 0.01, so UI units shrink to world
        // size.
        GameObject screen = Inactive(Obj("UpgradeScreen", cam.transform, typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster)));
        screen.transform.localPosition = new Vector3(0, 0, 5);
        screen.transform.localScale = new Vector3(0.01f, 0.01f, 1);
        Canvas canvas = screen.GetComponent<Canvas>();
        // Rendered through the same camera, so the raycaster below can hit these graphics.
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        canvas.worldCamera = cam;
        // This event system is handed to each draggable module together with the screen's
        // raycaster.
        EventSystem events = Comp<EventSystem>("EventSystem", screen);

        UpgradeManager upgrade = screen.AddComponent<UpgradeManager>();
        upgrade.FLOW = flow;
        // Flow adds a slot only when CanAddModuleSlot holds, then reopens the upgrade screen.
        upgrade.AddSlotButton = EventButton(Obj("AddSlot", screen, typeof(Image)), "ADD SLOT BUTTON");
        upgrade.AddSlotPriceText = Text("Price", upgrade.AddSlotButton);
        upgrade.AttackText = Text("Attack", screen);
        upgrade.HpText = Text("HP", screen);
        upgrade.APText = Text("AP", screen);
        upgrade.ModuleCountText = Text("ModuleCount", screen);
        upgrade.PortraitImage = Image("Portrait", screen);
        upgrade.ShipVisual = Obj("ShipVisual", Obj("Ship", screen));

        // The slots and the draggable modules are laid out in rows.
        ShipUpgradeLayout slots = Comp<ShipUpgradeLayout>("Slots", screen);
        slots.FLOW = flow;
        slots.gameObject.AddComponent<HorizontalLayoutGroup>().spacing = 20;
        // ButtonEvent puts this slot in LAST TOUCHED. Flow.ChooseSlot then reads ShipSlotButton.ID
        // from it, so that script must sit on the same object, as the next lines add it.
        GameObject slot = EventButton(Obj("Slot", slots.gameObject, typeof(RectTransform), typeof(Image), typeof(Animator)), "SLOT BUTTON");
        slot.transform.localPosition = new Vector3(0, 200, 0);
        ShipSlotButton slotButton = slot.AddComponent<ShipSlotButton>();
        slotButton.FLOW = flow;
        slotButton.Icon = Image("Icon", slot);
        slots.SlotButtonTemplate = slot;

        // Flow.OpenUpgrade closes this list, and ChooseSlot reopens it.
        ModulesListLayout list = Inactive(Obj("ModulesList", screen)).AddComponent<ModulesListLayout>();
        list.FLOW = flow;
        // With no module learned, the list's Science button: the graph opens the science screen on its click.
        list.ScienceButton = EventButton(Obj("Science", list.gameObject, typeof(Image)), "SCIENCE SCREEN BUTTON");
        GameObject moduleButton = Obj("Module", Obj("Buttons", list.gameObject), typeof(Image), typeof(Button));
        ShipUpgradeButton upgradeButton = moduleButton.AddComponent<ShipUpgradeButton>();
        upgradeButton.FLOW = flow;
        upgradeButton.SFX_OnUpgradeSuccessful = Sound("Upgrade");
        // Module buttons call their script directly; no graph event is sent.
        moduleButton.GetComponent<Button>().onClick.AddListener(upgradeButton.onTouch);
        PriceFrame("Price", moduleButton);
        list.ModuleButtonTemplate = moduleButton;

        ModuleScroller scroller = Comp<ModuleScroller>("ModuleScroller", screen);
        // The template item goes into a row under Content. Its 100×100 collider is what makes it
        // draggable by touch.
        GameObject item = Obj("Module", Obj("Content", scroller.gameObject, typeof(HorizontalLayoutGroup)), typeof(RectTransform), typeof(BoxCollider2D));
        item.transform.localPosition = new Vector3(0, -200, 0);
        item.GetComponent<BoxCollider2D>().size = new Vector2(100, 100);
        ModuleToDrag drag = item.AddComponent<ModuleToDrag>();
        drag.Icon = Image("Icon", item);
        drag.priceText = Text("Price", item);
        // When a module is dropped, the raycaster and the event system find the slot under it.
        drag.Raycaster = screen.GetComponent<GraphicRaycaster>();
        drag.eventSystem = events;
        drag.FLOW = flow;
        drag.ErrorSound = Sound("Error");
        drag.EquipSound = Sound("Equip");
        scroller.ModuleItemTemplate = item;
    }

    /// <summary>The fleet's detail panel and the portraits of the active player's fleets.</summary>
    static void FleetDetails(PlayMakerFSM flow)
    {
        // Flow.SelectFleet opens this panel alongside the fleet panel.
        GameObject detail = Inactive(Obj("DetailInterface", (Transform)null, typeof(Canvas)));
        DetailInterfaceLayout layout = detail.AddComponent<DetailInterfaceLayout>();
        layout.FLOW = flow;
        layout.AttackText = Text("Attack", detail);
        layout.HealthText = Text("Health", detail);
        layout.ActionPointsText = Text("ActionPoints", detail);
        layout.ModuleCountText = Text("ModuleCount", detail);
        layout.FactionText = Text("Faction", detail);
        layout.Portrait = Image("Portrait", detail);
        layout.ModuleListParent = Obj("Modules", detail).transform;
        // Four fixed module buttons, Module1 to Module4, each with an Icon image.
        for (int i = 1; i <= 4; i++) Image("Icon", Obj("Module" + i, layout.ModuleListParent, typeof(Button), typeof(DetailModuleButton)));
        layout.ModuleDescriptionText = Text("Description", detail);

        // Flow reopens the portraits at the start of a human's turn and after moves, repairs and
        // fights. SelectFleet passes the chosen fleet to PortraitLayout.
        GameObject portraits = Inactive(Obj("Portraits", (Transform)null, typeof(Canvas)));
        PortraitLayout bar = portraits.AddComponent<PortraitLayout>();
        bar.Interface = Obj("Interface", portraits);
        bar.IconImage = Image("Flag", bar.Interface);
        GameObject model = Obj("Portrait", Obj("Buttons", bar.Interface), typeof(Button), typeof(Animator));
        PortraitButton portrait = model.AddComponent<PortraitButton>();
        portrait.FLOW = flow;
        portrait.Visual = Obj("Visual", model, typeof(Image));
        portrait.Visual.GetComponent<Image>().material = new Material { name = "Grayscale" };
        // One AP image inside APs is used as the model.
        portrait.APModel = Obj("AP", Obj("APs", model), typeof(Image));
        portrait.IdText = Text("Id", model);
        portrait.animator = model.GetComponent<Animator>();
        // Portraits call their script directly instead of sending a graph event.
        model.GetComponent<Button>().onClick.AddListener(portrait.OnTouch);
        bar.Model = model;
    }

    static GameObject Arrow(string name, GameObject parent, bool right)
    {
        GameObject go = Obj(name, parent, typeof(Image), typeof(Button));
        ChangePlanetButton button = go.AddComponent<ChangePlanetButton>();
        // false gives the left arrow and true the right one, matching the two calls above.
        button.IsRight = right;
        go.GetComponent<Button>().onClick.AddListener(button.OnTouch);
        return go;
    }
}

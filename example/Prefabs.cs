/*
 * Builds the game's prefabs in code and registers most of them by name in Assets. Make runs in a
 * fixed order: the Connection line prefab is made first and handed to both the planet and the map
 * generator, and the Planet prefab must exist before the generator takes it. Each prefab gets the
 * child objects and component references its scripts read, built through Build's Obj, Text, Image
 * and Comp helpers.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The prefabs the scenes and the data name, made once per process: children and wiring their scripts look up,
/// art as blank placeholders.
/// </summary>
public static class Prefabs
{
    /// <summary>
    /// Filled by Make; Fleet and EnemyFleet are reached only through these fields, as Make does not
    /// register them in Assets.
    /// </summary>
    public static GameObject Planet, Fleet, EnemyFleet, ProceduralMap, FadeToWhite;

    public static void Make()
    {
        GameObject connection = Assets.Register("Connection", Engine.Prefab("Connection", typeof(LineRenderer)));
        Assets.Register("PlanetVisual", Engine.Prefab("PlanetVisual", typeof(SpriteRenderer)));
        Assets.Register("Bullet", Engine.Prefab("Bullet", typeof(SpriteRenderer)));
        Assets.Register("Explosion", Engine.Prefab("Explosion", typeof(SpriteRenderer)));
        FleetVisual();
        Planet = MakePlanet(connection);
        Fleet = MakeFleet("FLEET");
        EnemyFleet = MakeFleet("NMI_FLEET");

        // The generator gets a bare PlanetPlaceholder prefab to place, the Connection prefab for
        // links and the finished Planet prefab.
        ProceduralMap = Assets.Register("ProceduralMap", Engine.Prefab("ProceduralMap"));
        GalaxyGenerator_Perlin generator = ProceduralMap.AddComponent<GalaxyGenerator_Perlin>();
        generator.ObjectToGenerate = Engine.Prefab("PlanetPlaceholder");
        generator.LinkRenderer = connection;
        generator.PlanetPrefab = Planet;

        FadeToWhite = Engine.Prefab("FadeToWhite", typeof(FadeToWhite));
        Text("Text", FadeToWhite);
        // FadeToWhite goes to Resources under its name, not to Assets like the others.
        Resources.Register("FadeToWhite", FadeToWhite);
    }

    /// <summary>The fleet's look in the galaxy (FleetInfo.GalaxyPrefab).</summary>
    static void FleetVisual()
    {
        GameObject visual = Assets.Register("FleetVisual", Engine.Prefab("FleetVisual", typeof(Animator)));
        GalaxyFleetVisual gfv = visual.AddComponent<GalaxyFleetVisual>();
        gfv.Highlight = Obj("Highlight", visual, typeof(SpriteRenderer));
        gfv.Ownership = Obj("Ownership", visual, typeof(SpriteRenderer));
        gfv.ShipSprite = Comp<SpriteRenderer>("Ship", visual);
        // The tint sits on the Ship child's object and is given that child's SpriteRenderer; the
        // colour (0.5, 0.6, 1) keeps blue full and lowers red and green.
        TaintAccordingToZoom taint = gfv.ShipSprite.gameObject.AddComponent<TaintAccordingToZoom>();
        taint.spriteRenderer = gfv.ShipSprite;
        taint.Taint = new Color(0.5f, 0.6f, 1f);
    }

    /// <summary>
    /// Every reference Planet reads is set before the prefab is returned: fresh dynamic data, an
    /// empty ConnectedPlanets list, the shared Connection prefab and one child per visual, most
    /// with a SpriteRenderer.
    /// </summary>
    static GameObject MakePlanet(GameObject connection)
    {
        GameObject go = Assets.Register("Planet", Engine.Prefab("Planet", typeof(Animator), typeof(CircleCollider2D)));
        Planet p = go.AddComponent<Planet>();
        p.DynamicData = new PlanetDynamicData();
        p.ConnectedPlanets = new List<Planet>();
        p.VisualParent = Obj("VisualParent", go).transform;
        p.LineRendererPrefab = connection;
        p.UnexploredVisual = Obj("Unexplored", go, typeof(SpriteRenderer));
        p.BlipVisual = Obj("Blip", go, typeof(SpriteRenderer));
        p.Fog = Obj("Fog", go, typeof(SpriteRenderer));
        GameObject ui = Obj("UI", go, typeof(Canvas));
        // Each display model sits under its own container (Pops, MatIncome, SciIncome, HapIncome),
        // all children of the UI canvas; only the population model gets a TogglableSprite and a
        // POPIconJob image child.
        p.PopDisplayModel = Obj("Pop", Obj("Pops", ui), typeof(Image), typeof(TogglableSprite));
        Image("POPIconJob", p.PopDisplayModel);
        p.MatDisplayModel = Obj("Mat", Obj("MatIncome", ui), typeof(Image));
        p.SciDisplayModel = Obj("Sci", Obj("SciIncome", ui), typeof(Image));
        p.HapDisplayModel = Obj("Hap", Obj("HapIncome", ui), typeof(Image));
        p.ConstructionIcon = Obj("ConstructionIcon", go, typeof(SpriteRenderer));
        p.NameText = Comp<TextMeshPro>("Name", go);
        p.BeaconNameText = Comp<TextMeshPro>("BeaconName", go);
        p.WormholeGO = Obj("Wormhole", go, typeof(SpriteRenderer));
        p.WormholeGO.AddComponent<Highlightable>().highlight = Inactive(Obj("Highlight", p.WormholeGO, typeof(SpriteRenderer)));
        p.WarningSign = Obj("WarningSign", go, typeof(SpriteRenderer));
        p.ScanIcon = Obj("ScanIcon", go, typeof(SpriteRenderer));
        p.animator = go.GetComponent<Animator>();
        p.OnBombed = Sound("Bombed");
        p.highlight = Obj("Highlight", go, typeof(SpriteRenderer));
        p.OwnershipSign = Obj("OwnershipSign", go, typeof(SpriteRenderer));
        p.OwnershipLogo = Obj("OwnershipLogo", go, typeof(SpriteRenderer));
        go.AddComponent<CallToActionVisual>().Visual = Obj("CallToAction", go, typeof(SpriteRenderer));
        go.AddComponent<PlanetTouch>().OkSound = Sound("Ok");
        // The blip keeps its size on screen; the planet's UI hides when zoomed far out.
        p.BlipVisual.AddComponent<ScaleAccordingToZoom>();
        ui.AddComponent<ShowAccordingToZoom>();
        return go;
    }

    /// <summary>
    /// Called twice, for FLEET and NMI_FLEET, which differ only in name; the ATK, HP and Id texts
    /// and the module icon all sit under the ShipUI canvas.
    /// </summary>
    static GameObject MakeFleet(string name)
    {
        GameObject go = Engine.Prefab(name, typeof(Animator), typeof(CircleCollider2D));
        Fleet f = go.AddComponent<Fleet>();
        f.ShipUI = Obj("ShipUI", go, typeof(Canvas));
        f.ATKText = Text("ATK", f.ShipUI);
        f.HPText = Text("HP", f.ShipUI);
        f.IdText = Text("Id", f.ShipUI);
        f.moduleIconTemplate = Obj("ModuleIcon", Obj("Modules", f.ShipUI), typeof(Image));
        f.TravelSound = Sound("Travel");
        go.AddComponent<FleetTouch>().OkSound = Sound("Ok");
        return go;
    }
}

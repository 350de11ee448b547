/*
 * Human-controlled player that mirrors every resource and planet change onto the on-screen
 * interface. Start caches the display objects by name, and each override calls the base method
 * first, then refreshes the resources layout and planet pop displays; spending also punches the
 * matching icon. OnActionDone shows the end-turn prompt only when no useful action is left: no
 * fleet with action points, no planet able to take pop or an affordable new construction, nothing
 * to colonize and no tech to buy.
 */
using UnityEngine;

public class UserPlayer : Player {

    private GameObject materialDisplay;
    private GameObject scienceDisplay;
    private GameObject happinessDisplay;
    private GameObject endTurnDisplay;
    void Start() {
        materialDisplay = GameObject.Find("MaterialDisplay");
        scienceDisplay = GameObject.Find("ScienceDisplay");
        happinessDisplay = GameObject.Find("HappinessDisplay");
        // FindObjectsOfTypeAll also finds inactive objects, so the prompt is found even while
        // hidden; it starts hidden.
        endTurnDisplay = Resources.FindObjectsOfTypeAll<EndTurnCall>()[0].gameObject;
        endTurnDisplay.SetActive(false);
        updateDisplays();
    }

    private void updateDisplays() {
        // Without a resources layout, the planet pop displays are not refreshed either.
        if (ResourcesLayout.Instance == null) return;
        ResourcesLayout.Instance.Refresh();
        updatePlanetJobsDisplay();
    }

    private void updatePlanetJobsDisplay() {
        if (OwnedPlanets == null || OwnedPlanets.Count == 0) return;

        foreach (Planet p in OwnedPlanets)
        {
            p.UpdatePopDisplay();
        }
    }

    private void animateResourceIcon(ResourceType type) {
        GameObject toAnimate = null;

        switch (type) {
            case ResourceType.Happiness:
                toAnimate = happinessDisplay;
                break;
            case ResourceType.Material:
                toAnimate = materialDisplay;
                break;
            case ResourceType.Science:
                toAnimate = scienceDisplay;
                break;
        }

        // Types other than the three resources animate nothing.
        if (toAnimate == null) return;
        iTween.PunchScale(toAnimate, new Vector3(0.3f, 0.3f, 0.3f), 1);
    }
    public override void AddPlanet(Planet p) {
        base.AddPlanet(p);
        updateDisplays();
    }

    public override void GetIncome() {
        base.GetIncome();
        updateDisplays();
    }

    public override void GetResource(ResourceCost resource) {
        base.GetResource(resource);
        updateDisplays();
    }

    public override void GetResource(MixedResourcesInfo resource) {
        base.GetResource(resource);
        updateDisplays();
    }

    public override void ConsumeResource(ResourceCost cost) {
        base.ConsumeResource(cost);
        updateDisplays();
        animateResourceIcon(cost.Type);
    }
    public override void IncomeChanged() {
        base.IncomeChanged();
        updateDisplays();
    }

    public override void OnActionDone() {
        if (endTurnDisplay == null) return;
        // Hidden first, so any early return below leaves the prompt hidden.
        endTurnDisplay.SetActive(false);


        if( OwnedFleets != null )
            foreach( Fleet f in OwnedFleets) {
                if( f.ActionPoints > 0) return;
            }

        if( OwnedPlanets != null)
            foreach( Planet p in OwnedPlanets) {
                if ( p.CanAddPop(0)) return;

                // A planet keeps the turn open if any learned construction is affordable and not
                // yet built on it.
                foreach (Tech t in LearnedTechs) {
                    if( t.GetType() == typeof(Construction))
                        if( CanAffordThis( ((Construction)t).GetCost() ))
                            if( !p.HasConstructedThis(  (Construction)t  ))
                                return;
                }
            }

        if ( CanPlayerColonize() ) return;

        if (CanBuyAnyTech()) return;
        endTurnDisplay.SetActive(true);
        base.OnActionDone();
    }

    bool CanPlayerColonize() {
        if (OwnedPlanets != null)
            foreach (Planet p in OwnedPlanets) {
                foreach (Planet connec in p.ConnectedPlanets) {
                    if (connec.CanColonize(this))
                        return true;
                }
            }
        if (OwnedFleets != null)
            foreach (Fleet f in OwnedFleets) {
                // A fleet keeps the turn open when the planet it sits on can be colonized.
                if (f.CurrentPlanet.CanColonize(this)) return true;
            }

        return false;
    }

    /// <summary>
    /// Like GetFirstBuyableTech, this skips techs already owned.
    /// </summary>
    bool CanBuyAnyTech() {
        foreach (LinkedTech t in TechTreeGenerator.Instance.LinkedTechs) {
            if (HasTech(t.tech)) continue;
            if (CanAffordThis(GAMEPLAY_VARIABLES.GET_TECH_COST(t.tech.Level, this)) &&  TechTreeGenerator.Instance.CanPlayerBuyThisTech(t.tech, this))
                return true;
        }
        return false;
    }

    public override void ExploreThisPlanet(Planet p) {
        // Adds nothing beyond the base behaviour.
        base.ExploreThisPlanet(p);
    }
}

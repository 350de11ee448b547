/*
 * Resolves fights between two fleets in two ways. The static ComputeFightResults settles the
 * outcome directly on the fleets, while the instance methods run an on-screen version through two
 * FightZone panels. Both ways share a static seed: InitFightSeed draws it,
 * MoveFightSeedToNextIndex advances FIGHT_SEED_INDEXED, and ComputeFightResults rewinds that index
 * to FIGHT_SEED first. The on-screen order is SetupUpBothPanels, then SHOOT while CanShoot holds,
 * then SolveCurrentFight and LeaveFight.
 */
using System.Collections.Generic;
using UnityEngine;

public class FightManager : MonoBehaviour
{
    public static FightManager Instance;

    public static float FIGHT_SEED;
    public static float FIGHT_SEED_INDEXED;

    public FightZone ZoneA; 
    public FightZone ZoneB;

    GameObject fleetA;
    GameObject fleetB;

    Fleet fleetInfoA;
    Fleet fleetInfoB;

    public int CurrentPhase;

    public static bool ComputeFightResults(GameObject fleetA, GameObject fleetB)
    {
        return ComputeFightResults(fleetA.GetComponent<Fleet>(), fleetB.GetComponent<Fleet>());
    }

    public static bool ComputeFightResults(Fleet fleetA, Fleet fleetB)
    {
        // Rewinding to the fight's drawn seed means any read of FIGHT_SEED_INDEXED during the loop
        // follows the same sequence that the on-screen shots started from.
        FIGHT_SEED_INDEXED = FIGHT_SEED;

        // Owners and positions are read before the loop because a fleet may compare as null
        // afterwards, as the checks below allow for.
        Player Aplayer = fleetA.Owner;
        Player Bplayer = fleetB.Owner;

        Vector3 FleetAPos = fleetA.transform.position;
        Vector3 FleetBPos = fleetB.transform.position;

        for (int p = 0; p < GAMEPLAY_VARIABLES.FIGHT_MAX_PHASE; p++)
        {
            if (fleetA == null || fleetB == null || fleetA.CurrentPV <= 0 || fleetB.CurrentPV <= 0)
            {
                break;
            }

            // Both attacks of a phase land before either CheckDeath runs, so both fleets act in
            // every phase the loop reaches.
            fleetB.GetAttackedByFleet(fleetA, p);
            fleetA.GetAttackedByFleet(fleetB, p);

            fleetB.CheckDeath();
            fleetA.CheckDeath();
        }

        // A surviving fleet means its opponent's owner took part but did not win. If B survives,
        // A's owner is reported at A's starting position, and the same holds the other way round.
        if (fleetB != null)
        {
            if (fleetB.CurrentPV > 0)
            {
                ObjectiveManager.Instance.OnFightParticipationButNotWon(Aplayer, FleetAPos);
            }
        }

        if (fleetA != null)
        {
            if (fleetA.CurrentPV > 0)
            {
                ObjectiveManager.Instance.OnFightParticipationButNotWon(Bplayer, FleetBPos);
            }
        }

        return true;
    }

    public static bool ComputeFightResults_NoDisplay(Fleet fleetA, Fleet fleetB)
    {
        InitFightSeed();
        return ComputeFightResults(fleetA, fleetB);
    }

    public static void InitFightSeed() => FIGHT_SEED = FIGHT_SEED_INDEXED = Random.value;
    /// <summary>
    /// Shifts the value one decimal place and keeps only the fraction. For example, 0.4731 becomes
    /// 4.731 minus 4, which is 0.731.
    /// </summary>
    public static void MoveFightSeedToNextIndex() => FIGHT_SEED_INDEXED = (FIGHT_SEED_INDEXED * 10f) - Mathf.Floor(FIGHT_SEED_INDEXED * 10f);

    private void Start()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void SetupIAFight(GameObject a, GameObject b)
    {
        GetComponent<PlayMakerFSM>().SendEvent("IA FIGHT");
        SetupUpBothPanels(a, b);
    }

    public void SetupUpBothPanels(GameObject a, GameObject b)
    {
        ZoneA.gameObject.SetActive(true);
        ZoneB.gameObject.SetActive(true);

        ZoneA.Setup(a.GetComponent<Fleet>());
        ZoneB.Setup(b.GetComponent<Fleet>());

        fleetInfoA = a.GetComponent<Fleet>();
        fleetInfoB = b.GetComponent<Fleet>();

        CurrentPhase = 0;

        // The seed is drawn here so that the panel shots and a later SolveCurrentFight start from
        // the same value.
        InitFightSeed();

        FocusManager.Instance.StartFocusWithList(new List<GameObject>() { ZoneA.gameObject, ZoneB.gameObject });

        CameraManager.Instance.SetTargetPosition(fleetInfoA.CurrentPlanet.transform.position + new Vector3(0, 0, 0));
        CameraManager.Instance.SetTargetSize(11f);

        // Both map fleets move to the layer named Invisible while the panels show the fight;
        // LeaveFight puts them back on layer 0.
        UTILS.SetLayerRecursively(a, LayerMask.NameToLayer("Invisible"));
        UTILS.SetLayerRecursively(b, LayerMask.NameToLayer("Invisible"));
    }

    public void LeaveFight()
    {
        if (fleetInfoA != null)
        {
            UTILS.SetLayerRecursively(fleetInfoA.gameObject, 0);
        }

        if (fleetInfoB != null)
        {
            UTILS.SetLayerRecursively(fleetInfoB.gameObject, 0);
        }
    }

    public void ShowResultsInScreen()
    {

    }

    public void SolveCurrentFight()
    {
        ComputeFightResults(fleetInfoA, fleetInfoB);
    }

    /// <summary>
    /// Both zones fire the current phase before the phase advances. CanShoot stops further calls
    /// once FIGHT_MAX_PHASE phases have been fired.
    /// </summary>
    public void SHOOT()
    {
        ZoneA.ShootAt(ZoneB, CurrentPhase);
        ZoneB.ShootAt(ZoneA, CurrentPhase);
        CurrentPhase++;
    }

    public bool CanShoot()
    {
        return CurrentPhase < GAMEPLAY_VARIABLES.FIGHT_MAX_PHASE;
    }
}

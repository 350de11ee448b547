/*
 * Plays one side of an on-screen fight. Setup copies a fleet's HP and shield into local counters,
 * spawns the fleet's galaxy prefab with a Fight_Shooter child for each weapon module, and builds
 * three phase blocks. ShootAt makes the shooters for the given phase fire at the other zone.
 * GetShotBy lowers only these local counters and leaves the Fleet untouched.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FightZone : MonoBehaviour
{
    public Image Portrait;
    public Text AtkText;
    public Text HPText;
    public GameObject fleetGO;
    public Fleet fleet;
    private int CurrentShield;
    private int CurrentHP;
    
    public GameObject shieldVisual;

    public GameObject WeaponBlockTemplate;
    private List<GameObject> blocks;
    public GameObject ToDisplayInGalaxy;

   

    public void ShootAt(FightZone atZone, int phase)
    {
        // A zone already at zero HP fires nothing in later phases.
        if (CurrentHP <= 0)
        {
            return;
        }
        Fight_Shooter[] shooters = fleetGO.GetComponentsInChildren<Fight_Shooter>();

        foreach (Fight_Shooter s in shooters)
        {
            
            if (s.shipModule != null && s.shipModule.FightPhase == phase)
            {
                s.Shoot(atZone);
            }
        }
        // Only three blocks exist, so phase 3 or higher still fires but has no block to highlight.
        if (phase <= blocks.Count -1)
        {
           
            blocks[phase].GetComponent<FightScreenPhaseBlock>().phaseOn();
        }
    }

    private void updateShieldVisual()
    {
        if (CurrentShield == 0)
        {
            shieldVisual.SetActive(false);
        }
        else
        {
            shieldVisual.SetActive(true);
            var em = shieldVisual.GetComponent<ParticleSystem>().emission;
            var bu = em.GetBurst(0);
            // The particle burst count equals the shield points, so a shield of 4 bursts 4
            // particles.
            bu.count = CurrentShield;
            em.SetBurst(0, bu);

        }
    }

    public void GetShotBy(ShipModule module)
    {
        int life = CurrentHP;

   


        int shoot = module.Damages;
        // The shield absorbs damage first and the overflow comes off HP. For example, a shield of
        // 5 hit for 8 drops to -3, HP loses 3, and the shield resets to 0.
        CurrentShield -= shoot;
        if (CurrentShield < 0)
        {
            CurrentHP += CurrentShield;
            CurrentShield = 0;
        }
        updateShieldVisual();

        HPText.text = CurrentHP.ToString();

        // Die fires only on the hit that takes HP from positive to zero or below. Every other hit
        // plays Hit, including hits on a zone that is already down.
        if ( life>0 && CurrentHP<=0 )
        {
            fleetGO.GetComponent<Animator>().SetTrigger("Die");
        }
        else
        {
            fleetGO.GetComponent<Animator>().SetTrigger("Hit");
        }

        

    }


    public void Setup(Fleet f)
    {

        fleet = f;
        CurrentHP = fleet.CurrentPV;
        CurrentShield = fleet.CurrentShield;
        Portrait.sprite = fleet.Owner.GetPortraitSpriteForFleet(fleet);
        AtkText.text = fleet.GetAttackPoints().ToString();
        HPText.text = CurrentHP.ToString();
        updateShieldVisual();

        ToDisplayInGalaxy.transform.position = f.transform.position;

        if (fleetGO!=null)
        {
            Destroy(fleetGO);
        }

        fleetGO = Instantiate(fleet.Info.GalaxyPrefab, transform);

        fleetGO.transform.position = f.transform.position;

        fleetGO.transform.localScale = f.FleetVisual.transform.localScale * 1.2f;

        fleetGO.GetComponent<GalaxyFleetVisual>().Ownership.GetComponentInChildren<SpriteRenderer>().color = f.Owner.playerInfo.ChosenRace.ColorA;

        foreach (ShipModule sm in f.Modules)
        {
            if (sm!=null && sm.IsWeapon)
            {
                GameObject g = new GameObject();
                g.transform.parent = fleetGO.transform;
                // Each shooter sits at a random point within 0.3 units of the fleet's center, and
                // its bullets spawn from there.
                g.transform.localPosition =  Random.insideUnitCircle * 0.3f;
                g.AddComponent<Fight_Shooter>().shipModule = sm;
            }
        }


        if (blocks!=null)
        {
            foreach (GameObject go in blocks)
            {
                DestroyImmediate(go);
            }
        }

        blocks = new List<GameObject>();
        for (int i = 0;i<3;i++)
        {
            GameObject block = Instantiate(WeaponBlockTemplate,WeaponBlockTemplate.transform.parent);
            block.SetActive(true);
            block.GetComponent<FightScreenPhaseBlock>().Setup(f, i);
            blocks.Add(block);

        }
        // The template is disabled after cloning so it never shows as a fourth block; each clone
        // was activated on its own.
        WeaponBlockTemplate.SetActive(false);
    }
}

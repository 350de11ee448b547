/*
 * Turns a planet's exploration value into a reward for the active player. FetchReward applies the
 * reward to that player and also returns an ExploReward that records what was given. The manager
 * sets itself as the static Instance in Awake, which must run before any FetchReward call made
 * through it.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ExploReward
{
    public string ID;
    public string Description;
    public Tech NewTech;

    public MixedResourcesInfo Resource;
}

public class ExplorationRewardsManager : MonoBehaviour
{
    public static ExplorationRewardsManager Instance;
    public ExploReward[] REWARDS;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Value 0, and any value above 2, returns an empty reward and applies nothing. Value 2
    /// compares Random.value against 0.4: a roll of 0.3 tries for a tech, and a roll of 0.7 grants
    /// the larger resource mix.
    /// </summary>
    public ExploReward FetchReward(Planet planet)
    // at the moment only 3 level of rewards
    {
        ExploReward res = new ExploReward();
        Player p = PlayerManager.Instance.ActivePlayer;
        switch (planet.DynamicData.ExplorationValue)
        {
            case 0:
                return res;
                
            case 1:
                MixedResourcesInfo mix = UTILS.GetRandomMixedResource(1, 3);
                res.Resource = mix;
                p.GetResource(mix);
                return res;
            case 2:
                if ( UnityEngine.Random.value < 0.4f)
                {
                    Tech newTech= ScienceManager.Instance.TECH_BANK.FetchRandomTechBelowLevel(p.GetTechLevelAccess());
                    // A tech the player already knows gives an empty reward; it does not fall back
                    // to resources.
                    if (p.HasTech(newTech) || newTech==null)
                    {
                        return res;
                    }
                    else
                    {

                        res.NewTech = newTech;
                        p.LearnTech(newTech);
                        return res;
                    }
                }
                else
                {
                    MixedResourcesInfo mixb = UTILS.GetRandomMixedResource(3, 7);
                    res.Resource = mixb;
                    p.GetResource(mixb);
                    return res;
                }
            default:
                return res;
        }

    }
}

/*
 * Asset holding planet candidates. GetPick draws one at random, weighting each candidate by the
 * active organic or mineral modifier.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlanetPool", menuName = "ProcGen/PlanetPool", order = 1)]
public class PlanetGenPool : ScriptableObject {

    public PlanetCandidate[] Candidates;

    public PlanetInfo GetPick()
    {
        // An empty pool gives null. A single candidate is always returned, whatever its weight.
        if (Candidates.Length == 0)
            return null;

        if (Candidates.Length == 1)
        {
            return Candidates[0].Candidate;
        }

        bool planetIsOrga = ModifierBank.Instance.ContainsModifierName("ORGANIC");
        bool planetIsMineral = ModifierBank.Instance.ContainsModifierName("MINERAL");

        float maxProb = 0f;

        foreach(PlanetCandidate c in Candidates)
        {
            maxProb += getPickProb(c.MineralToOrganic, planetIsOrga, planetIsMineral);
        }

        // Draws a point along the summed weights, then walks the cumulative total. With weights
        // 0.25 and 0.75, a draw of 0.6 passes the first candidate and lands on the second.
        float randomPickUnder = Random.Range(0f, maxProb);

        float cumulativeProb = 0f;

        foreach (PlanetCandidate c in Candidates)
        {
            cumulativeProb += getPickProb(c.MineralToOrganic, planetIsOrga, planetIsMineral);
            if (randomPickUnder <= cumulativeProb)
            {
                return c.Candidate;
            }
        }

        Debug.LogWarning("LOL DIDN'T FIND A CANDIDATE");
        return null;
    }

    private float getPickProb(float mineralToOrganic, bool isOrga, bool isMineral)
    {
        // ORGANIC takes precedence if both modifiers are present. A MineralToOrganic of 0.25
        // weighs 0.25 under ORGANIC, 0.75 under MINERAL and 1 otherwise.
        if (isOrga) return mineralToOrganic;
        if (isMineral) return (1f - mineralToOrganic);

        return 1f;
    }
}

/*
 * Builds a layered tech tree at Start unless one is already set. Generate filters the techs, sorts
 * them by level and lightly shuffles them. It then deals them into ranks of at least two, with
 * Height as the slot within a rank. Each tech outside rank 0 is then linked to one or two techs at
 * nearby heights in the previous rank. CanPlayerBuyThisTech requires the player to hold both
 * stored prerequisites. ScienceManager.Instance must be set before Start.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LinkedTech
{
    public Tech tech;
    public Tech NeededTech1;
    public Tech NeededTech2;

    public int Rank;
    public int Height;

    public void AddNeededTech(Tech t)
    {
        // Fills the first free slot; a third call only logs.
        if (NeededTech1 == null) NeededTech1 = t; else
        if (NeededTech2 == null) NeededTech2 = t;
        else
            Debug.Log("Trying to add Needed Tech to a full Linked Tech");
    }

}

public class TechTreeGenerator : MonoBehaviour
{
    public static TechTreeGenerator Instance;

    public List<LinkedTech> LinkedTechs;

    void Start()
    {
        Instance = this;

        if (LinkedTechs == null || LinkedTechs.Count == 0)
        {
            Generate();
        }
    }

    void Generate()
    {
        List<Tech> techs = new List<Tech>(ScienceManager.Instance.TECH_BANK.TECHS);

        //REMVE ALL NO LEVEL TECH
        for (int i = 0; i < techs.Count; i++)
        {
            // Drops techs with Level -1, about half of the optional techs, and techs above the
            // unlock level. The i-- keeps the scan from skipping the element that shifts into the
            // removed slot.
            if(techs[i].Level == -1 || (techs[i].OptionalTech && Random.value < 0.5f) || ScienceManager.Instance.UnlockLevel < techs[i].UnlockLevel)
            {
                techs.RemoveAt(i);
                i--;
            }
        }

        techs.Sort(new System.Comparison<Tech>((x, y) => x.Level.CompareTo(y.Level)));
        // Because the shuffle only swaps neighbours, the order stays roughly by level.
        techs.Shuffle(true);


        LinkedTechs = new List<LinkedTech>();

        int rank = 0;
        int maxCountForCurrentRank = 3;

        while (techs.Count != 0)
        {
            for (int i = 0; i < maxCountForCurrentRank; i++)
            {
                if (techs.Count == 0)
                    break;

                LinkedTech linkedTech = new LinkedTech();
                linkedTech.tech = techs.PopAt(0);
                linkedTech.Rank = rank;
                linkedTech.Height = i;
                LinkedTechs.Add(linkedTech);
            }

            rank++;

            // Random.value * 2.2 - 1 lies in [-1, 1.2], and doubled it lies in [-2, 2.4]. After
            // rounding and clamping the step is -1, 0 or 1. A value of 0.2 gives -1, 0.5 gives 0
            // and 0.9 gives 1.
            int modifier = Mathf.Clamp( Mathf.RoundToInt( (Random.value * 2.2f-1f) * 2f) , -1, 1);

            // Only the lower bound of 2 can bite, since the upper bound is above any step. A rank
            // of 2 stepping down stays at 2. The last rank can be shorter when the techs run out.
            maxCountForCurrentRank = Mathf.Clamp(maxCountForCurrentRank + modifier, 2, maxCountForCurrentRank + 2);
        }

        

        foreach(LinkedTech l in LinkedTechs)
        {
            if(l.Rank != 0)
            {
                int previousCount = getRankCount(l.Rank - 1);
                int thisCount = getRankCount(l.Rank);

                if (thisCount == previousCount)
                {
                    // Equal rank sizes give a straight link at the same height.
                    l.AddNeededTech(GetLinkTech(l.Rank - 1, l.Height));
                }
                else
                {
                    if (thisCount > previousCount)
                    {
                        // A rank grows by at most one, so its top tech links to Height - 1, the
                        // previous rank's top, and its bottom tech links to height 0.
                        if (l.Height == 0 || l.Height == (thisCount - 1))
                        {
                            if (l.Height == 0)
                            {
                                l.AddNeededTech(GetLinkTech(l.Rank - 1, 0));
                            }
                            else
                            {
                                l.AddNeededTech(GetLinkTech(l.Rank - 1, l.Height - 1));
                            }

                            continue;
                        }
                    }
                    // Random.Range over ints excludes the maximum, so this is 1 or 2.
                    int amount = Random.Range(1, 3);

                    // A growing rank links to Height - 1 and Height; a shrinking one links to
                    // Height and Height + 1. With a previous rank of 4 and this rank of 3, height
                    // 2 links to 2, 3 or both.
                    int min = thisCount > previousCount ? l.Height - 1 : l.Height;
                    int max = thisCount > previousCount ? l.Height : l.Height + 1;

                    if(amount == 2)
                    {
                        l.AddNeededTech(GetLinkTech(l.Rank - 1, min));
                        l.AddNeededTech(GetLinkTech(l.Rank - 1, max));
                    }
                    else
                    {
                        int ran = Random.Range(min, max + 1);
                        l.AddNeededTech(GetLinkTech(l.Rank - 1, ran));
                    }
                }
            }
        }
        
    }

    /// <summary>
    /// Returns null when no tech sits at that rank and height.
    /// </summary>
    Tech GetLinkTech(int rank, int height)
    {
        foreach(LinkedTech linkedTech in LinkedTechs)
        {
            if(linkedTech.Rank == rank && linkedTech.Height == height)
            {
                return linkedTech.tech;
            }
        }

        return null;
    }

    int getRankCount(int rank)
    {
        int ret = 0;

        foreach (LinkedTech linkedTech in LinkedTechs)
        {
            if (linkedTech.Rank == rank)
            {
                ret++;
            }
        }

        return ret;
    }

    public int GetMaxRank()
    {
        // Entries were added in rank order, so the last one holds the highest rank; an empty list
        // throws.
        return LinkedTechs[LinkedTechs.Count - 1].Rank;
    }

    public List<LinkedTech> GetTechsAtRank(int rank)
    {
        List<LinkedTech> ret = new List<LinkedTech>();
        
        foreach (LinkedTech linkedTech in LinkedTechs)
        {
            if (linkedTech.Rank == rank)
            {
                ret.Add(linkedTech);
            }
        }

        return ret;
    }

    public bool CanPlayerBuyThisTech(Tech t, Player player)
    {
        LinkedTech lk = null;

        // No break, so if a tech appears twice the last entry wins.
        foreach(LinkedTech lt in LinkedTechs)
        {
            if(lt.tech == t)
            {
                lk = lt;
            }
        }

        if(lk == null)
        {
            Debug.LogWarning("TECH NOT FOUND "+t.Name);
            return false;
        }

        return player.HasTech(lk.NeededTech1) && player.HasTech(lk.NeededTech2);
    }
}

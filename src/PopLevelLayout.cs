/*
 * Builds one population level of a planet's income tree: a row of income buttons plus the
 * connector lines to the levels before and after it. Setup stores the planet and rank, fills one
 * button per income at that rank, hides the leftover buttons and shows only the links that fit the
 * level's place in the chain. It then calls updateLinksColor. updateLinksColor reads the stored
 * _planet and _rank, so Setup must run first; after that it can be called alone to recolour the
 * links when population or choices change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopLevelLayout : MonoBehaviour {


	/// <summary>
	/// Setup indexes this array by income position, so it needs at least as many entries as the
	/// longest income list at any rank; entries past the income count are hidden.
	/// </summary>
	public GameObject[] IncomeButtons;
    //for the lines between the buttons
    public GameObject TopLeftLink;
    public GameObject TopRightLink;
    public GameObject BotLeftLink;
    public GameObject BotRightLink;
    public GameObject PostMultipleLink;
    public GameObject PreMainLink;
    public GameObject PostMainLink;
    /// <summary>
    /// Used for links that cannot be clicked: no owner, a level not yet reachable, or a level where
    /// no pop can be added.
    /// </summary>
    public Color nonInteractiveLinkColor;
    /// <summary>
    /// Used for the next reachable link only when the planet's owner is the active player;
    /// otherwise nonInteractiveLinkColor takes its place.
    /// </summary>
    public Color interactiveLinkColor;

    /// <summary>
    /// Key passed to the owner race's GetRaceColor for links already taken, and for the chosen
    /// branch of a fork.
    /// </summary>
    public BaseRace.RaceColor chosenLinkColor;
    /// <summary>
    /// Key for the branch of a fork that was not chosen once the level is filled.
    /// </summary>
    public BaseRace.RaceColor notChosenLinkColor;


    //for keeping track of who is the owner of the planet
    private Planet _planet;
    /// <summary>
    /// Index into planet.DynamicData.Incomes; set together with _planet by Setup and read by
    /// updateLinksColor.
    /// </summary>
    private int _rank;

	public void Setup(Planet planet,int rank) {
        _planet = planet;
        _rank = rank;

		// Send informations necessary to the PopIncomeButtons
		int i=0;
		
		// The position i of each income here is the same index later passed to IsItIncomeChosen
		// and IncomeButton.Setup, so button order must match income order.
		List<UnlockableResource> currentIncomes = planet.DynamicData.Incomes[rank];
		foreach(UnlockableResource res in currentIncomes)
		{

			GameObject incomeButtonGO = IncomeButtons[i];				
			incomeButtonGO.GetComponentInChildren<MixedResourceFrame>(true).displayTexts(res.Income);			
			IncomeButton incomeButton = incomeButtonGO.GetComponent<IncomeButton>();			

            //if the income is the result of a tech
			if(res.TechToUnlock != null && !((planet.Owner != null && planet.Owner != PlayerManager.Instance.ActivePlayer) || PlayerManager.Instance.ActivePlayer.HasTech(res.TechToUnlock.Name) || (planet.Owner != null && planet.Owner == PlayerManager.Instance.ActivePlayer && planet.IsItIncomeChosen(rank,i))))
			{
                //displays the tech icon
				incomeButton.techNeeded.SetActive(true);
				// The tech icon shows only when the income needs a tech and none of these holds:
				// another player owns the planet, the active player already has the tech, or the
				// active player owns the planet and has already chosen this income. For example,
				// on an unowned planet, with the player lacking the tech, the icon is shown.
				incomeButton.techNeeded.GetComponent<Image>().sprite = res.TechToUnlock.Icon;

			}
			else
			{
				incomeButton.techNeeded.SetActive(false);
			}

			incomeButtonGO.SetActive(true);
			// The button receives its index, rank, planet and resource after it has been
			// activated.
			incomeButton.Setup(i,rank,planet,res);
			i++;
		}

        //desactivate the other buttons
        while(i <= IncomeButtons.Length - 1)
        {
            // For example, with 4 buttons and 2 incomes, buttons 2 and 3 are hidden.
            IncomeButtons[i].SetActive(false);
            i++;
        }

        //links tree display handling
        reinitAllLinks();

        // A single income uses the straight Pre/PostMain links; several incomes use the forked
        // Top/Bot links. For example, rank 0 of 3 levels with one income hides PreMainLink and
        // keeps PostMainLink.
        if(currentIncomes.Count == 1) //if there is only one income for a pop level
        {
            TopRightLink.SetActive(false);
            TopLeftLink.SetActive(false);
            BotLeftLink.SetActive(false);
            BotRightLink.SetActive(false);
            PostMultipleLink.SetActive(false);


            if (rank == 0) //if it's pop 1 level
            {
                PreMainLink.SetActive(false);
            }

            // The last level has nothing after it, so its outgoing link is hidden.
            if (rank == planet.DynamicData.Incomes.Count - 1) //if it's the last pop level
            {
                PostMainLink.SetActive(false);
            }


            //if there is only one income for all the planet pop levels
            if (planet.DynamicData.Incomes.Count == 1)
            {
                PreMainLink.SetActive(false);
                PostMainLink.SetActive(false);
            }

        }
        else //if there is multiple incomes for a pop levels
        {
            // The straight links are never used with several incomes. The left forks stay unless
            // this is the first level, and the right forks and PostMultipleLink stay unless this
            // is the last level.
            PreMainLink.SetActive(false);
            PostMainLink.SetActive(false);

            if (rank == 0) //if it's pop 1 level
            {
                TopLeftLink.SetActive(false);
                BotLeftLink.SetActive(false);

            }

            if (rank == planet.DynamicData.Incomes.Count - 1) //if it's the last pop level
            {
                TopRightLink.SetActive(false);
                BotRightLink.SetActive(false);
                PostMultipleLink.SetActive(false);

            }

            //if there is only one income for all the planet pop levels
            if (planet.DynamicData.Incomes.Count == 1)
            {
                // A planet with a single level has no neighbours, so every fork link is hidden.
                TopLeftLink.SetActive(false);
                BotLeftLink.SetActive(false);
                TopRightLink.SetActive(false);
                BotRightLink.SetActive(false);
                PostMultipleLink.SetActive(false);
            }
        }


        // Colours are applied after visibility is decided, and they are also written to links that
        // were just hidden.
        updateLinksColor();
    }


    /// <summary>
    /// Turns all seven links back on, so that each Setup branch only has to hide links. Without
    /// this, links hidden by an earlier Setup on the same object would stay hidden.
    /// </summary>
    private void reinitAllLinks()
    {
        TopLeftLink.SetActive(true);
        TopRightLink.SetActive(true);
        BotLeftLink.SetActive(true);
        BotRightLink.SetActive(true);
        PostMultipleLink.SetActive(true);
        PreMainLink.SetActive(true);
        PostMainLink.SetActive(true);
    }


    /// <summary>
    /// The incoming (pre) link belongs to reaching this rank, and the outgoing (post) link to
    /// reaching rank + 1. Each is in the race colour when CurrentPopulation is past that step, in
    /// linkColor when it is exactly at the step and pop can be added, and non-interactive
    /// otherwise.
    /// </summary>
    public void updateLinksColor()
    {
        List<UnlockableResource> currentIncomes = _planet.DynamicData.Incomes[_rank];

        //color all the links in black if there is no owner because no income is clickable
        if (_planet.Owner == null)
        {
            // Returns early so that the owner's race is never read when there is no owner.
            colorEverythingIn(TopLeftLink,nonInteractiveLinkColor);
            colorEverythingIn(TopRightLink, nonInteractiveLinkColor);
            colorEverythingIn(BotLeftLink, nonInteractiveLinkColor);
            colorEverythingIn(BotRightLink, nonInteractiveLinkColor);
            colorEverythingIn(PostMultipleLink, nonInteractiveLinkColor);
            colorEverythingIn(PreMainLink, nonInteractiveLinkColor);
            colorEverythingIn(PostMainLink, nonInteractiveLinkColor);
            return;
        }

        //else update the color depending on the color of the owner and if he's the active player or not

        BaseRace ownerRace = _planet.Owner.playerInfo.ChosenRace;

        // Only the owner who is also the active player sees the next step highlighted.
        Color linkColor = _planet.Owner == PlayerManager.Instance.ActivePlayer ? interactiveLinkColor : nonInteractiveLinkColor;//specify if the planet belongs to the active player or not

        // For example, at rank 1 with CurrentPopulation 2: pre is in the race colour (2 > 1); post
        // has 2 == rank + 1, so it is in linkColor if CanAddPop(0) holds, else non-interactive.
        if (currentIncomes.Count == 1) //for single income
        {
            //pre
            if (_planet.DynamicData.CurrentPopulation > _rank)
            {
                
                colorEverythingIn(PreMainLink, ownerRace.GetRaceColor(chosenLinkColor));
               
            }
            else if (_planet.DynamicData.CurrentPopulation == _rank && _planet.CanAddPop(0))
            {
                colorEverythingIn(PreMainLink, linkColor);
            }
            else
            {
                colorEverythingIn(PreMainLink, nonInteractiveLinkColor);
            }

            //post
            if (_planet.DynamicData.CurrentPopulation > _rank + 1)
            {
                
                colorEverythingIn(PostMainLink, ownerRace.GetRaceColor(chosenLinkColor));
                
            }
            else if (_planet.DynamicData.CurrentPopulation == _rank + 1 && _planet.CanAddPop(0))
            {
                colorEverythingIn(PostMainLink, linkColor);
            }
            else
            {
                colorEverythingIn(PostMainLink, nonInteractiveLinkColor);
            }

        }
        else //for multi incomes
        {
            //pre
            if (_planet.DynamicData.CurrentPopulation > _rank)
            {
                // Only fork indices 0 (top) and 1 (bottom) are checked; the chosen branch gets the
                // chosen colour and the other gets the not-chosen colour.
                if (_planet.IsItIncomeChosen(_rank, 0))
                {
                    colorEverythingIn(TopLeftLink, ownerRace.GetRaceColor(chosenLinkColor));
                    colorEverythingIn(BotLeftLink, ownerRace.GetRaceColor(notChosenLinkColor));
                }
                if (_planet.IsItIncomeChosen(_rank, 1))
                {
                    colorEverythingIn(BotLeftLink, ownerRace.GetRaceColor(chosenLinkColor));
                    colorEverythingIn(TopLeftLink, ownerRace.GetRaceColor(notChosenLinkColor));
                }
            }
            else if(_planet.DynamicData.CurrentPopulation == _rank)
            {
                // Each left fork is checked on its own, with CanAddPop(0) for the top fork and
                // CanAddPop(1) for the bottom fork.
                if (_planet.CanAddPop(0))
                {
                    colorEverythingIn(TopLeftLink, linkColor);
                }
                else
                {
                    colorEverythingIn(TopLeftLink, nonInteractiveLinkColor);
                }

                if (_planet.CanAddPop(1))
                {
                    colorEverythingIn(BotLeftLink, linkColor);
                }
                else
                {
                    colorEverythingIn(BotLeftLink, nonInteractiveLinkColor);
                }
            }
            else
            {
                colorEverythingIn(TopLeftLink, nonInteractiveLinkColor);
                colorEverythingIn(BotLeftLink, nonInteractiveLinkColor);
            }

            //post
            if (_planet.DynamicData.CurrentPopulation > _rank + 1)
            {
                // The right forks mirror the left ones, and PostMultipleLink takes the chosen
                // colour whichever branch was picked.
                if (_planet.IsItIncomeChosen(_rank, 0))
                {
                    colorEverythingIn(TopRightLink, ownerRace.GetRaceColor(chosenLinkColor));
                    colorEverythingIn(BotRightLink, ownerRace.GetRaceColor(notChosenLinkColor));
                    colorEverythingIn(PostMultipleLink, ownerRace.GetRaceColor(chosenLinkColor));
                }
                if (_planet.IsItIncomeChosen(_rank, 1))
                {
                    colorEverythingIn(BotRightLink, ownerRace.GetRaceColor(chosenLinkColor));
                    colorEverythingIn(TopRightLink, ownerRace.GetRaceColor(notChosenLinkColor));
                    colorEverythingIn(PostMultipleLink, ownerRace.GetRaceColor(chosenLinkColor));
                }
            }
            else if (_planet.DynamicData.CurrentPopulation == _rank + 1)
            {
                // Unlike the left side, the right forks and PostMultipleLink share one test,
                // CanAddAnyPop, and so always get the same colour.
                if (_planet.CanAddAnyPop())
                {
                    colorEverythingIn(TopRightLink, linkColor);
                    colorEverythingIn(BotRightLink, linkColor);
                    colorEverythingIn(PostMultipleLink, linkColor);
                }
                else
                {
                    colorEverythingIn(TopRightLink, nonInteractiveLinkColor);
                    colorEverythingIn(BotRightLink, nonInteractiveLinkColor);
                    colorEverythingIn(PostMultipleLink, nonInteractiveLinkColor);
                }
            }
            else
            {
                colorEverythingIn(TopRightLink, nonInteractiveLinkColor);
                colorEverythingIn(BotRightLink, nonInteractiveLinkColor);
                colorEverythingIn(PostMultipleLink, nonInteractiveLinkColor);
            }
        }
       
    }

    /// <summary>
    /// Recolours every Image on the object and its active children; as GetComponentsInChildren is
    /// called without includeInactive, images under inactive children are not changed.
    /// </summary>
    private void colorEverythingIn(GameObject go, Color color)
    {
        foreach (Image im in go.GetComponentsInChildren<Image>())
        {
            im.color = color;
        }
    }

    public enum ChainPosition { first, last, solo,other} ;
}

/*
 * Drives one income slot: slot ID on population level `level` of a planet. updateDisplay picks a
 * visual state from who owns the planet, how the level compares with the current population, tech,
 * and funds. Each state sets whether the button reacts, whether the price tag shows, and which
 * animator trigger fires. OnTouch colonizes, adds population, or switches the level's chosen
 * income, and on success redraws every IncomeButton, the PopLevelLayout links and the
 * ShipyardLayout. Setup must run first, because both methods read the planet.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IncomeButton : MonoBehaviour
{
    // config
    private int ID;
    /// <summary>
    /// Index of the population level. Levels below CurrentPopulation are populated, the level equal
    /// to it is the next one to buy, and levels above it are locked.
    /// </summary>
    private int level;
    private Planet currPlanet;
    /// <summary>
    /// Fetched at the start of updateDisplay, before any state method uses it.
    /// </summary>
    private Button button;
    public UnlockableResource res;
    public GameObject priceTag;

    public SoundInfo SFX_SuccessfulSlotOpened;
    public List<GameObject> attachedLinks;
    public Animator animator;
    public GameObject techNeeded;

    //methods
    public void Setup(int id, int lvl, Planet planet, UnlockableResource r)
    {
        // ID is the slot within the level; it is checked with IsItIncomeChosen and written into
        // IncomesChosen.
        ID = id;
        level = lvl;
        currPlanet = planet;
        res = r;
        // Resets the animator so a reused button does not keep the state left by its previous
        // planet.
        animator.Rebind();
        updateDisplay();
    }

    private void fullyDisable()
    {
        button.enabled = false;
        priceTag.SetActive(false);
        // Triggers are handed to a newly added MashAnimatorTrigger component instead of being set
        // on the animator here.
        animator.gameObject.AddComponent<MashAnimatorTrigger>().TriggerName = "Disabled";
    }

    /// <summary>
    /// Unlike fullyDisable, this keeps the price tag visible and sets the "nomoney" flag, so the
    /// player sees what is missing.
    /// </summary>
    private void moneyDisable(ResourceCost moneyNeeded)
    {
        button.enabled = false;
        priceTag.SetActive(true);
        animator.SetBool("nomoney", true);
        animator.gameObject.AddComponent<MashAnimatorTrigger>().TriggerName = "Disabled";
        UTILS.DisplayCostInFrame(priceTag, moneyNeeded);
    }

    private void techDisable()
    {
        button.enabled = false;
        priceTag.SetActive(false);
        animator.gameObject.AddComponent<MashAnimatorTrigger>().TriggerName = "Disabled";
    }

    private void canBuy(ResourceCost price)
    {
        
        button.enabled = true;
        priceTag.SetActive(true);
        animator.SetBool("nomoney", false);
        animator.gameObject.AddComponent<MashAnimatorTrigger>().TriggerName = "Normal";
        UTILS.DisplayCostInFrame(priceTag, price);
    }

    /// <summary>
    /// Not clickable, since choosing the income that is already chosen would change nothing.
    /// </summary>
    private void ownedAndSelected()
    {
        button.enabled = false;
        priceTag.SetActive(false);

        animator.gameObject.AddComponent<MashAnimatorTrigger>().TriggerName = "owned";
    }

    /// <summary>
    /// Clickable: OnTouch then makes this slot the chosen income for its level.
    /// </summary>
    private void ownedButNotSelected()
    {
        button.enabled = true;
        priceTag.SetActive(false);

        animator.gameObject.AddComponent<MashAnimatorTrigger>().TriggerName = "NotSelected";
    }
    /// <summary>
    /// On another player's planet the slot is display-only and shows only whether the owner chose
    /// it.
    /// </summary>
    private void displayForEnemy()
    {
        button.enabled = false;
        priceTag.SetActive(false);
        if (currPlanet.IsItIncomeChosen(level, ID))
        {
            animator.gameObject.AddComponent<MashAnimatorTrigger>().TriggerName = "owned";
            return;
        }
        animator.gameObject.AddComponent<MashAnimatorTrigger>().TriggerName = "Disabled";
    }
    public void updateDisplay()
    {
        Player clientPlayer = PlayerManager.Instance.ActivePlayer;
        button = GetComponent<Button>();
        // On a planet owned by another player, the button is display-only.
        if(currPlanet.Owner != null && currPlanet.Owner != clientPlayer)
        {
            displayForEnemy();
            return;
        }
        

        if (currPlanet.Owner == null)
        {
            // On an unowned planet only level 0 can be bought, as colonization. The checks run in
            // order: affordable, allowed but too expensive, unreachable, and otherwise treated as
            // missing tech.
            if (level == 0)
            {
                if (currPlanet.CanColonize(clientPlayer))
                {
                    canBuy(GAMEPLAY_VARIABLES.GET_COLONIZE_COST(clientPlayer));
                }
                else if (currPlanet.CouldColonize(clientPlayer))
                {
                    moneyDisable(GAMEPLAY_VARIABLES.GET_COLONIZE_COST(clientPlayer));
                }
                else if(!currPlanet.CanBeReachedBy(clientPlayer))
                {
                    fullyDisable();
                }
                else
                {
                    techDisable();
                }
            }
            else
            {
                fullyDisable();
            }
        }
        else
        {
            if (currPlanet.IsItIncomeChosen(level, ID))
            {
                ownedAndSelected();
            }
            else
            {
                // For example, with CurrentPopulation 2, levels 0 and 1 are populated and
                // switchable, level 2 is the next population to buy, and levels 3 and up are
                // locked.
                if (level < currPlanet.DynamicData.CurrentPopulation)
                {
                    if (!currPlanet.HasTechForThisSlot(level, ID, clientPlayer))
                    {
                        techDisable();
                        return;
                    }
                    ownedButNotSelected();
                }
                else if (level == currPlanet.DynamicData.CurrentPopulation)
                {
                    if (!currPlanet.HasTechForThisSlot(level, ID, clientPlayer))
                    {
                        techDisable();
                        return;
                    }
                    if (!currPlanet.OwnerHasResourceToAddPop())
                    {
                        moneyDisable(GAMEPLAY_VARIABLES.GET_ADD_POP_COST(clientPlayer, currPlanet));
                        return;
                    }
                    canBuy(GAMEPLAY_VARIABLES.GET_ADD_POP_COST(clientPlayer,currPlanet));
                }
                else if (level > currPlanet.DynamicData.CurrentPopulation)
                {
                    fullyDisable();
                }
                else
                {
                    Debug.Log("income button in the 4th dimension");
                    fullyDisable();
                }
            }
            
        }  
    }



    /// <summary>
    /// Picks its action from the same ownership and level tests as updateDisplay, but does not
    /// recheck tech or funds itself.
    /// </summary>
    public void OnTouch()
    {
        bool somethingHappened = false;
        if (currPlanet.Owner == null)
        {
            //colonized
            
            currPlanet.Colonize(PlayerManager.Instance.ActivePlayer, false, ID);
            // Colonizing uses this slot's ID, then the game manager's FSM is told that the
            // colonize button was touched.
            PlayMakerGlobals.Instance.Variables.GetFsmGameObject("GAME MANAGER").Value.GetComponent<PlayMakerFSM>().SendEvent("TOUCH COLONIZE BUTTON");
            somethingHappened = true;

        } else if (level == currPlanet.DynamicData.CurrentPopulation)
        {
            //add pop
            if (currPlanet.AddPop(ID))
            {
                somethingHappened = true;
            }
            else
            {
                // When AddPop fails, only the error sound plays and nothing is redrawn.
                SoundManager.Instance.PlayErrorSound();
            }

        }
        else
        {
            //change income
            currPlanet.DynamicData.IncomesChosen[level] = ID;
            currPlanet.UpdateProductionDisplay();
            currPlanet.Owner.IncomeChanged();
            somethingHappened = true;
        }

        if (somethingHappened)
        {
            SoundManager.Instance.PlaySound(SFX_SuccessfulSlotOpened);

            // Every slot is redrawn, because one change in population, chosen income or funds can
            // change the state of other slots.
            foreach (IncomeButton ib in GameObject.FindObjectsOfType<IncomeButton>())
            {
                ib.updateDisplay();
            }

            foreach (PopLevelLayout popLevel in GameObject.FindObjectsOfType<PopLevelLayout>())
            {
                popLevel.updateLinksColor();
            }

            // FindObjectOfType returns null if there is no active ShipyardLayout in the scene.
            GameObject.FindObjectOfType<ShipyardLayout>().RefreshAll();
        }
    }
}

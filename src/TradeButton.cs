/*
 * Fixed trade of Cost for Gain. setup, run on enable, shows both amounts and makes the button
 * clickable only when the player can afford Cost. OnTouch pays, receives, signals the income
 * change and reruns setup on every active TradeButton so each reflects the new stock.
 */
using UnityEngine;
using UnityEngine.UI;


public class TradeButton : MonoBehaviour {

    public ResourceCost Cost;
    public ResourceCost Gain;

    public GameObject CostFrame;
    public GameObject GainFrame;

    /// <summary>
    /// With the CLONE tech, a material-for-happiness trade costs 1 material; the Cost field itself
    /// is replaced, so the new price also holds for later calls.
    /// </summary>
    public void setup()
    {
        //Clone tech manipulate information
        if (PlayerManager.Instance.ActivePlayer.HasTech("CLONE") && Cost.Type == ResourceType.Material && Gain.Type == ResourceType.Happiness)
            Cost = new ResourceCost() { Cost = 1, Type = ResourceType.Material };


        //display possible or not, and the price
        GetComponent<Button>().interactable = PlayerManager.Instance.ActivePlayer.CanAffordThis(Cost);

        UTILS.DisplayCostInFrame(CostFrame, Cost);
        UTILS.DisplayCostInFrame(GainFrame, Gain);
    }

    

    private void OnEnable(){
        setup();
    }
	
    public void OnTouch() {
        Player p = PlayerManager.Instance.ActivePlayer;        
        p.ConsumeResource(Cost);
        p.GetResource(Gain);

        p.IncomeChanged();


        //We refresh the other buttons 
        foreach (TradeButton b in FindObjectsOfType<TradeButton>()) {
            // FindObjectsOfType returns only active objects, so hidden trade buttons are updated
            // when their OnEnable runs.
            b.setup();
        }
    }
}

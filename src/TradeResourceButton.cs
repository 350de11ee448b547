/*
 * One button in a group of siblings that picks the resource type to sell (IsToSell) or to buy.
 * Selecting one clears the others under the same parent and passes the choice to
 * TradeScreenManager.
 */
using UnityEngine;

public class TradeResourceButton : MonoBehaviour {

    public bool IsToSell = true;

    public bool IsSelected;

    public ResourceType Type;

    private void OnEnable()
    {

        UnSelect();
        
        // On enable, the button preselects itself when its Type matches what HasMostOrLeastOf
        // returns for its side.
        if (PlayerManager.Instance.ActivePlayer != null && PlayerManager.Instance.ActivePlayer.HasMostOrLeastOf(IsToSell) == Type)
        {
                //By default, this select the corresponding type of resource
                OnTouch();
        }
    }

    public void UnSelect()
    {
        IsSelected = false;
    }

    public void OnTouch()
    {


       // The sibling list includes this button, so every button is cleared before this one is
       // marked.
       foreach (TradeResourceButton button in transform.parent.GetComponentsInChildren<TradeResourceButton>()){
           button.UnSelect();
        }

        IsSelected = true;

        // The button stays marked as selected even when the manager is missing and nothing is
        // sent.
        if(TradeScreenManager.Instance == null)
        {
            Debug.LogWarning("Trade resource button trying to communicate to TradeScreenManager but the latter is not init... ResourceButtons gameobject shoud be deactivated by default!");
            return;
        }
        TradeScreenManager.Instance.SetResourceToTrade(IsToSell,Type);
    }
}

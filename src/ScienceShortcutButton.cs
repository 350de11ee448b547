using UnityEngine;
using HutongGames.PlayMaker;
public class ScienceShortcutButton : MonoBehaviour
{
    public PlayMakerFSM FLOW;

    /// <summary>
    /// The focus tech must be set before the event fires so the science window can read it when it
    /// opens.
    /// </summary>
    public void OnTouch()
    {
        //If the Button is Inside an IncomeButton, sets the TechToUnlock to focus on the window 
        if(transform.parent.GetComponent<IncomeButton>() != null)
        {
            WorldSciencePopupLayout.TechToFocus = transform.parent.GetComponent<IncomeButton>().res.TechToUnlock;
        }

        FLOW.SendEvent("TOUCH SCIENCE BUTTON");
    }

}

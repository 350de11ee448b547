/*
 * Passes a touch to the shared ChangePlanetManager to step to the next or previous owned planet.
 */
using UnityEngine;

public class ChangePlanetButton : MonoBehaviour {

    /// <summary>
    /// True steps forward in the owned-planet list, false steps back.
    /// </summary>
    public bool IsRight ;
   
    public void OnTouch() {
         ChangePlanetManager.Instance.ChangePlanet(IsRight);
       
    }

    
}

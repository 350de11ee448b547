/*
 * Holds the list containers and model objects for a planet popup's population and job entries;
 * SetupPops takes the planet whose current population it loops over.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlanetPopupSetup : MonoBehaviour
{
    //specific to the planet popup script
    public GameObject PopList;
    public GameObject PopModel;
    public GameObject JobList;
    public GameObject JobModel;
    
    public void SetupPops(Planet planet)
    {
        for (int i = 0; i < planet.DynamicData.CurrentPopulation; i++)
        {
        }
    }
    
}

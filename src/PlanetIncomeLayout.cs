/*
 * Shows one PopLevelLayout for each income level of the planet in FLOW's "CURRENT PLANET"
 * variable, refreshing when enabled or when refresh is called. If no planet is set, it logs a
 * message and disables itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlanetIncomeLayout : MonoBehaviour
{
    public GameObject[] PopLevels;

    //configs
    public PlayMakerFSM FLOW;


    private void OnEnable()
    {
        refresh();
    }

    public void refresh()
    {
        GameObject planetGO = FLOW.FsmVariables.GetFsmGameObject("CURRENT PLANET").Value;
        if (planetGO == null)
        {
            Debug.Log("no planet for planet income layout...");
            gameObject.SetActive(false);
        }
        else
        {
            Planet currPlanet = planetGO.GetComponent<Planet>();

            for (int i = 0; i < PopLevels.Length; i ++)
            {
                // For example, with 3 incomes and 5 PopLevels, indices 0 to 2 are set up and 3 and
                // 4 are hidden; incomes past PopLevels.Length get no slot.
                if (i > currPlanet.DynamicData.Incomes.Count - 1)
                {
                    PopLevels[i].SetActive(false);
                }
                else
                {
                    GameObject levelGO = PopLevels[i];
                    levelGO.GetComponent<PopLevelLayout>().Setup(currPlanet, i);
                    levelGO.SetActive(true);
                }
            }
        }
    }
}

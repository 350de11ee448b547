/*
 * Builds the tech tree screen on each enable: one cloned row per rank from 0 to GetMaxRank
 * inclusive, each filled with a cloned "ITEM" per tech at that rank. Title and description come
 * from localization keys "TECH_NAME/" and "TECH_DESC/" followed by the tech name, and each item's
 * BuyTechButton gets its tech. OnDisable destroys the rows, so the next enable rebuilds them from
 * current data.
 */
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;

public class ScienceScreenLayout : MonoBehaviour {

    public GameObject TechLevelTemplate;
    private List<GameObject> Items;
    

  
    private void OnEnable()
    {
        // The template stays hidden; only its clones are shown.
        TechLevelTemplate.SetActive(false);
        Items = new List<GameObject>();
        Player p = PlayerManager.Instance.ActivePlayer;

        int maxRank = TechTreeGenerator.Instance.GetMaxRank();



        for (int i = 0; i <= maxRank; i++)
        {

            GameObject go = Instantiate(TechLevelTemplate, TechLevelTemplate.transform.parent);
            go.SetActive(true);
            GameObject itemTemplate = go.transform.Find("ITEM").gameObject;
            // The ITEM inside each new row is itself a template and stays hidden.
            itemTemplate.SetActive(false);

            int index = 0;

            foreach (LinkedTech linkedTech in TechTreeGenerator.Instance.GetTechsAtRank(i))
            {
                var itemGO = Instantiate(itemTemplate, itemTemplate.transform.parent);
                itemGO.transform.Find("Title").GetComponent<Text>().text =LocalizationManager.GetTranslation("TECH_NAME/" + linkedTech.tech.Name);
                itemGO.transform.Find("Description").GetComponent<Text>().text = LocalizationManager.GetTranslation("TECH_DESC/" + linkedTech.tech.Name);
                itemGO.SetActive(true);
                // Places the items at the top of the row in tech order, ahead of the hidden ITEM
                // template.
                itemGO.transform.SetSiblingIndex(index);
                index++;

                itemGO.GetComponent<BuyTechButton>().tech = linkedTech.tech;
            }

            // Only the row objects are tracked; their tech items are destroyed along with them.
            Items.Add(go);

        }




   

    }


    /// <summary>
    /// Returns Vector3.zero when no entry in Items has a BuyTechButton for the given tech.
    /// </summary>
    Vector3 GetItemPosition(Tech tech)
    {
        foreach (var item in Items)
        {
            if (item.GetComponent<BuyTechButton>() != null)
                if(item.GetComponent<BuyTechButton>().tech == tech)
                {
                    return item.transform.position;
                }

        }
        return Vector3.zero;
    }


    private void OnDisable()
    {

        foreach (var item in Items)
        {
            Destroy(item);
        }
        
    }
}

/*
 * Shows one fight phase of a fleet as a row of weapon icons with their summed damage, and plays
 * its highlight when that phase fires. Setup can run again on the same block: it destroys the
 * icons it made before and builds new ones from weaponTemplate.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FightScreenPhaseBlock : MonoBehaviour
{
    public GameObject weaponTemplate;
    public Text TotalText;
    public GameObject TotalTextHolder;

    private List<GameObject> items;

    public Animator animator;
    private int _step;


    public void Setup(Fleet f,int step)
    {

        if (items!=null)
        {
            foreach  (GameObject go in items)
            {
                DestroyImmediate(go);
            }
        }
        items = new List<GameObject>();

        // The template itself stays hidden. Only the clones are shown, and each one is placed
        // under the template's parent.
        weaponTemplate.SetActive(false);

        List<ShipModule> Modules;



        Modules =  f.GetWeaponsAtPhase(step);
        int totalDamage = 0;

        foreach (ShipModule sm in Modules)
            {
                GameObject go = Instantiate(weaponTemplate,weaponTemplate.transform.parent);
                go.SetActive(true);
                go.GetComponent<Image>().sprite = sm.Icon;
                items.Add(go);

                totalDamage += sm.Damages;
            

            }

        // A phase with no damage is marked inactive in the animator and hides its total.
        if(totalDamage>0)
        {
            animator.SetBool("ActivePhase",true);
        }
        else
        {
            animator.SetBool("ActivePhase",false);

        }
        _step = step;


        if (totalDamage == 0)
        {
            TotalTextHolder.SetActive(false);
        }
        else
        {
            TotalText.text = totalDamage.ToString();
        }
    }


    public void phaseOn()
    {
        animator.SetTrigger("CurrentPhase");
    }
    
}

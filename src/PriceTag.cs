/*
 * Shows one resource cost as an icon prefab with a number. Setup hides the frame's own Image,
 * creates the prefab for the cost's type the first time it runs, and writes the amount into that
 * prefab's text child.
 */
using UnityEngine;
using UnityEngine.UI;

public class PriceTag : MonoBehaviour {

    public GameObject MatPrefab;
    public GameObject SciPrefab;
    public GameObject HapPrefab;

    private GameObject currGo;

    public string TextName = "Text";

    public void Setup(ResourceCost resourceCost) {

        //Because it's a frame, it should not have an image on the same GO
        if(GetComponent<Image>() != null)
        {
            GetComponent<Image>().enabled = false;
        }

        //Instanciates the icons
        if(currGo == null)
        {
            // Happiness picks HapPrefab, Material picks MatPrefab, and any other type falls back
            // to SciPrefab.
            GameObject p = resourceCost.Type == ResourceType.Happiness ? HapPrefab : resourceCost.Type == ResourceType.Material ? MatPrefab : SciPrefab;
            currGo = Instantiate(p, transform);
            currGo.transform.position = transform.position;
        }
        
        // The text must sit on a direct child named TextName, since Transform.Find with a plain
        // name searches only direct children.
        currGo.transform.Find(TextName).gameObject.GetComponent<Text>().text = resourceCost.Cost.ToString();
    }

    
}

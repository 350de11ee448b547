/*
 * Shows material, science and happiness amounts by setting how many images each of three canvas
 * objects shows. A null info shows zero of each, so a reward without a resource can be passed
 * straight in.
 */
using UnityEngine;

public class MixedResourceFrame : MonoBehaviour
{
    //config
    public GameObject mat;
    public GameObject sci;
    public GameObject hap;

    public void displayTexts(MixedResourcesInfo info)
    {
        if(info == null)
        {
            UTILS.SetCountOfCanvasImage(mat, 0);
            UTILS.SetCountOfCanvasImage(sci, 0);
            UTILS.SetCountOfCanvasImage(hap, 0);
        }
        else
        {
            UTILS.SetCountOfCanvasImage(mat, info.Material);
            UTILS.SetCountOfCanvasImage(sci, info.Science);
            UTILS.SetCountOfCanvasImage(hap, info.Happiness);
        }
    }
}

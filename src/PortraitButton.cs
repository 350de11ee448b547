/*
 * Shows one fleet's portrait as a button. Setup fills in the sprite, the action point count and
 * the pilot letter, and greys the portrait when no action points are left. OnTouch hands the fleet
 * over to the PlayMaker flow.
 */
using UnityEngine;
using UnityEngine.UI;

public class PortraitButton : MonoBehaviour
{

    public Fleet AttachedFleet;
    public PlayMakerFSM FLOW;
    public GameObject Visual;
    public GameObject APModel;
    public Text IdText;
    public Animator animator;
    private Material mat;
    public void OnTouch()
    {

        // The global LAST TOUCHED variable is set before the event is sent so the flow can read
        // which fleet was touched.
        PlayMakerGlobals.Instance.Variables.GetFsmGameObject("LAST TOUCHED").Value = AttachedFleet.gameObject;
        FLOW.SendEvent("TOUCH PORTRAIT");

    }

    public void Setup(Fleet fleet)
    {
        Image im = Visual.GetComponent<Image>();
        im.sprite = fleet.Owner.GetPortraitSpriteForFleet(fleet);
        mat = Instantiate(im.material);
        im.material = mat;
        // Each button gets its own material copy so greying one portrait leaves the shared
        // material alone; the copy goes with the button.
        im.material.SetFloat("_GrayscaleAmount", (fleet.ActionPoints > 0) ? 0 : 1);
        AttachedFleet = fleet;
        UTILS.SetCountOfCanvasImage(APModel, fleet.ActionPoints);

        if (fleet.ActionPoints == 0)
        {
            animator.SetTrigger("Disabled");
        }

        // PilotId counts up from 'A', so 0 shows A and 2 shows C.
        IdText.text = ((char)('A' + fleet.PilotId)).ToString();

    }

    private void OnDestroy()
    {
        if (mat != null) Destroy(mat);
    }

    public void OnAttachedFleetSelected()
    {
        animator.SetTrigger("Pressed");
    }

}

/*
 * Sends its slot's module to DetailInterfaceLayout.Instance so the module's description is shown,
 * both on click and on each frame the mouse is over the object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DetailModuleButton : MonoBehaviour
{
    public ShipModule Module;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(onTouch);
    }

    private void onTouch()
    {
        sendInfoToDetailLayout();
    }

    private void OnMouseOver()
    {
        sendInfoToDetailLayout();
    }

    private void sendInfoToDetailLayout()
    {
        // Empty slots, which Refresh sets to null, leave the current description unchanged.
        if(Module == null)
        {
            return;
        }
        DetailInterfaceLayout.Instance.ChangeModuleDescription(Module);
    }
}

/*
 * Lets the active player pick a construction from a row of toggle buttons and then build it by
 * touching one of their own planets. OnEnable rebuilds the buttons from a hidden template, one per
 * available construction. ChoseConstruction records the picked button and switches the others off.
 * Update then raycasts each touch looking for a planet. After every build all buttons are
 * refreshed, and the choice is dropped once the player cannot afford another one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ConstructionInterface : MonoBehaviour
{
    /// <summary>
    /// Null means no construction is picked, and Update ignores touches while it stays null.
    /// </summary>
    [HideInInspector]
    public ConstructionChoseButton chosenButton;

    public GameObject optionTemplate;

    /// <summary>
    /// Clones made by the last OnEnable, kept so the next OnEnable can destroy them before it
    /// builds new ones.
    /// </summary>
    private List<GameObject> items;

    private void Update()
    {
        if (chosenButton != null && UTILS.IS_TOUCHED())
        {
            // A raycast with a zero direction only tests the point itself, so it returns the 2D
            // collider under the cursor.
            Vector3 wPos = Camera.main.ScreenToWorldPoint(UTILS.GET_CURSOR_POSITION());
            RaycastHit2D _hit = Physics2D.Raycast(wPos, Vector2.zero);
            if (_hit.collider != null)
            {
                GameObject touchedObject = _hit.collider.gameObject;
                // Touches on planets owned by anyone else, or on objects without a Planet, do
                // nothing.
                if ((touchedObject.GetComponent<Planet>() != null) && (touchedObject.GetComponent<Planet>().Owner == PlayerManager.Instance.ActivePlayer))
                {
                    PlayerManager.Instance.ActivePlayer.ConstructThis(chosenButton.construction, touchedObject.GetComponent<Planet>());
                    foreach (ConstructionChoseButton ccb in Object.FindObjectsOfType<ConstructionChoseButton>())
                    {
                        ccb.Refresh();
                    }

                    // The cost is checked again after building, so repeated touches stop once
                    // funds run out; clearing chosenButton also stops Update from building again.
                    if (!PlayerManager.Instance.ActivePlayer.CanAffordThis(chosenButton.construction.GetCost()))
                    {
                        chosenButton.off();
                        chosenButton = null;
                    }
                }

            }
        }
    }

    private void OnEnable()
    {
        chosenButton = null;
        if (items != null)
        {
            foreach (GameObject go in items)
            {
                Destroy(go);
            }
        }

        items = new List<GameObject>();
        // The template is hidden so it never shows as an option itself; each clone is activated on
        // its own.
        optionTemplate.SetActive(false);

        foreach (Construction c in PlayerManager.Instance.ActivePlayer.GetAvailableConstruction())
        {
            GameObject newButton = Instantiate(optionTemplate, optionTemplate.transform.parent);
            ConstructionChoseButton ccb = newButton.GetComponent<ConstructionChoseButton>();
            ccb.Setup(c);
            items.Add(newButton);
            newButton.SetActive(true);
            // chosenButton was cleared at the start of OnEnable, so the toggle is switched on only
            // while no button is recorded as chosen.
            if (chosenButton == null)
            {
                ccb.GetComponent<Toggle>().isOn = true;
            }
        }
    }

    public void ChoseConstruction(ConstructionChoseButton c)
    {
        chosenButton = c;

        // FindObjectsOfType searches every active ConstructionChoseButton in the scene, not just
        // this panel's items.
        foreach (ConstructionChoseButton ccb in Object.FindObjectsOfType<ConstructionChoseButton>())
        {
            if (ccb != c)
            {
                ccb.off();
            }
        }
    }
}

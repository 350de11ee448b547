/*
 * Holds the shared presentation base for board pieces. Ownable tints an ownership sign, an
 * optional second sign and an optional logo with the owner race's colours. With no owner it makes
 * the signs transparent and hides the logo. Highlightable adds a highlight object that is hidden
 * on Start. GalaxyFleetVisual holds the references a fleet copies from its instantiated prefab.
 */
using Homebrew;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GalaxyFleetVisual : MonoBehaviour
{
    public GameObject Highlight;
    public GameObject Ownership;
    public SpriteRenderer ShipSprite;
}

public class Highlightable : Ownable
{
    [Foldout("Highlightable",false)]
    public GameObject highlight;
    protected override void Start()
    {
        // The highlight must be assigned by Start, since no null check is made here.
        highlight.SetActive(false);
    }
    public void Highlight()
    {
        highlight.SetActive(true);
    }
    public void Unhighlight()
    {
        if(highlight != null)
            highlight.SetActive(false);
    }
}

public class Ownable : MonoBehaviour
{
    [Foldout("Ownable", true)]
    public Player Owner;

    public GameObject OwnershipSign;
    public Image OwnershipSignB;

    public GameObject OwnershipLogo;

    protected virtual void Start()
    {
        
    }

    public virtual void SetOwnershipSign()
    {
        // OwnershipSign must carry a SpriteRenderer.
        SpriteRenderer sign = OwnershipSign.GetComponent<SpriteRenderer>();


        if (Owner == null)
        {
            // Fully transparent colour hides the sign for unowned objects.
            sign.color = new Color(0, 0, 0, 0);
            if (OwnershipSignB != null)
            {
                OwnershipSignB.color = new Color(0, 0, 0, 0);
            }
        }
        else
        {
            sign.color = Owner.playerInfo.ChosenRace.ColorA;
            if (OwnershipSignB != null)
            {
                OwnershipSignB.color = Owner.playerInfo.ChosenRace.ColorC;
            }
        }


        if (OwnershipLogo != null && Owner != null)
        {
            OwnershipLogo.GetComponent<SpriteRenderer>().sprite = Owner.playerInfo.ChosenRace.Logo;
            OwnershipLogo.GetComponent<SpriteRenderer>().color = Owner.playerInfo.ChosenRace.ColorC;
            OwnershipLogo.GetComponent<SpriteRenderer>().enabled = true;
        }
        else
        {
            if (OwnershipLogo != null)
                OwnershipLogo.GetComponent<SpriteRenderer>().enabled = false;
        }
    }
}

/*
 * Builds a horizontal strip of unlock panels, one per Unlockable, and animates a slider that fills
 * up to the player's saved rank while the strip scrolls with it. Start sizes the slider and hitbox
 * to BlockWidth per unlockable, clones a hidden template panel for each unlockable and reads the
 * rank. Update then raises the slider by fillSpeed per second until it reaches that rank.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using TMPro;
using static Unlockable;

public class UnlocksJauge : MonoBehaviour
{
    public int BlockWidth = 400;
    public Unlockable[] Unlockables; 
    public GameObject PanelTemplate;
    public Slider Jauge;
    public Image hitbox;
    public ScrollRect pan;
    public float fillSpeed = 1;


    private float playerRank;
    private RectTransform panPos;

    void Start ()
    {
        // With BlockWidth 400 and 5 unlockables, the slider is 2000 wide.
        Jauge.GetComponent<RectTransform>().sizeDelta = new Vector2(BlockWidth * Unlockables.Length, 15f);

        // The template stays inactive and serves only as the source of the clones, which share its
        // parent.
        PanelTemplate.SetActive(false);
        foreach (Unlockable unlock in Unlockables) {
            GameObject panel = Instantiate(PanelTemplate, PanelTemplate.transform.parent);
            
            //set member vars from unlockable
            populatePanelWithUnlockable(panel, unlock); 

            panel.SetActive(true);
        }

        playerRank = MetagameManager.GetPlayerRank();
        hitbox.GetComponent<RectTransform>().sizeDelta = new Vector2(BlockWidth * Unlockables.Length, 210f);

        panPos=pan.GetComponent<RectTransform>();
        Jauge.value = 0;
    }

    private void populatePanelWithUnlockable(GameObject panel, Unlockable u)
    {
        Image icon = panel.transform.Find("Image").GetComponent<Image>();
        Text typeText = panel.transform.Find("Text").GetComponent<Text>();
        Image panelBG = panel.GetComponent<Image>();

        //deal with None type
        if (u.Type == UnlockableType.None )
        {
            icon.sprite = null;
            panelBG.sprite = null;
            icon.enabled = false;
            panelBG.enabled = false;
            typeText.text = "";
            return;
        }
        //setup icon
        if (u.Icon==null) icon.enabled = false;
        else icon.sprite = u.Icon;

        string typeString = "";
        // MessageOnly looks up its text directly from the name; any type not listed keeps an empty
        // label.
        switch (u.Type)
        {
            case UnlockableType.Faction:
                typeString = I2.Loc.LocalizationManager.GetTranslation("UI/FACTION") + " " + I2.Loc.LocalizationManager.GetTranslation("FACTION_NAME/" + u.Name);
                break;

            case UnlockableType.Modifier:
                typeString = I2.Loc.LocalizationManager.GetTranslation("UI/MODIFIER") + " " + I2.Loc.LocalizationManager.GetTranslation("MOD_NAME/" + u.Name);
                break;

            case UnlockableType.NewTechs:
                typeString = I2.Loc.LocalizationManager.GetTranslation("UI/TECHRANK");
                break;
            case UnlockableType.MessageOnly:
                typeString = I2.Loc.LocalizationManager.GetTranslation("UI/" + u.Name);
                break;
        }

        typeText.text = typeString;
    }

    void Update ()
    {
        // Each frame adds fillSpeed times the frame time until the value reaches the rank.
        if (playerRank>Jauge.value)
        {
            Jauge.value += Time.deltaTime*fillSpeed;
            // Shifts the strip left in proportion to the slider value so that the panels scroll
            // along with the fill.
            panPos.localPosition = new Vector3(-Jauge.value * BlockWidth * 2.06f, panPos.localPosition.y, panPos.localPosition.z);
        }
    }
}

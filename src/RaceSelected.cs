/*
 * Drives the faction detail panel. It holds the selected race and redraws the portrait, colors,
 * localized title and description, ship sprites, three star slots and perk bullet points whenever
 * the race changes. It registers itself as Instance on enable and, when a PlayerManager exists,
 * takes the first player's race. RaceButton, RandomizeCusto and EndCustomGameButton use Instance
 * to select, randomize or read the race.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RaceSelected : MonoBehaviour
{
    public static RaceSelected Instance;


    public Race SelectedRace;
    public Image Portrait;

    public Image[] Ships;

    public Text Title;
    public Text Description;

    public GameObject starTemplate;

    /// <summary>
    /// Star and perk clones from the last redraw, destroyed before the next redraw.
    /// </summary>
    private List<GameObject> items;

    public GameObject FactionPerkTemplate;


    private void OnEnable()
    {
        Instance = this;


        // Without a PlayerManager, the race already held in SelectedRace is kept.
        if (PlayerManager.Instance != null)
        {
            SelectedRace = (Race)PlayerManager.Instance.players[0].playerInfo.ChosenRace;
        }

        updateAccordingToRace();
    }

    private void updateAccordingToRace()
    {
        Portrait.sprite = SelectedRace.CustomGameScreenBigPortrait;
        // Resizes the image to fit the new sprite.
        Portrait.SetNativeSize();

        foreach (var colorme in GetComponentsInChildren<ColorMeAccordingToRace>())
        {
            colorme.colorAccordingToRace(SelectedRace);
        }

        Title.text = I2.Loc.LocalizationManager.GetTranslation("FACTION_NAME/"+SelectedRace.Name);
        Description.text = I2.Loc.LocalizationManager.GetTranslation("FACTION_DESC/"+SelectedRace.Name);

        // Every ship image shows the sprite of the race's first fleet prefab, so the race needs at
        // least one fleet.
        Sprite fighter = SelectedRace.Fleets[0].GalaxyPrefab.GetComponent<GalaxyFleetVisual>().ShipSprite.sprite;

        foreach (var ship in Ships)
        {
            ship.sprite = fighter;
        }

        if (items != null)
        {
            foreach (var item in items)
            {
                // DestroyImmediate removes old clones at once, before new ones are added under the
                // same parents.
                DestroyImmediate(item);
            }
        }

        items = new List<GameObject>();

        int starsToShow = MetagameManager.GetStarsForFaction(SelectedRace.Name);

        // The template is active only while it is cloned, then hidden, so just the clones are
        // visible.
        starTemplate.SetActive(true);

        for (int i = 0 ; i < 3; i ++)
        {
            GameObject obj = Instantiate(starTemplate, starTemplate.transform.parent);
            // Slot i is lit when the earned count exceeds i, so two stars light slots 0 and 1.
            obj.GetComponent<TogglableSprite>().Toggle(starsToShow > i);
            obj.SetActive(true);
            items.Add(obj);
        }

        starTemplate.SetActive(false);


        //FACTION PERK BULLET POINTS

        foreach (var perk in SelectedRace.CustomScreenBulletPoints)
        {
            GameObject obj = Instantiate(FactionPerkTemplate, FactionPerkTemplate.transform.parent);
            obj.transform.Find("Icon").GetComponent<Image>().sprite = perk.Icon;
            obj.transform.Find("Text").GetComponent<Text>().text = I2.Loc.LocalizationManager.GetTranslation("FACTIONPERK/"+ perk.DescId);
            obj.transform.Find("Text").GetComponent<Text>().color = SelectedRace.ColorA;
            obj.SetActive(true);

            items.Add(obj);
        }


        // Hiding the template after cloning leaves exactly one visible copy per perk.
        FactionPerkTemplate.SetActive(false);
    }

    public void SelectRace(Race race)
    {
        SelectedRace = race;
        updateAccordingToRace();
    }

    public void Randomize()
    {
        // Picks from the rank-filtered candidates built by RaceSelector; integer Range excludes
        // its upper bound.
        SelectedRace = RaceSelector.Instance.CandidateFactions[Random.Range(0, RaceSelector.Instance.CandidateFactions.Count)];
        updateAccordingToRace();
    }
}

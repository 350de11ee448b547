/*
 * Shows one race's color, portrait and earned stars, and passes that race to RaceSelected when
 * touched.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaceButton : MonoBehaviour
{
    [HideInInspector]
    public Race race;

    public Image Frame;
    public Text Title;
    public GameObject starTemplate;
    public Image illu;

    public void setup(Race race)
    {
        this.race = race;
        Frame.color = race.ColorC;
        illu.sprite = race.FightPortrait;

        // The template is cloned once per earned star and then hidden, so only the clones show.
        int stars = MetagameManager.GetStarsForFaction(race.Name);
        for ( int i = 0 ; i < stars ; i ++)
        {
            Instantiate(starTemplate, starTemplate.transform.parent);
        }

        starTemplate.SetActive(false);
    }

    public void OnTouch()
    {
        RaceSelected.Instance.SelectRace(race);
    }

}

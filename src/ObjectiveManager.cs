/*
 * Tracks in-match scoring for every player and drives the score display. Gameplay events call the
 * On... handlers, which pass a small base value to Score; Score multiplies it by ten and adds it
 * to the player's CurrentScore. For the active user player, Score also updates the score text,
 * spawns a floating "+N" label, fills the gauge, plays a sound when the star level changes and
 * unlocks cloud achievements at three stars. The gauge fill divides by the maxScore that OnEnable
 * sets. FleetData, at the end, is a serializable snapshot of a fleet's state.
 */
using Homebrew;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;
using CloudOnce;
using System;

public class ObjectiveManager : MonoBehaviour {

    /// <summary>
    /// Set in Start to the instance that last started; other code reaches the manager through this
    /// field.
    /// </summary>
    public static ObjectiveManager Instance;

    public Text scoreText;

    public SoundInfo OnStarSound;

    /// <summary>
    /// Each of these arrays is indexed 0 to 2, one entry per star, by OnEnable and updateStars.
    /// </summary>
    [Foldout("Stars", true)]
    public GameObject[] Stars;
    public GameObject[] StarSlots;
    public GameObject[] StarSlotMasks;

    /// <summary>
    /// Pixel length of the gauge; the third star threshold maps to this x position.
    /// </summary>
    public float StarJaugeWidth=346;

    public Sprite lockedStar;
    public Sprite unlockedStar;
    /// <summary>
    /// lockedStar marks a level not reached this game, unlockedStar a level newly reached, and
    /// previouslyUnlockedStar a level reached this game that the faction's saved record already
    /// held.
    /// </summary>
    public Sprite previouslyUnlockedStar;

    public Image scoreFillImage;

    public GameObject scoreFeedback;

    /// <summary>
    /// Score of the third star threshold, set in OnEnable; the fill bar shows CurrentScore divided
    /// by this.
    /// </summary>
    int maxScore = 0;

    /// <summary>
    /// Every base score passed to Score is multiplied by this, so Score(2, ...) adds 20 points.
    /// </summary>
    private int multiplier = 10;

    void Start()
    {
        Instance = this;
    }

    void OnEnable()
    {
        // With no active player there is no faction or score to show, so the layout and stars stay
        // as they were.
        if (PlayerManager.Instance.ActivePlayer == null)
            return;

        //look for already unlocked stars
        int previouslyUnlocked = MetagameManager.GetStarsForFaction(PlayerManager.Instance.ActivePlayer.playerInfo.ChosenRace.Name);
        int[] starScoreThresholds = GAMEPLAY_VARIABLES.GET_STAR_SCORES(PlayerManager.Instance.MaxTurnCount);
        // The third star's score is the full gauge length, so it sets the scale for all three
        // markers.
        maxScore = starScoreThresholds[2];

        for (int i = 0; i < 3; i++)
        {
            // With thresholds 100, 200 and 300 and width 346, the stars land at about 115.3, 230.7
            // and 346.
            float starPosition = (starScoreThresholds[i]) * StarJaugeWidth / maxScore;

            // Only x changes; the slot, its mask and its star each keep their own y.
            StarSlots[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(starPosition, StarSlots[i].GetComponent<RectTransform>().anchoredPosition.y);
            StarSlotMasks[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(starPosition, StarSlotMasks[i].GetComponent<RectTransform>().anchoredPosition.y);
            Stars[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(starPosition, Stars[i].GetComponent<RectTransform>().anchoredPosition.y);
        }

        // Shows stars for the score the player already has when the panel becomes enabled.
        updateStars(PlayerManager.Instance.ActivePlayer.CurrentScore, PlayerManager.Instance.ActivePlayer.playerInfo.ChosenRace.Name);
    }


    //updates the star visuals and returns current star count
    int updateStars(int playerScore, string factionName)
    {
        // currentStars is the level this game's score reaches, and previouslyUnlocked is the
        // faction's saved best from MetagameManager.
        int currentStars = GAMEPLAY_VARIABLES.GET_SCORE_STAR_LEVEL(playerScore, PlayerManager.Instance.MaxTurnCount);
        int previouslyUnlocked = MetagameManager.GetStarsForFaction(factionName);

        for (int i = 0; i < 3; i++)
        {
            Image image = Stars[i].GetComponent<Image>();
            // With currentStars 2 and previouslyUnlocked 1, star 0 gets previouslyUnlockedStar,
            // star 1 gets unlockedStar and star 2 gets lockedStar.
            if (i < currentStars  && i>=previouslyUnlocked)
            {               
                image.sprite = unlockedStar;
            }
            else if (i < currentStars && previouslyUnlocked>i) {
                //already unlocked 
                image.sprite = previouslyUnlockedStar;
            }
            else {
                image.sprite = lockedStar;
            }
            // Resizes the star to the chosen sprite's native size.
            image.SetNativeSize();
            
        }

        // Score compares this with the level from before the points were added.
        return currentStars;
    }

    public void Score(int score, Player player, Vector3 pos)
    {
        // A zero base score changes nothing, so no feedback is shown.
        if (score == 0)
            return;

        // Star level before the points are added; it is compared afterwards to decide whether to
        // play the star sound.
        int previousScoreLevel = GAMEPLAY_VARIABLES.GET_SCORE_STAR_LEVEL(player.CurrentScore, PlayerManager.Instance.MaxTurnCount);

        int delta = (score * multiplier);
        // Points are added for every player, AI included; only the feedback below is limited to
        // the user.
        player.CurrentScore += delta;

        // The display and the achievements react only to the user player who is currently active.
        if (player.IsUserPlayer() && PlayerManager.Instance.ActivePlayer == player)
        {
            //update the jauge 
            scoreText.text = player.CurrentScore.ToString();

            iTween.PunchScale(scoreText.gameObject, new Vector3(0.8f, 0.8f, 0), 0.5f);

            // The label spawns at the event's world position and drifts 3 units up over 0.85
            // seconds.
            GameObject scoreFeedbackInstance = Instantiate(scoreFeedback, pos, Quaternion.identity);

            scoreFeedbackInstance.GetComponent<TextMeshPro>().text = "+" + delta;

            iTween.MoveBy(scoreFeedbackInstance, new Vector3(0, 3, 0), 0.85f);

            //update stars and check for victory achievement
            int newScoreLevel = updateStars(player.CurrentScore, player.playerInfo.ChosenRace.Name);

            // Float division: with maxScore 300 and 150 points, the bar is half full.
            scoreFillImage.fillAmount = (float)player.CurrentScore / (float)maxScore;

            // Plays once for each call in which the star level differs from its level before the
            // points.
            if (previousScoreLevel!=newScoreLevel)
            {
                SoundManager.Instance.PlaySound(OnStarSound);
            }            

            // At three stars this tries to unlock the faction and game-length achievements. It
            // runs again on every later score, and GetAchievementForFaction skips achievements
            // that are already unlocked.
            if (newScoreLevel == 3)
            {
                GetAchievementForFaction(player.playerInfo.ChosenRace.Name, ModifierBank.Instance.GetLengthModName());
            }
        }
    }

    public void OnPlanetExplored(Player player, Planet planet)
    {
        Score(1, player, planet.gameObject.transform.position);
    }

    public void OnPlanetColonized(Player player, Planet planet)
    {
        Score(2, player, planet.gameObject.transform.position);
    }

    public void OnPopAdded(Player player, Planet planet)
    {
        Score(1, player, planet.transform.position);
    }

    public void OnTechUnlocked(Player player, Vector3 techPos, int techRank)
    {
        // Rank 0 techs still score: techRank 2 gives base 3, so 30 points.
        Score(techRank+1, player, techPos);
    }

    public void OnShipDestroyed(Player winner, Vector3 shipPos)
    {
        Score(5, winner, shipPos);
    }

    public void OnSpecialConstruction(Player player, Vector3 planetPos)
    {
        Score(5, player, planetPos);
    }

    public void OnFightParticipationButNotWon(Player player, Vector3 shipPos)
    {
        Score(1, player, shipPos);
    }

    public void GetAchievementForFaction(string factionName, string modName)
    {
        // Nothing is stored when the player isn't signed in, so a later call made after signing in
        // can still unlock the achievements.
        if (!Cloud.IsSignedIn)
            return;

        // A faction name not listed here unlocks no faction achievement, but the length switch
        // below still runs.
        switch (factionName)
        {
            case "Ctulhu":
                // Unlock and Reveal run only while the achievement is still locked.
                if (!Achievements.Ctulhu.IsUnlocked) {
                    Achievements.Ctulhu.Unlock();
                    Achievements.Ctulhu.Reveal();
                }
                break;
            case "Empire":
                if (!Achievements.Empire.IsUnlocked) {
                    Achievements.Empire.Unlock();
                    Achievements.Empire.Reveal();
                }
                break;
            case "Farmers":
                if (!Achievements.Farmers.IsUnlocked) {
                    Achievements.Farmers.Unlock();
                    Achievements.Farmers.Reveal();
                }
                break;
            case "Gitans":
                if (!Achievements.Gitans.IsUnlocked) {
                    Achievements.Gitans.Unlock();
                    Achievements.Gitans.Reveal();
                }
                break;
            case "Nerds":
                if (!Achievements.Nerds.IsUnlocked) {
                    Achievements.Nerds.Unlock();
                    Achievements.Nerds.Reveal();
                }
                break;
            case "Pandaru":
                if (!Achievements.Pandaru.IsUnlocked) {
                    Achievements.Pandaru.Unlock();
                    Achievements.Pandaru.Reveal();
                }
                break;
            case "Pirates":
                if (!Achievements.Pirates.IsUnlocked) {
                    Achievements.Pirates.Unlock();
                    Achievements.Pirates.Reveal();
                }
                break;
            case "PtitGris":
                if (!Achievements.PtitGris.IsUnlocked) {
                    Achievements.PtitGris.Unlock();
                    Achievements.PtitGris.Reveal();
                }
                break;
            case "Replicants":
                if (!Achievements.Replicants.IsUnlocked) {
                    Achievements.Replicants.Unlock();
                    Achievements.Replicants.Reveal();
                }
                break;
        }
        // The name comes from ModifierBank's length modifier; any name not listed unlocks nothing.
        switch (modName)
        {
            case "SHORT":
                if (!Achievements.SHORT.IsUnlocked) {
                    Achievements.SHORT.Unlock();
                    Achievements.SHORT.Reveal();
                }
                break;
            case "LONGPLAY":
                if (!Achievements.LONGPLAY.IsUnlocked) {
                    Achievements.LONGPLAY.Unlock();
                    Achievements.LONGPLAY.Reveal();
                }
                break;
            case "LONGERPLAY":
                if (!Achievements.LONGERPLAY.IsUnlocked) {
                    Achievements.LONGERPLAY.Unlock();
                    Achievements.LONGERPLAY.Reveal();
                }
                break;
            case "LONGEST":
                if (!Achievements.LONGEST.IsUnlocked) {
                    Achievements.LONGEST.Unlock();
                    Achievements.LONGEST.Reveal();
                }
                break;
        }
    }
}

/// <summary>
/// A serializable snapshot of a Fleet, identified by FleetId, that refers to its planet by PlanetId
/// instead of holding the Planet object.
/// </summary>
[System.Serializable]
public class FleetData
{
    public int FleetId;
    public FleetInfo Info;
    public int PlanetId;
    public int CurrentHullPoints;
    public int CurrentActionPoints;
    public List<string> Modules;

    public FleetData(Fleet fleet, int id)
    {
        FleetId = id;
        Info = fleet.Info;
        // Requires the fleet to be on a planet; only that planet's id is stored.
        PlanetId = fleet.CurrentPlanet.DynamicData.PlanetId;
        CurrentHullPoints = fleet.CurrentPV;
        CurrentActionPoints = fleet.ActionPoints;

        Modules = new List<string>();
        foreach(ShipModule sm in fleet.Modules)
        {
            // Empty module slots are kept as empty strings so that each name stays at its slot's
            // index.
            if (sm == null)
                Modules.Add("");
            else
                Modules.Add(sm.Name);
        }
    }

    /// <summary>
    /// Leaves every field at its default, and Modules stays null.
    /// </summary>
    public FleetData()
    {
        
    }
}

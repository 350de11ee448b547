/*
 * Builds the main menu's progression canvas at the scene root, next to a root ES2Init object. The
 * canvas holds a continue button, whose click goes to ContinueGame.OnTouch and whose Info text is
 * handed to that component, plus two rank texts and two objects carrying
 * HideAccordingToPlayerRank, one of them a reset button.
 */
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>The main menu's progression part: continue a saved game, rank-gated entries, rank reset.</summary>
public static partial class Menus
{
    static partial void Progression()
    {
        Obj("ES2Init", (Transform)null, typeof(ES2Init));
        GameObject canvas = Obj("Progression", (Transform)null, typeof(Canvas));

        GameObject cont = Obj("ContinueGame", canvas, typeof(Button));
        ContinueGame continueGame = cont.AddComponent<ContinueGame>();
        continueGame.gameInfoText = Text("Info", cont);
        cont.GetComponent<Button>().onClick.AddListener(continueGame.OnTouch);

        // The rank texts read the recorded rank when the menu opens.
        GameObject rank = Obj("PlayerRank", canvas, typeof(Text));
        rank.AddComponent<PlayerRankText>().text = rank.GetComponent<Text>();
        GameObject science = Obj("ScienceRank", canvas, typeof(Text));
        science.AddComponent<ScienceRankText>().text = science.GetComponent<Text>();
        Obj("UnlockedAtRank1", canvas, typeof(HideAccordingToPlayerRank));
        GameObject reset = Obj("ResetRank", canvas, typeof(Button), typeof(HideAccordingToPlayerRank));
        reset.GetComponent<Button>().onClick.AddListener(reset.AddComponent<ResetPlayerRank>().OnTouch);
        // Only the reset button's needed rank is set here (3); UnlockedAtRank1 keeps the
        // component's default.
        reset.GetComponent<HideAccordingToPlayerRank>().PlayerRankNeeded = 3;
    }
}

/*
 * Lets the active player cycle through the planets they own. On enable it registers itself as the
 * static Instance that the arrow buttons call. The arrows are shown only when the displayed planet
 * belongs to the active player and that player owns at least two planets. ChangePlanet finds the
 * displayed planet's index in the owned list and wraps it around. It then hands the target to the
 * FSM through the global LAST TOUCHED variable and a CHANGE PLANET event.
 */
using UnityEngine;

public class ChangePlanetManager : MonoBehaviour {

    public static ChangePlanetManager Instance;
    private Player player;
    public GameObject LeftArrow, RightArrow;

    void OnEnable() {
        // Set before the early returns, so the arrow buttons can reach this manager even when the
        // arrows are hidden.
        Instance = this;
        player = PlayerManager.Instance.ActivePlayer;
        if (player == null)
        {
            return;
        }

        PlayMakerFSM FLOW = PlayMakerGlobals.Instance.Variables.GetFsmGameObject("GAME MANAGER").Value.GetComponent<PlayMakerFSM>();
        // Arrows are hidden when viewing another player's planet, so the list can only be cycled
        // through from one's own world.
        if (player != ((Planet)FLOW.FsmVariables.GetFsmObject("planetInfo").Value).Owner)
        {
            LeftArrow.SetActive(false);
            RightArrow.SetActive(false);
            return;
        }
        if (player.OwnedPlanets == null || player.OwnedPlanets.Count < 2)
        {
            LeftArrow.SetActive(false);
            RightArrow.SetActive(false);
            return;
        }
        LeftArrow.SetActive(true);
        RightArrow.SetActive(true);
    }

    public void ChangePlanet(bool next)
    {
        if (player == null)
        {
            return;
        }

        PlayMakerFSM FLOW = PlayMakerGlobals.Instance.Variables.GetFsmGameObject("GAME MANAGER").Value.GetComponent<PlayMakerFSM>();
        // If the displayed planet is not in the list, IndexOf gives -1, so stepping forward lands
        // on 0 and stepping back wraps to the last planet.
        int index = player.OwnedPlanets.IndexOf((Planet)FLOW.FsmVariables.GetFsmObject("planetInfo").Value  );
        index += next ? 1 : -1;
        // Wraps at both ends: with 3 planets, index 2 stepping forward becomes 3 and then 0, and
        // index 0 stepping back becomes -1 and then 2.
        if (index < 0)
        {
            index = player.OwnedPlanets.Count - 1;
        }
        if (index >= player.OwnedPlanets.Count)
        {
            index = 0;
        }

        Planet target = player.OwnedPlanets[index];

        // The target must be stored before the event is sent, so the FSM state handling CHANGE
        // PLANET reads the new planet.
        PlayMakerGlobals.Instance.Variables.GetFsmGameObject("LAST TOUCHED").Value = target.gameObject;
        FLOW.SendEvent("CHANGE PLANET");
    }
}

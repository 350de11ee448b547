/*
 * Handles clicks on a planet: it sets LAST TOUCHED and sends MOVE FLEET, TOUCH PLANET or nothing
 * to the global game manager, depending on the planet's state.
 */
using UnityEngine;

public class PlanetTouch : MonoBehaviour
{
    public bool active = true;
    public SoundInfo OkSound;

    void OnMouseUpAsButton()
    {
        if (!active) return;

        var planet = GetComponent<Planet>();
        var player = PlayerManager.Instance.ActivePlayer;
        var gameManager = PlayMakerGlobals.Instance.Variables.GetFsmGameObject("GAME MANAGER").Value.GetComponent<PlayMakerFSM>();
        PlayMakerGlobals.Instance.Variables.GetFsmGameObject("LAST TOUCHED").Value = this.gameObject;

        // A move target is handled even if the planet is unexplored.
        if (planet.MarkedForMovingFleet)
        {
            gameManager.SendEvent("MOVE FLEET");
            return;
        }

        // Unexplored planets do nothing further, though LAST TOUCHED has already been set.
        if (!player.HasExploredThisPlanet(planet))
        {
            return;
        }

        // With an enemy fleet orbiting, the click only plays an error sound and punches the
        // warning sign.
        if (planet.HasEnemyOrbiting(player))
        {
            SoundManager.Instance.PlayErrorSound();
            iTween.PunchScale(planet.WarningSign, new Vector3(1.1f, 1.1f, 1), 0.85f);
        }
        else
        {
            SoundManager.Instance.PlaySound(OkSound);
            gameManager.SendEvent("TOUCH PLANET");
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the PlayMaker graphs' part in the turn flow: the Game scene's opening, the AI loop, the fight screen's
/// phases and the end of a turn. Lives in the Game scene, so a scene change stops it.
/// </summary>
public class Flow : MonoBehaviour
{
    /// <summary>Frames allowed for the shots of one fight phase to land.</summary>
    public const int SHOT_FRAMES = 40;

    private readonly Queue<Action> next = new Queue<Action>();
    public bool HumanTurn;

    public static Flow Instance;

    public static void Wire(GameObject gameManager)
    {
        Flow flow = gameManager.AddComponent<Flow>();
        PlayMakerFSM ai = GameScene.AIFlow, game = GameScene.GameManagerFsm;
        ai.On("AI PLAYER TURN", () => flow.Later(Solve));
        ai.On("CHOICE MADE", () => flow.Later(Solve));
        ai.On("NO MORE CHOICE", () => flow.Later(() => PlayerManager.Instance.NEW_TURN()));
        ai.On("START FIGHT", () => flow.StartCoroutine(flow.Fight()));
        game.On("HUMAN PLAYER TURN", () =>
        {
            flow.HumanTurn = true;
            ResourcesLayout layout = UnityEngine.Resources.FindObjectsOfTypeAll<ResourcesLayout>().FirstOrDefault();
            if (layout != null) layout.gameObject.SetActive(true);
            // The HUD is shown again for the human whose turn it is: its stars and gauge follow that player.
            GameObject hud = UnityEngine.Resources.FindObjectsOfTypeAll<ObjectiveManager>().First().gameObject;
            hud.SetActive(false);
            hud.SetActive(true);
        });
    }

    /// <summary>Runs an action on a later frame, as a state's transition does.</summary>
    public void Later(Action action) { next.Enqueue(action); }

    static void Solve()
    {
        PlayerManager.Instance.ActivePlayer.AISolve(GameScene.AIFlow);
    }

    /// <summary>The human's end of turn (the end-turn button's event).</summary>
    public void EndHumanTurn()
    {
        HumanTurn = false;
        PlayerManager.Instance.NEW_TURN();
    }

    void Awake() { Instance = this; }

    IEnumerator Start()
    {
        yield return null;
        GameSetup.Instance.SETUP_GALAXY();
        while (FindObjectsOfType<LinkedDummy>().Length > 0) yield return null;
        GameSetup.Instance.SETUP_GAME();
        GameObject hud = UnityEngine.Resources.FindObjectsOfTypeAll<ObjectiveManager>().First().gameObject;
        hud.SetActive(true);
        yield return null;
        PlayerManager.Instance.NEW_TURN();
    }

    void Update()
    {
        int count = next.Count;
        for (int i = 0; i < count; i++) next.Dequeue()();
    }

    /// <summary>The fight screen: a shot phase while it can shoot, then the results, then the AI goes on.</summary>
    IEnumerator Fight()
    {
        FightManager fight = FightManager.Instance;
        while (fight.CanShoot())
        {
            fight.SHOOT();
            for (int i = 0; i < SHOT_FRAMES && FindObjectsOfType<Fight_Projectile>().Length > 0; i++) yield return null;
            yield return null;
        }
        fight.SolveCurrentFight();
        fight.LeaveFight();
        FocusManager.Instance.EndFocus();
        fight.ZoneA.gameObject.SetActive(false);
        fight.ZoneB.gameObject.SetActive(false);
        if (!PlayerManager.Instance.ActivePlayer.IsUserPlayer()) Later(Solve);
    }
}

/*
 * Keeps the turn order and ends the game. The players list order is the turn order. NEW_TURN
 * advances through NextPlayer, refills action points and income, and hands control to the human or
 * AI state machine. Each full round counts a turn, and reaching the maximum triggers the win
 * screen. Removing the last human player triggers the game-over screen. Start creates the list, so
 * players added before Start would be lost.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerManager : MonoBehaviour {

    /// <summary>
    /// Static, so the roster outlives the scene; it is set on a win.
    /// </summary>
    public static List<Player> RecordedPlayers;

    public static PlayerManager Instance;

    public int TurnCount;
    public int MaxTurnCount;

    public Player ActivePlayer;

    public Player LastHumanPlayer;

    public PlayMakerFSM PlayerFlow;
    public PlayMakerFSM AIFlow;

    public List<Player> players;

	// Use this for initialization
	void Start ()
    {
        // The first instance is kept, but every instance still resets its own list and counters.
        if (Instance == null)
        {
            Instance = this;
        }

        players = new List<Player>();

        MaxTurnCount = ModifierBank.Instance.GetTurnCount();
        TurnCount = 0;
	}

    

    public bool IsHotSeat()
    {
        int localCount = 0;
        foreach(Player p in players)
        {
            // Exact type match: only players whose type is exactly UserPlayer count as local
            // humans.
            if(p.GetType() == typeof(UserPlayer))
            {
                localCount++;
            }
        }

        return localCount > 1;
    }
    
    public void AddPlayer(GameObject playerGO)
    {
        playerGO.transform.parent = transform;
        playerGO.name = "Player " + players.Count;
        players.Add(playerGO.GetComponent<Player>());
    }

    public Player AddPlayer(PlayerInfo player)
    {
        GameObject go = new GameObject();
        go.transform.parent = transform;
        go.name = "Player " + players.Count;
        Player p;
        if (player.IsAIControlled)
        {
            p = go.AddComponent<Player>();
        }
        else
        {
            p = go.AddComponent<UserPlayer>();
        }
        p.playerInfo = player;
        p.SetUp();
        players.Add(p);

        return p;
    }

    public void RemovePlayer(Player player)
    {
        players.Remove(player);
        Destroy(player.gameObject);

        testVictoryAndDefeat();
    }

    public Player NextPlayer()
    {
        if(ActivePlayer == null)
        {
            // The first call starts with players[0]; an empty list throws here.
            LastHumanPlayer = ActivePlayer = players[0];
            return ActivePlayer;
        }

        // If the active player was removed, IndexOf gives -1 and play resumes at index 0.
        int indexOfNext = players.IndexOf(ActivePlayer);
        indexOfNext++;

        if(indexOfNext >= players.Count)
        {
            indexOfNext = 0;

            // Tutorials never count turns. With MaxTurnCount 30, the 30th wrap-around ends the
            // game with a win and returns null.
            if (!TutorialManager.IS_TUTORIAL)
                TurnCount++;

            if (TurnCount >= MaxTurnCount)
            {
                playerWin();
                return null;
            }
        }

        Player toReturn = players[indexOfNext];

        // LastHumanPlayer tracks the most recent human: the one who just played when control
        // passes to a non-user player, or the incoming user player.
        if (!toReturn.IsUserPlayer() && ActivePlayer.IsUserPlayer())
        {
            LastHumanPlayer = ActivePlayer;
        }
        else if(toReturn.IsUserPlayer())
        {
            LastHumanPlayer = toReturn;
        }
        
        ActivePlayer = toReturn;
        return ActivePlayer;
    }

    int getMajorFactionCount()
    {
        int ret = 0;

        foreach(Player p in players)
        {
            if (!p.playerInfo.ChosenRace.HasWanderingFleets)
            {
                ret++;
            }
        }

        return ret;
    }

    void testVictoryAndDefeat()
    {
        bool found = false;
        foreach(Player player in players)
        {
            if(player.GetType() == typeof(UserPlayer))
            {
                found = true;
            }
        }

        if (!found)
        {
            playerDefeat();
        }
    }

    void playerDefeat()
    {
        FadeToWhite.FADE_TO_STATE("GameoverScreen", 1f, false);
    }

    public void playerWin()
    {
        RecordedPlayers = players;
        ModifierBank.RecordLengthMod();
        // Records the maximum turn count rather than TurnCount.
        GAMEPLAY_VARIABLES.RECORDED_TURN_COUNT = Instance.MaxTurnCount;
        FadeToWhite.FADE_TO_STATE("WinScreen", 1f, false);
    }

    public void NEW_TURN()
    {
        Player newPlayer = NextPlayer();

        // Null means the game just ended, so no turn is set up.
        if(newPlayer == null)
        {
            return;
        }

        newPlayer.ReinitFleetsActionPoints();
        newPlayer.GetIncome();

        if (newPlayer.GetType() == typeof(UserPlayer))
        {

            // Planet displays are refreshed from the incoming human's point of view.
            foreach(Planet p in FindObjectsOfType<Planet>())
            {
                p.updateAllDisplays(newPlayer);
            }

            PlayerFlow.SendEvent("HUMAN PLAYER TURN");
        
        }
        else if(newPlayer.playerInfo.IsAIControlled == true)
        {
            AIFlow.SendEvent("AI PLAYER TURN");
        }
    }
}

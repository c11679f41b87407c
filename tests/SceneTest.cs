// The tests' common set-up: a fresh engine with the start's scenes registered, the game's kept settings at
// their defaults, and the log captured. Tests drive the scenes with the start's own commands.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
    protected readonly List<string> Log = new List<string>();

    protected SceneTest()
    {
        Engine.Log = line => { lock (Log) Log.Add(line); };
        Engine.Reset();
        PhotonOtherSide.Reset();
        Scenes.Register();
        singlePlayerInfo.singlePlayer = true;
        singlePlayerInfo.PlayerGoFirst = true;
        singlePlayerInfo.firstPlayer = true;
        singlePlayerInfo.joiningLobby = true;
        singlePlayerInfo.bothPlayersConnected = false;
        singlePlayerInfo.connectionFailed = false;
        singlePlayerInfo.prefabSelectionPlayer1 = 1;
        singlePlayerInfo.prefabSelectionPlayer2 = 1;
        singlePlayerInfo.playerPair = new int[2];
        singlePlayerInfo.playerName = string.Empty;
        singlePlayerInfo.aILevel = 1;
        MenuControlleriTween.blinkingEyes = true;
        MenuControlleriTween.fallingLeaves = true;
        soundOptions.masterValue = 0.75f;
        soundOptions.musicValue = 0.8f;
        soundOptions.effectValue = 0.9f;
    }

    // Loads the scene and runs its first frames, so that its scripts have started.
    protected void Load(string scene)
    {
        Engine.LoadScene(scene);
        Engine.Frame();
        Engine.Frame();
    }

    // Runs the start's command lines, a frame after each, as the start does.
    protected void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Execute(line);
            Engine.Frame();
        }
    }

    protected static GameObject Find(string name)
    {
        GameObject go = Engine.Find(name);
        Assert.True(go != null, "no object " + name);
        return go;
    }

    protected static GameManager Manager
    {
        get { return Find("Game Manager").GetComponent<GameManager>(); }
    }
}

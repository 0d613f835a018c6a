using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh engine on the title scene and ends requiring that no script threw.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest() => Scenes.Start();

    public void Dispose() => Assert.Empty(Host.Exceptions);

    protected static GameManager Game => GameManager.Instance;

    protected static T Find<T>(string name) => Host.Find(name).GetComponent<T>();

    /// <summary>Loads the level and reads the intro dialogue to its end.</summary>
    protected static void Play()
    {
        Host.Press(KeyCode.Space);
        Host.Wait(1);
        ReadDialogue();
        Host.Played.Clear();
    }

    /// <summary>Lets each line type out and closes it with Return until the game is back in Gameplay.</summary>
    protected static void ReadDialogue()
    {
        for (int line = 0; line < 10 && Game.CurrentGameState == GameState.Dialogue; line++)
        {
            Host.Wait(2);
            Host.Press(KeyCode.Return);
        }
        Host.Wait(0.5f);
        Assert.Equal(GameState.Gameplay, Game.CurrentGameState);
    }

    /// <summary>What the action printed.</summary>
    protected static string Output(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>Takes the names played so far and clears them.</summary>
    protected static string[] Played()
    {
        string[] played = Host.Played.ToArray();
        Host.Played.Clear();
        return played;
    }
}

using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// The host: loads the title, then runs one command a line from standard input (see README) and
/// prints a status line after each.
/// </summary>
public static class Program
{
    public static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Start();
        Console.WriteLine(Status());
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            try
            {
                Run(words[0], words.Skip(1).ToArray());
            }
            catch (Exception e) when (e is ArgumentException or FormatException or IndexOutOfRangeException or NullReferenceException)
            {
                Console.WriteLine($"? {line}: {e.Message}");
            }
            Console.WriteLine(Status());
        }
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static void Run(string command, string[] args)
    {
        string name = string.Join(" ", args);
        switch (command)
        {
            case "wait": Host.Wait(Number(args[0])); break;
            case "right": Host.Hold(1, Number(args[0])); break;
            case "left": Host.Hold(-1, Number(args[0])); break;
            case "click": case "hover": case "leave": case "select": case "deselect": Host.Event(command, name); break;
            case "place":
                Host.Find(string.Join(" ", args[..^3])).transform.position = new Vector3(Number(args[^3]), Number(args[^2]), Number(args[^1]));
                break;
            case "gizmos": Host.DrawGizmos(name); break;
            case "tree": Console.WriteLine(Host.Tree()); break;
            default: Host.Press(Enum.Parse<KeyCode>(command)); break;
        }
    }

    /// <summary>Time, scene, state, panels, dialogue, player, enemies, song, and the sounds played since the last line.</summary>
    public static string Status()
    {
        GameManager game = GameManager.Instance;
        string status = $"[{Host.Time:0.00}s] scene {UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex}";
        if (game != null)
        {
            status += $" | {game.CurrentGameState} | panels {game.UIManager?.CountActivePanels()}";
            GameObject box = Host.Find("DialogueBox");
            if (box != null)
                status += $" | dialogue {box.GetComponentInChildren<TextMeshProUGUI>().text}: \"{Host.Find("DialogueText").GetComponent<TextMeshProUGUI>().text}\"";
            if (game.Player != null)
                status += $" | player {game.Player.position} health {game.PlayerData.CurrentHealth} bullets {game.PlayerData.CurrentBullets}";
            foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
                status += $" | {enemy.name} {enemy.transform.position} health {enemy.GetComponent<EnemyAI>().currentHealth}";
            if (Camera.main != null) status += $" | fov {Camera.main.fieldOfView:0.#}";
        }
        if (AudioManager.Instance != null)
            status += $" | song {Song()}";
        if (Host.Played.Count > 0)
            status += " | played " + string.Join(", ", Host.Played.GroupBy(n => n).Select(g => g.Count() > 1 ? $"{g.Key} x{g.Count()}" : g.Key));
        Host.Played.Clear();
        return status;
    }

    static string Song()
    {
        try { return AudioManager.Instance.GetCurrentBGMClipName(); }
        catch (NullReferenceException) { return "-"; }
    }
}

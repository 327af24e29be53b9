// The host's part of the game: loads MainScene with the stand-in engine of stubs/ and plays it from
// typed commands, one a line, printing what the screen shows after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public const string Help = "Commands: wait S | press Submit | press Escape | move X Y S | click NAME";

    public static void Main()
    {
        MainScene.Register();
        Host.LoadScene("MainScene");
        Console.WriteLine(Help);
        Console.WriteLine(Screen());
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Console.WriteLine(Execute(line) ?? Screen());
        }
    }

    /// <summary>
    /// Runs one command; returns what was wrong with it, or null.
    /// </summary>
    public static string Execute(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : float.NaN).ToArray();
        bool Numbers(int count) => numbers.Length == count && !numbers.Any(float.IsNaN);
        switch (words.FirstOrDefault())
        {
            case "wait" when Numbers(1):
                Host.Run(numbers[0]);
                return null;
            case "press" when words.Length == 2 && (words[1] == "Submit" || words[1] == "Escape"):
                Host.Press(words[1]);
                break;
            case "move" when Numbers(3):
                Host.Hold(numbers[0], numbers[1], numbers[2]);
                break;
            case "click" when words.Length == 2:
                if (!Click(words[1]))
                    return "There is no button " + words[1] + " on the screen.";
                break;
            default:
                return Help;
        }
        // One more frame, so that the screen shows what the command started.
        Host.Frame();
        return null;
    }

    /// <summary>
    /// The pointer enters the active button of that name, then clicks it if it can be clicked.
    /// </summary>
    public static bool Click(string name)
    {
        var button = Host.Objects.Where(o => o.name == name).Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null && b.enabled);
        if (button == null)
            return false;
        foreach (var handler in button.gameObject.GetComponents<IPointerEnterHandler>())
        {
            handler.OnPointerEnter(new PointerEventData());
        }
        if (button.interactable)
        {
            button.onClick.Invoke();
        }
        return true;
    }

    /// <summary>
    /// Each text that shows something, each button, the music and where the player stands.
    /// </summary>
    public static string Screen()
    {
        var lines = new List<string>();
        foreach (var go in Host.Objects)
        {
            var text = go.GetComponent<TextMeshProUGUI>();
            if (text != null && text.enabled && text.text != "" && text.color.a > 0 && go.transform.parent?.GetComponent<Button>() == null)
                lines.Add(go.name + ": " + text.text.Replace("\n", " / "));
            var button = go.GetComponent<Button>();
            if (button != null && button.enabled)
                lines.Add("[" + go.name + "] " + button.GetComponentInChildren<TextMeshProUGUI>().text.Replace("\n", " / ") + (button.interactable ? "" : " (can't be clicked)"));
        }
        var music = GameManager.Instance.AudioSource;
        lines.Add("Music: " + (music.isPlaying ? music.clip.name : "none"));
        lines.Add("Player: " + UnityEngine.Object.FindObjectOfType<PlayerMovement>().transform.position);
        return string.Join("\n", lines);
    }
}

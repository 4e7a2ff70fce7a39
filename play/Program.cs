// The start: plays the host's part of the engine. It registers the scenes and prefabs, loads MainMenu, then
// plays from typed commands, one a line, until the input ends or the game quits.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public const string Help = "commands: click NAME, move H V, press BUTTON, wait SECONDS, look\n";

    public static void Main()
    {
        Start();
        Console.Write(Help);
        for (string line; !Application.hasQuit && (line = Console.ReadLine()) != null;)
            Console.Write(Command(line));
    }

    public static void Start()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        Frame();
    }

    /// <summary>Runs a frame; a scene loaded at its end gets its first frame too, as before the player can act.</summary>
    static void Frame()
    {
        while (Application.Frame() && !Application.hasQuit) { }
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    public static string Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "click" when words.Length == 2:
                Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == words[1]);
                if (button == null)
                    return $"no button {words[1]} here\n";
                button.onClick.Invoke();
                Frame();
                return "";
            case "move" when words.Length == 3:
                Input.SetAxis("Horizontal", Number(words[1]));
                Input.SetAxis("Vertical", Number(words[2]));
                return "";
            case "press" when words.Length == 2:
                Input.Press(words[1]);
                Frame();
                return "";
            case "wait" when words.Length == 2:
                for (float end = Time.time + Number(words[1]) - 0.0001f; Time.time < end && !Application.hasQuit;)
                    Frame();
                return "";
            case "look":
                return Look();
            default:
                return Help;
        }
    }

    /// <summary>The scene's name, then each active object with what the screen shows of it.</summary>
    static string Look()
    {
        StringBuilder screen = new StringBuilder(SceneManager.GetActiveScene().name + "\n");
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            screen.Append($"{t.name} {t.position}");
            if (Math.Round(t.eulerAngles.y) % 360 != 0)
                screen.Append($" facing {t.eulerAngles.y:F0}");
            if (t.GetComponent<Image>() is Image image)
                screen.Append($" image {(image.enabled ? "on" : "off")} scale {t.localScale.x:F2}");
            if (t.GetComponent<Text>() is Text text)
                screen.Append($" text \"{text.text}\"");
            if (t.GetComponent<Animator>() is Animator animator)
                screen.Append(animator.enabled ? $" animator {animator.state ?? "-"}" : " animator off");
            if (t.GetComponent<AudioSource>() is AudioSource audio && audio.isPlaying && audio.clip != null)
                screen.Append($" plays {audio.clip.name}");
            if (t.GetComponent<Rigidbody>() is Rigidbody body && !body.isKinematic)
                screen.Append(" ragdoll");
            screen.Append('\n');
        }
        return screen.ToString();
    }
}

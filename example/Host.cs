// The host's part that Unity would do: starts the stand-in server and points WWW at it, registers
// the scene builders, loads Splash with its first frame and runs frames and input as the commands say.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    public static void Start()
    {
        Environment.SetEnvironmentVariable("WWW_SERVER", StandInServer.Start().Address);
        Scenes.Register();
        Engine.Load("Splash");
        Engine.Frame();
    }

    /// <summary>Runs the commands, one a line, until the input ends or the game quits.</summary>
    public static void Run(TextReader input)
    {
        string line;
        while (!Engine.quit && (line = input.ReadLine()) != null) Execute(line);
        PlayerPrefs.Save();
    }

    public static void Execute(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w.FirstOrDefault())
        {
            case null: break;
            case "wait":
                for (int i = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) * 60); i > 0 && !Engine.quit; i--) Engine.Frame();
                break;
            case "tap": Mouse(w[1], w[1]); break;
            case "swipe": Mouse(w[1], w[2]); break;
            case "key":
                Input.key = Enum.Parse<KeyCode>(w[1]);
                Engine.Frame();
                break;
            case "press":
                GameObject target = GameObject.Find(w[1]);
                if (target == null) Console.WriteLine("no active object " + w[1]);
                else target.SendMessage(w[2], w.Length > 3 ? w[3] : null);
                break;
            case "scene":
                SceneManager.LoadScene(w[1]);
                Engine.Frame();
                break;
            case "screen":
                foreach (GameObject g in Engine.Objects.Where(g => g.activeInHierarchy && Shown(g.transform)))
                {
                    if (g.GetComponent<Text>() is Text t && t.enabled) Console.WriteLine("screen " + g.name + ": \"" + t.text + "\"");
                    if (g.GetComponent<Image>() is Image i && i.enabled && i.sprite != null) Console.WriteLine("screen " + g.name + ": sprite " + i.sprite.name);
                    if (g.GetComponent<RawImage>() is RawImage r && r.enabled && r.texture != null) Console.WriteLine("screen " + g.name + ": texture " + r.texture.width + "x" + r.texture.height);
                }
                break;
            default:
                Console.WriteLine("commands: wait S, tap X, swipe X1 X2, key NAME, press OBJECT METHOD [ARG], scene NAME, screen");
                break;
        }
    }

    // Mouse down at x1 for one frame, up at x2 the next.
    static void Mouse(string x1, string x2)
    {
        Input.mousePosition = new Vector3(float.Parse(x1, CultureInfo.InvariantCulture), UnityEngine.Screen.height / 2f, 0);
        Input.mouseDown = true;
        Engine.Frame();
        Input.mousePosition.x = float.Parse(x2, CultureInfo.InvariantCulture);
        Input.mouseUp = true;
        Engine.Frame();
    }

    // An object scaled to zero, or under one, is hidden.
    static bool Shown(Transform t) => t == null || t.localScale.x != 0 && t.localScale.y != 0 && Shown(t.parent);
}

/*
 * The start, doing what Unity's player does: builds the scenes, loads StartScene and runs the frames.
 * Reads commands from standard input, one a line, and prints the screen after each: click NAME,
 * swipe LETTERS, wait SECONDS, show.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    public static void Main()
    {
        Start();
        Console.WriteLine("commands: click NAME, swipe LETTERS, wait SECONDS, show");
        Console.Write(Show());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.Write(Do(line) + Show());
        }
    }

    public static void Start()
    {
        Player.Reset();
        Scenes.Register();
        SceneManager.LoadScene("StartScene");
        Player.Run(1);
    }

    // Carries out one command; returns what is said of it, empty when it went through.
    public static string Do(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "click":
                return Click(arg);
            case "swipe":
                string said = Press(arg.ToUpper());
                Player.Run(3);
                return said;
            case "wait":
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                {
                    return "wait takes seconds\n";
                }
                Player.Run(seconds);
                return "";
            case "show":
                return "";
            default:
                return "unknown command: " + line + "\n";
        }
    }

    // Clicks the active button of that name, then runs a second of frames.
    static string Click(string name)
    {
        Button button = Player.ActiveObjects().Where(go => go.name == name).Select(go => go.GetComponent<Button>()).FirstOrDefault(b => b != null);
        if (button == null)
        {
            return "no active button " + name + "\n";
        }
        button.onClick.Invoke();
        Player.Run(1);
        return "";
    }

    // Presses on the wheel tile of the first letter, drags over the others (a repeated letter takes a
    // tile not yet used), holding each four frames, and releases.
    public static string Press(string letters)
    {
        List<GameObject> tiles = Player.ActiveObjects().Where(go => go.name.StartsWith("t_")).ToList();
        List<Vector3> path = new List<Vector3>();
        foreach (char c in letters)
        {
            GameObject tile = tiles.FirstOrDefault(t => t.GetComponentInChildren<TextMeshPro>().text == c.ToString());
            if (tile == null)
            {
                return "no wheel tile shows " + c + "\n";
            }
            tiles.Remove(tile);
            path.Add(Camera.main.WorldToScreenPoint(tile.transform.position));
        }
        Input.mouseHeld = true;
        foreach (Vector3 p in path)
        {
            Input.mousePosition = p;
            Player.Run(4 * Player.FRAME);
        }
        Input.mouseHeld = false;
        Player.Frame();
        return "";
    }

    // The scene and the saved coins, then each active text, top to bottom.
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("== " + SceneManager.GetActiveScene().name + " ==  coins: " + Common.GetInt(Common.KEY_COIN));
        List<(string name, Vector3 pos, string text)> texts = new List<(string, Vector3, string)>();
        foreach (GameObject go in Player.ActiveObjects())
        {
            string name = (go.transform.parent == null ? "" : go.transform.parent.gameObject.name + "/") + go.name;
            Text text = go.GetComponent<Text>();
            TextMeshPro tmp = go.GetComponent<TextMeshPro>();
            if (text != null)
            {
                texts.Add((name, go.transform.position, text.text));
            }
            else if (tmp != null)
            {
                texts.Add((name, Camera.main.WorldToScreenPoint(go.transform.position), tmp.text));
            }
        }
        foreach (var t in texts.OrderByDescending(t => Math.Round(t.pos.y)).ThenBy(t => Math.Round(t.pos.x)))
        {
            sb.AppendLine($"  {t.name} ({Math.Round(t.pos.x)}, {Math.Round(t.pos.y)}) \"{t.text}\"");
        }
        return sb.ToString();
    }
}

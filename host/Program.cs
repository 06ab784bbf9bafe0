// The host's part (stands in for the engine loading scenes and the phone): starts the game on MainScene, turns
// typed commands into taps, swipes and the back key, runs the frames and prints what a player would see.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Frames run after each command so animations settle before the screen is printed.
    /// </summary>
    const float SettleSeconds = 1f;
    /// <summary>
    /// A move on the board settles its falls and cascades in a few seconds.
    /// </summary>
    const float BoardSeconds = 3f;

    static int logsShown;

    public static void Main(string[] args)
    {
        Debug.Quiet = true;
        PlayerPrefs.FilePath = "player.prefs.json";
        if (args.Contains("--fresh"))
        {
            File.Delete(PlayerPrefs.FilePath);
        }
        PlayerPrefs.Load();
        Prefabs.RegisterAll();
        Scene.ChangeTo("MainScene", null);
        Engine.Run(SettleSeconds);
        Print();

        string line;
        while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            if (words[0] == "quit")
            {
                break;
            }
            try
            {
                Command(words);
                Engine.Run(words[0] == "swipe" || words[0] == "touch" ? BoardSeconds : SettleSeconds);
            }
            catch (Exception e)
            {
                Console.WriteLine("  error: " + e.GetBaseException().Message);
            }
            Print();
        }
        // The engine saves the settings when the application ends.
        PlayerPrefs.Save();
    }

    static void Command(string[] words)
    {
        switch (words[0])
        {
            case "tap":
                if (Scene.IsBlocked)
                {
                    Console.WriteLine("  (input is off)");
                }
                else if (words.Length < 2 || !Tap(words[1]))
                {
                    Console.WriteLine("  (no such button)");
                }
                break;
            case "back":
                Input.PressKey(KeyCode.Escape);
                Engine.Step(1f / 30f);
                break;
            case "wait":
                Engine.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "swipe":
                if (Enum.TryParse(words[3], true, out JMF_DIRECTION dir))
                {
                    BoardInput.Swipe(int.Parse(words[1]), int.Parse(words[2]), dir);
                }
                else
                {
                    Console.WriteLine("  (no such direction)");
                }
                break;
            case "touch":
                BoardInput.Touch(int.Parse(words[1]), int.Parse(words[2]));
                break;
            case "scene":
                Scene.ChangeTo(words[1], null);
                break;
            case "look":
                break;
            default:
                Console.WriteLine("  commands: tap NAME, back, wait SECONDS, swipe X Y up|down|left|right, touch X Y, look, scene NAME, quit");
                break;
        }
    }

    /// <summary>
    /// Taps the button named so (by object or message name) on the top popup, else on the scene: a popup covers what
    /// lies under it. An object without a button taps the first button under it; a button may be named by its text.
    /// Refused while input is off or the button's collider is off.
    /// </summary>
    public static bool Tap(string name)
    {
        var top = Layers().Select(l => l.Value).LastOrDefault();
        if (top == null)
        {
            return false;
        }
        var items = Items(top).Where(i => Enabled(i)).ToList();
        var item = items.FirstOrDefault(i => Name(i.gameObject) == name || i.SendMessageOnClickMethodName == name || i.SendMessageOnClickMethodName == "OnClick" + name
            || Toggle(i) != null && (Toggle(i).SendMessageOnToggleMethodName == name || Toggle(i).SendMessageOnToggleMethodName == "OnToggle" + name));
        if (item == null)
        {
            var holder = Find(top, name);
            item = holder == null ? null : Items(holder).FirstOrDefault(i => Enabled(i));
        }
        // A button may also be named by the text it shows, as a level button by its number.
        item = item ?? items.FirstOrDefault(i => i.GetComponentsInChildren<tk2dTextMesh>().Any(t => t.text == name));
        return item != null && item.SimulateClick();
    }

    /// <summary>
    /// The scene, then the open popups bottom first, each with its object.
    /// </summary>
    static IEnumerable<KeyValuePair<string, GameObject>> Layers()
    {
        var scene = Scene.CurrentScene();
        if (scene != null)
        {
            yield return new KeyValuePair<string, GameObject>("scene", scene.gameObject);
        }
        foreach (var popup in Scene.Popups)
        {
            yield return new KeyValuePair<string, GameObject>("popup", popup.gameObject);
        }
    }

    static void Print()
    {
        foreach (var layer in Layers())
        {
            var go = layer.Value;
            Console.WriteLine("[" + layer.Key + " " + Name(go) + "]");
            var buttons = Items(go).Where(i => Enabled(i)).Select(i => Name(i.gameObject) + (Toggle(i) == null ? "" : Toggle(i).IsOn ? "(on)" : "(off)"));
            Line("buttons", buttons.Distinct());
            Line("texts", Active<tk2dTextMesh>(go).Where(t => !string.IsNullOrEmpty(t.text)).Select(t => Label(t.gameObject) + "=\"" + t.text.Replace("\n", " ") + "\""));
            Line("sprites", Active<tk2dBaseSprite>(go).Where(s => !string.IsNullOrEmpty(s.spriteName)).Select(s => Label(s.gameObject) + "=" + s.spriteName));
            if (go.GetComponent<PlaySceneHandler>() != null)
            {
                foreach (var row in BoardInput.Lines())
                {
                    Console.WriteLine("  " + row);
                }
            }
        }
        if (Scene.Message != null)
        {
            Console.WriteLine("  message: " + Scene.Message);
        }
        Line("sounds", BMSoundHelper.Played);
        BMSoundHelper.Played.Clear();
        Line("music", BMSoundHelper.CurrentBGM == null ? new string[0] : new[] { BMSoundHelper.CurrentBGM });
        Line("urls", Application.OpenedURLs);
        Application.OpenedURLs.Clear();
        Line("log", Debug.Logs.Skip(logsShown));
        logsShown = Debug.Logs.Count;
        if (Application.QuitRequested)
        {
            Console.WriteLine("application quit");
        }
    }

    static void Line(string label, IEnumerable<string> values)
    {
        var list = values.ToList();
        if (list.Count > 0)
        {
            Console.WriteLine("  " + label + ": " + string.Join(", ", list));
        }
    }

    static IEnumerable<T> Active<T>(GameObject go) where T : Component
    {
        return All(go).Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).Where(c => c != null);
    }

    static IEnumerable<tk2dUIItem> Items(GameObject go)
    {
        return Active<tk2dUIItem>(go);
    }

    static bool Enabled(tk2dUIItem item)
    {
        var collider = item.GetComponent<BoxCollider>();
        return collider == null || collider.enabled;
    }

    static tk2dUIToggleButton Toggle(tk2dUIItem item)
    {
        return item.GetComponent<tk2dUIToggleButton>();
    }

    static string Name(GameObject go)
    {
        return go.name.Replace("(Clone)", "");
    }

    /// <summary>
    /// A label or sprite that its owner finds by name (Icon, Text, Count) is shown with its parent's name.
    /// </summary>
    static string Label(GameObject go)
    {
        return PrefabBuilder.ChildTypes.ContainsKey(go.name) && go.transform.parent != null ? Name(go.transform.parent.gameObject) + "/" + go.name : go.name;
    }

    static GameObject Find(GameObject go, string name)
    {
        return All(go).FirstOrDefault(g => g.activeInHierarchy && Name(g) == name);
    }

    static IEnumerable<GameObject> All(GameObject go)
    {
        yield return go;
        for (int i = 0; i < go.transform.childCount; ++i)
        {
            foreach (var child in All(go.transform.GetChild(i).gameObject))
            {
                yield return child;
            }
        }
    }
}

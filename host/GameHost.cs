/*
 * Turns text into play: Boot registers scenes and prefab placeholders, loads the Load scene and
 * steps one frame, and Command parses one line into input, a UI message or a query. Objects are
 * named by slash paths that Lookup resolves with the same NAME#N child names Show prints, so
 * printed paths can be typed back. Input commands end with one Engine.Frame; queries, wait and
 * quit return without one.
 */
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// What the Unity player does for the game: registers the scenes and prefabs, loads the first
/// scene and turns typed commands into frames and input.
/// </summary>
public static class GameHost
{
    public static void Boot(string dataDir, int seed)
    {
        Engine.Reset(dataDir, seed);
        Scenes.Register();
        // Prefabs are registered before the Load scene loads, because that scene's AssetLoader
        // fills PrefabList from these Resources paths.
        Prefabs.Register();
        SceneManager.LoadScene("Load");
        Engine.Frame();
    }

    /// <summary>Runs one command line and returns what it prints.</summary>
    public static string Command(string line)
    {
        // Splits at the first spaces only: "drag A/B 0.5" gives "drag" and "A/B 0.5"; a blank line
        // has no parts and prints nothing.
        string[] parts = line.Trim().Split(new[] { ' ' }, 2, System.StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return "";
        string arg = parts.Length > 1 ? parts[1] : "";
        GameObject go;
        switch (parts[0])
        {
            case "wait":
                // Invariant culture parses "0.5" the same under any locale.
                Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                return "";
            case "click":
            case "press":
            case "release":
                go = Lookup(arg);
                if (go == null || !go.activeInHierarchy) return "not shown: " + arg + "\n";
                Collider[] colliders = go.GetComponents<Collider>();
                // Only the first Collider is checked; an object with none counts as clickable.
                if (colliders.Length > 0 && !colliders[0].enabled) return "not clickable: " + arg + "\n";
                // press sends OnPress(true) and release sends OnPress(false), both through
                // Engine.OnMain.
                if (parts[0] == "click") Engine.OnMain(() => go.SendMessage("OnClick"));
                else Engine.OnMain(() => go.SendMessage("OnPress", parts[0] == "press"));
                break;
            case "tap":
                string[] xy = arg.Split(' ');
                Input.SetTouch(new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture)));
                break;
            case "hold":
            case "unhold":
                Input.SetMouseButton(parts[0] == "hold");
                break;
            case "type":
                // The first space ends the path; the rest, spaces included, is the value: "type
                // A/B hi there" sets "hi there", and no space clears it. The object need not be
                // active.
                int space = arg.IndexOf(' ');
                go = Lookup(space < 0 ? arg : arg.Substring(0, space));
                if (go == null) return "no object: " + arg + "\n";
                go.GetComponent<UIInput>().value = space < 0 ? "" : arg.Substring(space + 1);
                break;
            case "drag":
                // The last space splits off the number, so the path may hold spaces, as the root
                // "Main Camera" does.
                int last = arg.LastIndexOf(' ');
                go = Lookup(arg.Substring(0, last));
                if (go == null || !go.activeInHierarchy) return "not shown: " + arg + "\n";
                float value = float.Parse(arg.Substring(last + 1), CultureInfo.InvariantCulture);
                Engine.OnMain(() => go.GetComponent<UIScrollBar>().value = value);
                break;
            case "back":
                Input.SetKeyDown(KeyCode.Escape);
                break;
            case "show":
                go = Lookup(arg);
                if (go == null) return "no object: " + arg + "\n";
                StringBuilder sb = new StringBuilder();
                Show(go.transform, arg, sb);
                return sb.ToString();
            case "scene":
                return SceneManager.GetActiveScene().name + "\n";
            case "quit":
                Engine.Quit();
                return "";
            default:
                return "unknown command: " + parts[0] + "\n";
        }
        Engine.Frame();
        return "";
    }

    /// <summary>
    /// Finds an existing object by its path from the root, without making missing children; NAME#N
    /// is the N-th child of that name (as show prints it).
    /// </summary>
    public static GameObject Lookup(string path)
    {
        // The first segment matches a root by name, first match winning; later ones match Named
        // child names, so "A/Item#2" is A's second child called Item. Any missing segment gives
        // null.
        string[] names = path.Split('/');
        Transform found = null;
        foreach (GameObject root in Engine.Roots)
        {
            if (root.name == names[0])
            {
                found = root.transform;
                break;
            }
        }
        for (int i = 1; i < names.Length && found != null; i++)
        {
            Transform parent = found;
            found = null;
            for (int c = 0; c < parent.childCount && found == null; c++)
            {
                if (Named(parent, c) == names[i]) found = parent.GetChild(c);
            }
        }
        return found == null ? null : found.gameObject;
    }

    static void Show(Transform t, string path, StringBuilder sb)
    {
        if (!t.gameObject.activeInHierarchy) return;
        foreach (UILabel label in t.gameObject.GetComponents<UILabel>())
        {
            // Empty labels and sprite names are skipped, but inputs print even when empty.
            if (!string.IsNullOrEmpty(label.text)) sb.AppendLine(path + ": " + label.text);
        }
        foreach (UIInput input in t.gameObject.GetComponents<UIInput>())
        {
            sb.AppendLine(path + " (input): " + input.value);
        }
        foreach (UISprite sprite in t.gameObject.GetComponents<UISprite>())
        {
            if (!string.IsNullOrEmpty(sprite.spriteName)) sb.AppendLine(path + " [" + sprite.spriteName + "]");
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Show(t.GetChild(i), path + "/" + Named(t, i), sb);
        }
    }

    /// <summary>The child's name in a path: the second and later children of one name get #2, #3...</summary>
    static string Named(Transform parent, int index)
    {
        // Counts earlier siblings of the same name: children A, B, A are named A, B, A#2.
        string name = parent.GetChild(index).name;
        int count = 1;
        for (int c = 0; c < index; c++)
        {
            if (parent.GetChild(c).name == name) count++;
        }
        return count == 1 ? name : name + "#" + count;
    }
}

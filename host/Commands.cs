using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// The typed commands of the start: tap, wait and show. Each command runs one frame after it.
/// </summary>
public static class Commands
{
    // Editor-wired buttons of the header and pause panel belong to the UI group; the rest to Game.
    private static readonly HashSet<string> uiMethods = new HashSet<string> { "MoveSide", "GoBackHome", "PauseContinue", "PausePlayEnd", "twitterMove", "lineMove" };

    // Panels that cover the screen, lowest first: while one is shown, a tap reaches only the
    // topmost one's buttons, as NGUI's raycast stops at the panel in front. A Top content screen
    // is shown with its header and its list, named after it.
    private static readonly string[] panels =
    {
        "ContentEmproyment ScrollEmproyment ContentHeader", "ContentGradeup", "ContentPurchase ContentPurchaseList ContentHeader",
        "ContentMenu", "ContentCredit", "ContentHelp ContentHeaderHelp ScrollHelp",
        "PanelDayEnd", "OrderPanel", "AccountPanel", "PanelPause", "YanderePanel(Clone)", "PoliceAppear(Clone)",
        "HostDetailPanel(Clone)", "ProductDetail(Clone)", "MovieAdYandere", "EffectEmproyment", "LockWindow", "TutorialWindow",
    };

    /// <summary>
    /// Runs one typed line and returns its output, "" on success. An empty line, a usage error or
    /// an unknown command returns before any frame runs.
    /// </summary>
    public static string Run(string line)
    {
        // At most three words, so the third keeps its spaces: "tap Method a b" passes "a b" as the
        // argument.
        string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        string output;
        switch (words[0])
        {
            case "tap":
                // A word with a "/" is taken as a path. A word without one, even an object's own
                // name, is taken as a method.
                output = words.Length < 2 ? "tap PATH | tap [OBJECT:]METHOD [ARG]"
                    : words[1].Contains("/") ? TapPath(words[1]) : TapMethod(words[1], words.Length > 2 ? words[2] : null);
                break;
            case "wait":
                float seconds;
                if (words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return "wait SECONDS";
                // The frame count is rounded to the nearest whole number, so a wait under half a
                // frame runs none here. With the frame at the end, "wait 0" still advances one.
                for (int i = 0, n = (int)Math.Round(seconds / Engine.FrameSeconds); i < n; i++) Engine.Frame();
                output = "";
                break;
            case "show":
                output = Show();
                break;
            default:
                return "unknown command: " + words[0];
        }
        // The frame after each command lets what it started settle before the next line is read.
        Engine.Frame();
        return output;
    }

    /// <summary>A tap on the active object at the path; "PATH#2" is the second of several with that path.</summary>
    private static string TapPath(string path)
    {
        // The suffix counts only after the first character. If it does not parse, nth is left at 0
        // and the path keeps its "#", so the first match is taken.
        int hash = path.LastIndexOf('#'), nth = 1;
        if (hash > 0 && int.TryParse(path.Substring(hash + 1), out nth)) path = path.Substring(0, hash);
        List<GameObject> active = Active();
        foreach (GameObject go in active)
        {
            // nth counts down only on matching paths, in the same depth-first order Show numbers
            // its buttons, so "#2" here is the "#2" Show lists.
            if (PathOf(go) != path || --nth > 0) continue;
            List<GameObject> panel = TopPanel(active);
            // panel[0] is the group's lead object, as TopPanel sorts it.
            return Covered(go, panel) ? path + " is behind " + panel[0].name : Engine.Tap(go) ? "" : path + " cannot be tapped now";
        }
        return "no active object at " + path;
    }

    /// <summary>A tap on a button wired in the editor, through MyButton's dispatch and lock.</summary>
    private static string TapMethod(string spec, string arg)
    {
        // "Root:Method" targets an active root by name. With no colon the target stays null and
        // the whole spec is the method.
        int colon = spec.IndexOf(':');
        GameObject target = null;
        if (colon >= 0)
        {
            string rootName = spec.Substring(0, colon);
            target = Array.Find(Engine.Roots, r => r.name == rootName && r.activeInHierarchy);
            if (target == null) return "no root object " + rootName;
        }
        string method = spec.Substring(colon + 1);
        int number = 0;
        // An argument that parses as an int goes as Int. Anything else goes as String, with number
        // left at 0.
        MyButtonArgumentType type = arg == null ? MyButtonArgumentType.None
            : int.TryParse(arg, out number) ? MyButtonArgumentType.Int : MyButtonArgumentType.String;

        // A fresh button each time, so the call takes MyButton's own OnClick dispatch and lock, as
        // a tap in the game would.
        MyButton button = Engine.NewAsset("EditorButton").AddComponent<MyButton>();
        button.ButtonType = uiMethods.Contains(method) ? MyButtonType.UI : MyButtonType.Game;
        button.SetMethod(MyButtonTargetType.SceneManager, target, method, type, arg, number);
        // DontRequireReceiver: no error is raised if nothing answers OnClick.
        button.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        return "";
    }

    /// <summary>The scene's name, each active label as "path: text" and gauge as "path: NN%", then each active button and its method.</summary>
    public static string Show()
    {
        StringBuilder text = new StringBuilder(Engine.SceneName).Append('\n');
        List<GameObject> active = Active();
        foreach (GameObject go in active)
        {
            UILabel label = Find<UILabel>(go);
            // Line breaks become a literal "\n" and carriage returns are dropped, keeping one
            // output line per label.
            if (label != null) text.Append(PathOf(go)).Append(": ").Append(label.text.Replace("\r", "").Replace("\n", "\\n")).Append('\n');
            // Gauges are recognised only by "Guage" in the name, spelled as the scenes spell it.
            UISprite gauge = go.name.Contains("Guage") ? Find<UISprite>(go) : null;
            // Math.Round rounds halves to even: a fill of 0.125 prints 12%, 0.456 prints 46%.
            if (gauge != null) text.Append(PathOf(go)).Append(": ").Append(Math.Round(gauge.fillAmount * 100f)).Append("%\n");
        }
        Dictionary<string, int> seen = new Dictionary<string, int>();
        List<GameObject> panel = TopPanel(active);
        foreach (GameObject go in active)
        {
            MyButton button = Find<MyButton>(go);
            string method = button == null ? null : (string)Field(button, "methodName");
            // Buttons with no method are left out of the list.
            if (string.IsNullOrEmpty(method)) continue;
            MyButtonArgumentType argType = (MyButtonArgumentType)Field(button, "argumentType");
            string arg = argType == MyButtonArgumentType.Int ? " " + Field(button, "argumentInt") : argType == MyButtonArgumentType.String ? " " + Field(button, "argumentString") : "";
            Collider box = Find<Collider>(go);
            // A button is "(off)" when it or its collider is disabled, or when the top panel
            // covers it. A button with no collider counts as on.
            bool on = button.enabled && (box == null || box.enabled) && !Covered(go, panel);
            string path = PathOf(go);
            // The second button with the same path is listed as "PATH#2", matching TapPath's
            // suffix.
            seen[path] = seen.ContainsKey(path) ? seen[path] + 1 : 1;
            text.Append("[button] ").Append(path).Append(seen[path] > 1 ? "#" + seen[path] : "").Append(" -> ").Append(method).Append(arg).Append(on ? "" : " (off)").Append('\n');
        }
        return text.ToString();
    }

    /// <summary>
    /// Returns the active objects of the topmost shown group, lead first, or null when none is
    /// shown. A group counts only when its first name is active. The rest of its names match any
    /// active object of that name.
    /// </summary>
    private static List<GameObject> TopPanel(List<GameObject> active)
    {
        for (int i = panels.Length - 1; i >= 0; i--)
        {
            string[] names = panels[i].Split(' ');
            if (!active.Exists(go => go.name == names[0])) continue;
            List<GameObject> shown = active.FindAll(go => Array.IndexOf(names, go.name) >= 0);
            shown.Sort((a, b) => Array.IndexOf(names, a.name) - Array.IndexOf(names, b.name));
            return shown;
        }
        return null;
    }

    private static bool Covered(GameObject go, List<GameObject> panel)
    {
        if (panel == null) return false;
        // An object is not covered when it or any ancestor belongs to the group.
        for (Transform t = go.transform; t != null; t = t.parent) if (panel.Contains(t.gameObject)) return false;
        return true;
    }

    private static T Find<T>(GameObject go) where T : Component
    {
        T found;
        return go.TryGetComponent(out found) ? found : null;
    }

    private static object Field(object target, string name)
    {
        // Reads a private instance field by name. A name not on the type makes GetField return
        // null, and this throws.
        return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }

    /// <summary>
    /// Depth-first, each parent before its children, with roots in Engine.Roots order.
    /// </summary>
    private static List<GameObject> Active()
    {
        List<GameObject> list = new List<GameObject>();
        foreach (GameObject root in Engine.Roots) Collect(root, list);
        return list;
    }

    private static void Collect(GameObject go, List<GameObject> list)
    {
        // An object inactive in the hierarchy has no active children, so the whole subtree is
        // skipped.
        if (!go.activeInHierarchy) return;
        list.Add(go);
        foreach (Transform child in go.transform) Collect(child.gameObject, list);
    }

    public static string PathOf(GameObject go)
    {
        string path = go.name;
        // Siblings with the same name give the same path, hence the "#N" suffix.
        for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
        return path;
    }
}

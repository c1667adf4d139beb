using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the start's own boot and scene table on a fresh PlayerPrefs file, and
/// plays it with the start's commands, as a player would.
/// </summary>
static class Game
{
    /// <summary>A player past the opening and both tutorials.</summary>
    public static readonly object[] Returning = { "UserOpening", 1, "TutorialTop", 1, "TutorialPlay", 1 };

    public const string Icons = "Root/LCContainer1/HostIconPanel/HostIconParrent/HostIcon";

    public static string PrefsFile { get; private set; }

    /// <summary>Boots on a fresh file holding the given keys and values (an int or a string each).</summary>
    public static void Start(params object[] prefs)
    {
        PrefsFile = Path.Combine(Path.GetTempPath(), "hostclub-" + Guid.NewGuid().ToString("N") + ".txt");
        PlayerPrefs.UseFile(PrefsFile);
        for (int i = 0; i < prefs.Length; i += 2)
        {
            if (prefs[i + 1] is int n) PlayerPrefs.SetInt((string)prefs[i], n);
            else PlayerPrefs.SetString((string)prefs[i], prefs[i + 1].ToString());
        }
        PlayerPrefs.Save();
        Boot.Start(PrefsFile);
    }

    /// <summary>The app opened again on the same file.</summary>
    public static void Restart()
    {
        Boot.Start(PrefsFile);
    }

    /// <summary>A returning player opens the shop: the Play scene, the day started.</summary>
    public static void StartDay(params object[] prefs)
    {
        Start(Returning.Concat(prefs));
        Do("tap Root/LCContainer1/BtnStart", "wait 6");
        Assert.Equal("Play", Engine.SceneName);
    }

    public static string Do(params string[] commands)
    {
        string output = "";
        foreach (string c in commands) output += Commands.Run(c);
        return output;
    }

    public static string Show() { return Commands.Run("show"); }

    /// <summary>Waits a second at a time until the screen shows the text; returns that line.</summary>
    public static string WaitFor(string text, int seconds = 60)
    {
        for (int i = 0; i <= seconds; i++)
        {
            string line = Show().Split('\n').FirstOrDefault(l => l.Contains(text));
            if (line != null) return line;
            Do("wait 1");
        }
        throw new Xunit.Sdk.XunitException("the screen never showed " + text + "\n" + Show());
    }

    /// <summary>The path of a "[button] PATH -> METHOD" line.</summary>
    public static string ButtonPath(string line)
    {
        return line.Substring("[button] ".Length, line.IndexOf(" -> ") - "[button] ".Length);
    }

    public static string Tap(string showing)
    {
        return Do("tap " + ButtonPath(WaitFor(showing)));
    }

    public static string Label(string path)
    {
        string line = Show().Split('\n').FirstOrDefault(l => l.StartsWith(path + ": "));
        return line == null ? null : line.Substring(path.Length + 2);
    }

    /// <summary>Selects the host, waits for a guest to sit, seats the host there; returns the table's tap area.</summary>
    public static string SeatGuest(int hostID)
    {
        Do("tap " + Icons + hostID);
        string tip = WaitFor("-> HostSeating");
        string table = tip.Substring(tip.IndexOf("HostSeating ") + "HostSeating ".Length).Split(',')[0];
        Do("tap " + ButtonPath(tip));
        return ButtonPath(WaitFor("-> OpenOrder " + table));
    }

    /// <summary>Serves every line of the open order until it closes.</summary>
    public static void ServeOrder()
    {
        string line;
        while ((line = Show().Split('\n').FirstOrDefault(l => l.Contains("-> OrderOfferProduct") && !l.EndsWith("(off)"))) != null)
        {
            Do("tap " + ButtonPath(line));
        }
    }

    /// <summary>Waits out the table's service time (10 s a guest) and opens its bill; returns the regular price.</summary>
    public static int OpenBill(string table)
    {
        int guests = table.Contains("Trio") ? 3 : table.Contains("Duo") ? 2 : 1;
        Do("wait " + (guests * 10 + 1), "tap " + table);
        return int.Parse(Label("Root/MCContainer1/AccountPanel/Account(Clone)/LabelPrice").Replace(",", ""));
    }

    /// <summary>What the stand-ins and the engine print while the commands run.</summary>
    public static string Printed(params string[] commands)
    {
        TextWriter before = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try { Do(commands); }
        finally { Console.SetOut(before); }
        return printed.ToString();
    }

    public static object[] Concat(this object[] first, params object[] more)
    {
        object[] all = new object[first.Length + more.Length];
        first.CopyTo(all, 0);
        more.CopyTo(all, first.Length);
        return all;
    }

    /// <summary>Bills the open account at the given number of 10,000s; a whine is settled with item 4.</summary>
    public static void Bill(int units)
    {
        Do("tap AddScamPrice " + units, "tap Root/MCContainer1/AccountPanel/Account(Clone)/BtnAccount");
        if (Show().Contains("Whine(Clone)/BtnItem4")) Do("tap Root/MCContainer1/AccountPanel/Whine(Clone)/BtnItem4", "wait 4");
    }

    /// <summary>The active objects of that name.</summary>
    public static List<GameObject> Objects(string name)
    {
        List<GameObject> found = new List<GameObject>();
        foreach (GameObject root in Engine.Roots) Collect(root, name, found);
        return found;
    }

    private static void Collect(GameObject go, string name, List<GameObject> found)
    {
        if (!go.activeInHierarchy) return;
        if (go.name == name) found.Add(go);
        foreach (Transform child in go.transform) Collect(child.gameObject, name, found);
    }

    public static UserData User { get { return AppDataManager.IS.User; } }

    public static PlayScene Play { get { return GameObject.FindGameObjectWithTag("SceneManager").GetComponent<PlayScene>(); } }
}

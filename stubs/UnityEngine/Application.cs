// Stand-in for the Unity engine (UnityEngine.Application, Debug): scene loads go through the
// engine's scene table; URLs and log lines are printed.
using System;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>The named scene replaces the current one at the end of the frame.</summary>
        public static void LoadLevel(string name) { Engine.pendingScene = name; }

        public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine("[Log] " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("[Error] " + message); }
    }
}

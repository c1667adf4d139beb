// Stand-in for the Unity engine (UnityEngine.Resources, TextAsset): text files from the output's
// Resources folder, prefabs that the start's scene table registers, else a blank object.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static Object Load(string path)
        {
            if (prefabs.TryGetValue(path, out GameObject prefab) && prefab != null) return prefab;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".csv");
            if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            return prefabs[path] = Engine.NewAsset(Path.GetFileName(path));
        }

        public static void UnloadUnusedAssets() { }
    }
}

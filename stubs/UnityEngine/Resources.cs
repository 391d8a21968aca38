// Stand-in for Unity's Resources (not the engine): text files from a folder, blank audio clips, registered prefabs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        // Stand-in extra: where the text assets live.
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

        // Stand-in extra: registers a prefab placeholder; a GameObject leaves the scene and is never updated.
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go)
            {
                if (go.transform.parent == null)
                    Engine.RemoveRoot(go);
                else
                    go.transform.Detach();
                go.isAsset = true;
            }
            assets[path] = asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            if (assets.TryGetValue(path, out Object asset) && asset is T found)
                return found;
            if (typeof(T) == typeof(TextAsset))
            {
                string dir = Path.GetDirectoryName(Path.Combine(Folder, path));
                string file = Path.GetFileName(path);
                if (!Directory.Exists(dir))
                    return null;
                foreach (string candidate in Directory.GetFiles(dir, file + ".*"))
                    if (Path.GetFileNameWithoutExtension(candidate) == file)
                        return (T)(Object)new TextAsset(File.ReadAllText(candidate, Encoding.UTF8)) { name = file };
                return null;
            }
            // Any path gives a clip here, the same object on each later call, while Unity returns
            // null for a path with no asset.
            if (typeof(T) == typeof(AudioClip))
            {
                if (!clips.TryGetValue(path, out AudioClip clip))
                    clips[path] = clip = new AudioClip { name = path };
                return (T)(Object)clip;
            }
            return null;
        }

        internal static void ResetAll()
        {
            foreach (Object asset in assets.Values)
                if (asset is GameObject go)
                    Engine.MarkDestroyed(go);
            assets.Clear();
            clips.Clear();
        }
    }
}

// Stand-in for Unity's SceneManager (not the engine): scenes are built by code the host registers.
// A load (LoadScene or LoadSceneAsync) always happens at the end of the current frame, also the
// very first one: the host calls LoadScene("Load") and then Engine.Frame() builds it at that frame's end.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string active = "";
        static string pending;

        public static void Register(string name, Action build)
        {
            scenes[name] = build;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = active };
        }

        public static void LoadScene(string sceneName)
        {
            if (!scenes.ContainsKey(sceneName))
                throw new ArgumentException("Scene '" + sceneName + "' is not registered");
            pending = sceneName;
        }

        public static void LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
        }

        internal static void LoadPending()
        {
            if (pending == null)
                return;
            string name = pending;
            pending = null;
            foreach (GameObject root in Engine.SceneRoots())
                Engine.DestroyNow(root);
            active = name;
            scenes[name]();
        }

        internal static void ResetAll()
        {
            scenes.Clear();
            active = "";
            pending = null;
        }
    }
}

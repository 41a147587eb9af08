// Stand-in for UnityEngine.SceneManagement (Unity engine). A scene is only a name here: no scene files exist.
// Not Unity's code: a small replacement written from the game's calls. A load finishes at the next frame, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<string> loaded = new List<string>();
        static readonly List<(string name, LoadSceneMode mode)> pending = new List<(string, LoadSceneMode)>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Host: the names of the loaded scenes.</summary>
        public static IReadOnlyList<string> loadedSceneNames => loaded;

        /// <summary>Single mode unloads the other scenes and destroys every object not kept by DontDestroyOnLoad.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                loaded.Clear();
                foreach (GameObject go in Engine.objects.Where(o => o.transform.parent == null && !o.keptOnLoad).ToList())
                    Object.Destroy(go);
            }
            pending.Add((sceneName, mode));
        }

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadSceneAsync(string sceneName, LoadSceneMode mode) => LoadScene(sceneName, mode);

        public static void UnloadSceneAsync(string sceneName)
        {
            if (!loaded.Remove(sceneName)) throw new ArgumentException("Scene to unload is invalid");
        }

        internal static void FinishLoads()
        {
            foreach (var (name, mode) in pending.ToList())
            {
                pending.Remove((name, mode));
                loaded.Add(name);
                sceneLoaded?.Invoke(new Scene { name = name }, mode);
            }
        }

        internal static void ResetState()
        {
            loaded.Clear();
            pending.Clear();
            sceneLoaded = null;
        }
    }
}

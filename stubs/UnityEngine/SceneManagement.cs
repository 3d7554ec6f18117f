// Stand-in for UnityEngine (Unity is not here): scenes and scene loading, from the descriptions the host registers.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        static readonly Dictionary<int, Scene> scenes = new Dictionary<int, Scene>();
        static readonly Dictionary<int, string> files = new Dictionary<int, string>();
        static Scene? active;
        static int? pending;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        public static Scene GetActiveScene() => active ?? default(Scene);

        public static void LoadScene(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
        }

        /// <summary>
        /// Unity logs an error for an unknown scene; this stub quietly leaves nothing pending, and
        /// it matches only exact, case-sensitive names.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            foreach (Scene scene in scenes.Values)
                if (scene.name == sceneName)
                    pending = scene.buildIndex;
        }

        internal static void Register(int buildIndex, string name, string descriptionFile)
        {
            scenes[buildIndex] = new Scene { buildIndex = buildIndex, name = name };
            files[buildIndex] = descriptionFile;
        }

        internal static void ProcessPending()
        {
            if (pending == null)
                return;
            int index = pending.Value;
            pending = null;
            Engine.DestroySceneObjects();
            if (active != null)
                sceneUnloaded?.Invoke(active.Value);
            active = scenes[index];
            Description.Scene(files[index]);
            sceneLoaded?.Invoke(active.Value, LoadSceneMode.Single);
        }

        internal static void ResetState()
        {
            active = null;
            pending = null;
            sceneLoaded = null;
            sceneUnloaded = null;
        }
    }
}

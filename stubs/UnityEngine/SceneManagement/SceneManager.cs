// Stand-in for UnityEngine.SceneManagement.SceneManager. There are no scene files: the host
// registers, under each scene's name, the code that builds it as the engine would load it.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<string> loaded = new List<string>();
        static readonly List<KeyValuePair<string, AsyncOperation>> loads = new List<KeyValuePair<string, AsyncOperation>>();

        /// <summary>
        /// Stand-in only: the code that builds a scene's objects.
        /// </summary>
        public static void Register(string sceneName, Action build) { builders[sceneName] = build; }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Action build;
            if (!builders.TryGetValue(sceneName, out build)) throw new UnityException("Scene '" + sceneName + "' couldn't be loaded.");
            if (mode == LoadSceneMode.Single)
            {
                Engine.UnloadScene();
                loaded.Clear();
            }
            using (Engine.Loading()) build();
            loaded.Add(sceneName);
        }

        /// <summary>
        /// The scene is read in the background (progress reaches 0.9) and comes alive the frame
        /// after allowSceneActivation is on.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!builders.ContainsKey(sceneName)) throw new UnityException("Scene '" + sceneName + "' couldn't be loaded.");
            AsyncOperation op = new AsyncOperation();
            loads.Add(new KeyValuePair<string, AsyncOperation>(sceneName + "|" + (int)mode, op));
            return op;
        }

        internal static void ProgressLoads()
        {
            foreach (KeyValuePair<string, AsyncOperation> load in loads.ToArray())
            {
                AsyncOperation op = load.Value;
                if (op.progress < 0.9f) op.progress = 0.9f;
                else if (op.allowSceneActivation)
                {
                    loads.Remove(load);
                    string[] parts = load.Key.Split('|');
                    LoadScene(parts[0], (LoadSceneMode)int.Parse(parts[1]));
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
        }

        public static Scene GetSceneByName(string sceneName)
        {
            return new Scene { name = loaded.Contains(sceneName) ? sceneName : null };
        }

        public static bool SetActiveScene(Scene scene)
        {
            return scene.IsValid() && loaded.Contains(scene.name);
        }

        internal static void Reset()
        {
            loaded.Clear();
            loads.Clear();
        }
    }
}

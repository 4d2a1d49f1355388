// Stand-in for UnityEngine.SceneManagement (Scene, SceneManager.LoadScene), written for this
// project. Scenes are built in code by the builder registered for each name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string m_Name;

        internal Scene(string name)
        {
            m_Name = name;
        }

        public string name => m_Name ?? "";
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Scene active = new Scene("");
        internal static string pending;

        public static Scene GetActiveScene() => active;

        /// <summary>Registers the code that builds a scene's objects when it is loaded.</summary>
        public static void Register(string sceneName, Action build)
        {
            builders[sceneName] = build;
        }

        /// <summary>Deferred to the start of the next frame, as in Unity.</summary>
        public static void LoadScene(string sceneName)
        {
            if (sceneName == null || !builders.ContainsKey(sceneName))
            {
                Engine.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered");
                return;
            }
            pending = sceneName;
        }

        /// <summary>Destroys the roots not kept by DontDestroyOnLoad, activates the scene and builds it.</summary>
        internal static void PerformPendingLoad()
        {
            if (pending == null) return;
            string sceneName = pending;
            pending = null;
            foreach (GameObject root in Engine.roots.ToArray())
                if (!root.persistent) Engine.DestroyNow(root);
            active = new Scene(sceneName);
            Engine.Call(builders[sceneName]);
        }

        internal static void Reset()
        {
            builders.Clear();
            active = new Scene("");
            pending = null;
        }
    }
}

// Stand-in for Unity's scene manager (UnityEngine.SceneManagement): loading a scene by build index
// raises sceneLoaded; the host builds the scene's objects. Not Unity's code: written from the
// plug-in's callers.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene : IEquatable<Scene>
    {
        internal int handle;

        public int buildIndex { get; internal set; }

        public static bool operator ==(Scene a, Scene b) { return a.handle == b.handle; }
        public static bool operator !=(Scene a, Scene b) { return a.handle != b.handle; }
        public bool Equals(Scene other) { return handle == other.handle; }
        public override bool Equals(object other) { return other is Scene scene && Equals(scene); }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        static readonly List<Scene> s_Loaded = new List<Scene>();
        static int s_NextHandle = 1;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (mode == LoadSceneMode.Single)
                s_Loaded.Clear();
            var scene = new Scene { handle = s_NextHandle++, buildIndex = sceneBuildIndex };
            s_Loaded.Add(scene);
            sceneLoaded?.Invoke(scene, mode);
        }

        /// <summary>The loaded scene of that build index, or an invalid scene.</summary>
        public static Scene GetSceneByBuildIndex(int buildIndex)
        {
            return s_Loaded.Find(scene => scene.buildIndex == buildIndex);
        }
    }
}

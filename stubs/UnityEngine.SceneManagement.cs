// Stand-in for Unity's scene API (UnityEngine.SceneManagement): one scene at a time, whose objects
// the host's scene setup builds when a load takes effect at the start of the next frame.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }

        public GameObject[] GetRootGameObjects() => SceneManager.objects.ToArray();
    }

    public static class SceneManager
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static string active;
        static string pending;

        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
        }

        public static void LoadSceneAsync(string sceneName)
        {
            pending = sceneName;
        }

        public static Scene GetActiveScene() => new Scene { name = active };

        /// <summary>
        /// Makes a pending load take effect; tells whether there was one.
        /// </summary>
        internal static bool Load()
        {
            if (pending == null)
            {
                return false;
            }
            objects.Clear();
            active = pending;
            pending = null;
            Engine.BuildScene(active);
            return true;
        }
    }
}

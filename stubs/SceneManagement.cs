/*
 * Stand-in for Unity's scene loading (UnityEngine.SceneManagement). A load waits for the end of the
 * frame, destroys every object that is not kept, then runs the host's builder for that scene name.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string active, pending;

        public static void LoadScene(string sceneName) => pending = sceneName;
        public static Scene GetActiveScene() => new Scene { name = active };

        internal static void LoadPending()
        {
            if (pending != null)
            {
                active = pending;
                pending = null;
                Player.ClearScene();
                builders[active]();
            }
        }

        internal static void Reset() => active = pending = null;
    }
}

// Stand-in for UnityEngine.SceneManagement. Unity's build settings list the scenes; here the host
// registers, under each build index, the code that builds that scene's objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<int, Action> Builders = new Dictionary<int, Action>();

        public static void Register(int buildIndex, Action build)
        {
            Builders[buildIndex] = build;
        }

        /// <summary>
        /// At the end of the frame, destroys what is not kept and builds the scene.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.PendingScene = sceneBuildIndex;
        }

        public static Scene GetActiveScene()
        {
            return new Scene {buildIndex = Engine.ActiveScene};
        }
    }
}

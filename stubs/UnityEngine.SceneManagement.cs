// Stand-in for Unity's scene module (UnityEngine.SceneManagement). No scene is rebuilt: loading one
// records and prints its name, and the current scene's objects are gone, as a single-mode load does.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static string loadedScene;

        public static void LoadScene(string sceneName)
        {
            loadedScene = sceneName;
            Console.WriteLine("scene: " + sceneName);
            Host.Clear();
        }
    }
}

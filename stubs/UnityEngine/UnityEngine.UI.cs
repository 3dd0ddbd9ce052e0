// Plain stand-in for the Unity engine's UI and scenes, written for this game: not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Component { public string text = ""; }
    public class Image : Component { public Sprite sprite; public Color color = new Color(1, 1, 1, 1); }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; public int buildIndex; }

    public static class SceneManager
    {
        static List<(string nom, Action construit)> scenes = new();
        static Scene active;

        // For the example: the scenes in build order, each with the code that builds its objects.
        public static void Register(string name, Action build) => scenes.Add((name, build));
        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName)
        {
            // Loads at once, unlike Unity, where loading ends in the next frame.
            foreach (var o in GameObject.scene.ToArray()) Object.Destroy(o);
            int i = scenes.FindIndex(s => s.nom == sceneName);
            active = new Scene { name = sceneName, buildIndex = i };
            scenes[i].construit();
        }
    }
}

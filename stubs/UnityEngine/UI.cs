// A stand-in for the Unity engine: the UI image, the event system and scene loading.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public GameObject currentSelectedGameObject;

        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // The builders the host registered, by scene name.
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Scene active;

        // Removes every object and builds the named scene.
        public static void LoadScene(string sceneName)
        {
            new List<GameObject>(Engine.objects).ForEach(Engine.Remove);
            Engine.routines.Clear();
            active = new Scene { name = sceneName };
            scenes[sceneName]();
        }

        public static Scene GetActiveScene() => active;
    }
}

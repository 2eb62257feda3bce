// Stand-in for the Unity engine's player loop, scenes, time, input, application and logging,
// written from the project's calls. The host (stubs/Player) drives it through Engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>What the host program uses to run the engine: start, frames, key presses.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<GameObject> keptRoots = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static string pendingScene;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        /// <summary>Set by Application.OpenURL, so the host can tell the user.</summary>
        public static Action<string> urlOpened = delegate { };
        public static bool quitRequested;

        public static IEnumerable<GameObject> sceneRoots { get { return roots.ToArray(); } }

        /// <summary>Runs every [RuntimeInitializeOnLoadMethod] of the given assemblies, then loads the first scene.</summary>
        public static void Start(string firstScene, params Assembly[] assemblies)
        {
            foreach (Assembly assembly in assemblies)
                foreach (Type type in assembly.GetTypes())
                    foreach (MethodInfo m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() != null) m.Invoke(null, null);
            SceneManager.LoadScene(firstScene);
            EndOfFrame();
        }

        /// <summary>One frame: Start and Update of every live script, then destroys and scene loads.</summary>
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            foreach (GameObject root in keptRoots.Concat(roots).ToArray()) Tick(root);
            keysDown.Clear();
            EndOfFrame();
        }

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        static void Tick(GameObject go)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray()) (c as MonoBehaviour)?.Tick();
            foreach (Transform child in go.transform.children.ToArray()) Tick(child.gameObject);
        }

        static void EndOfFrame()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object obj in batch) obj.DestroyNow();
            }
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                foreach (GameObject root in roots.ToArray()) root.DestroyNow();
                SceneManager.Loaded(scene);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public enum KeyCode
    {
        Escape = 27,
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keysDown.Contains(key);
        }
    }

    public static class Application
    {
        /// <summary>A folder that exists: UNITY_PERSISTENT_DATA_PATH when set, else one under the user's data folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "SteelSections", "PersistentData");
                System.IO.Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url)
        {
            Engine.urlOpened(url);
        }

        public static void Quit()
        {
            Engine.quitRequested = true;
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
    }

    public static class Debug
    {
        public static Action<string> logged = Console.Error.WriteLine;

        public static void LogException(Exception exception)
        {
            logged(exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single = 0,
    }

    public static class SceneManager
    {
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Carried out at the end of the frame: the old scene's objects go, then sceneLoaded is raised.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.pendingScene = sceneName;
        }

        internal static void Loaded(string sceneName)
        {
            if (sceneLoaded != null) sceneLoaded(new Scene { name = sceneName }, LoadSceneMode.Single);
        }
    }
}

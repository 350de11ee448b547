// Stand-in for UnityEngine's runtime services: attributes, Debug, Application, Time, Screen, scenes and Resources.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName, int order = 0) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public static class Application
    {
        /// <summary>
        /// Application.platform and isEditor are fixed values here, while Unity reports the
        /// platform the code is really running on.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static bool isEditor = false;
        public static string version = "1.0";
        public static int targetFrameRate = -1;
        public static string persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-data");
    }

    public static class Time
    {
        /// <summary>
        /// In Unity these are read-only and the engine advances them each frame; here they are
        /// plain fields that only change when the host sets them.
        /// </summary>
        public static float deltaTime;
        public static float time;
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class LayerMask
    {
        private static readonly List<string> LAYERS = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Invisible", "", "Focus" };

        public static int NameToLayer(string name) { return LAYERS.IndexOf(name); }
    }

    public static class Gizmos
    {
        public static Color color;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> BUILDERS = new Dictionary<string, Action>();
        private static Scene active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Stand-in only: the host's builder that creates a scene's objects.</summary>
        public static void Register(string name, Action builder) { BUILDERS[name] = builder; }

        public static Scene GetActiveScene() { return active; }

        /// <summary>
        /// Unity loads the scene at the next frame and only logs an error for a scene it cannot
        /// find; this stub throws for an unregistered name and builds the scene before returning.
        /// </summary>
        public static void LoadScene(string name)
        {
            if (!BUILDERS.TryGetValue(name, out Action build)) throw new ArgumentException("Scene '" + name + "' is not registered");
            Engine.ClearScene();
            active = new Scene { name = name };
            Engine.Batch(build);
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            sceneLoaded = null;
            active = default(Scene);
        }
    }
}

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> REGISTERED = new Dictionary<string, Object>();

        /// <summary>Stand-in only: what Resources.Load returns under that name.</summary>
        public static void Register(string name, Object asset) { REGISTERED[name] = asset; }

        public static Object Load(string path) { return REGISTERED.TryGetValue(path, out Object o) ? o : null; }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            return Engine.AllObjects().SelectMany(g => g.components.Cast<Object>().Prepend(g)).Where(type.IsInstanceOfType)
                .Concat(Assets.All().Where(type.IsInstanceOfType)).Distinct().ToArray();
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray(); }

        internal static void Reset() { }
    }
}

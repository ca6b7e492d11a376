/*
 * Stand-in for the rest of the Unity engine that the scripts use: time, logging, resources, sprites,
 * the animator, the camera, keys and sound. The console stands in for the screen and the speakers;
 * every line printed starts with the game time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class HideInInspector : Attribute
    {
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 here, so every frame lasts one fixed step. In Unity, deltaTime is a
        /// read-only property that follows each frame's real duration.
        /// </summary>
        public const float deltaTime = 0.02f;
        public const float fixedDeltaTime = 0.02f;

        public static float time { get; internal set; }
    }

    public static class Application
    {
        public static string dataPath;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(FormattableString.Invariant($"{Time.time,7:F2} {message}"));
        }

        public static void LogError(object message)
        {
            Log("error: " + message);
        }
    }

    /// <summary>
    /// Prefabs are registered by the host; sprites and clips are the blank files under
    /// Assets/Resources, each named after its file.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static void Register(string path, GameObject prefab)
        {
            Engine.Remove(prefab);
            loaded[path] = prefab;
        }

        public static Object Load(string path)
        {
            // Only a registered prefab is found here, whereas Unity's non-generic Load returns the
            // first asset of any type at that path.
            return Load<GameObject>(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T) == typeof(GameObject) ? path : typeof(T).Name + ":" + path;
            string folder = Path.GetDirectoryName(Path.Combine(Application.dataPath, "Resources", path));
            if (typeof(T) != typeof(GameObject) && !loaded.ContainsKey(key) && Directory.Exists(folder) && Directory.GetFiles(folder, Path.GetFileName(path) + ".*").Length > 0)
            {
                T asset = Activator.CreateInstance<T>();
                asset.name = Path.GetFileName(path);
                loaded[key] = asset;
            }
            return loaded.TryGetValue(key, out Object found) ? (T)found : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(Application.dataPath, "Resources", path);
            if (!Directory.Exists(folder))
            {
                return new T[0];
            }
            return Directory.GetFiles(folder).Order().Select(f => Load<T>(path + "/" + Path.GetFileNameWithoutExtension(f))).ToArray();
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }

    public class Animator : Component
    {
        private Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetBool(string name, bool value)
        {
            values[name] = value;
        }

        public void SetInteger(string name, int value)
        {
            values[name] = value;
        }

        public bool GetBool(string name)
        {
            return values.TryGetValue(name, out object value) && (bool)value;
        }

        public int GetInteger(string name)
        {
            return values.TryGetValue(name, out object value) ? (int)value : 0;
        }

        internal override Component Copy()
        {
            Animator copy = (Animator)base.Copy();
            copy.values = new Dictionary<string, object>(values);
            return copy;
        }
    }

    public class Camera : Component
    {
        public static Camera main
        {
            get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(); }
        }
    }

    public enum KeyCode
    {
        Tab
    }

    public static class Input
    {
        /// <summary>
        /// The keys held down this frame; the host sets them.
        /// </summary>
        public static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> lastFrame = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return Held.Contains(key) && !lastFrame.Contains(key);
        }

        internal static void EndFrame()
        {
            lastFrame = new HashSet<KeyCode>(Held);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;

        public void Play()
        {
            Debug.Log("sound " + clip.name + (loop ? " (loop)" : string.Empty));
        }

        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log("sound " + clip.name);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = string.Empty;
    }
}

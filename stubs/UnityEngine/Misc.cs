// Stand-in for the Unity engine: not Unity's code. Time, input, logging, the application, saved
// preferences, scene loading, sound, animation, renderers and attributes: no sound or pixels, only
// the state the project reads back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;

        /// <summary>The frame's seconds times timeScale.</summary>
        public static float deltaTime { get; internal set; }

        /// <summary>Scaled seconds since the scene started.</summary>
        public static float time { get; internal set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = Math.Max(0f, value); }
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    /// <summary>
    /// The mouse and keys as the host sets them: a button is down or up on the one frame of the change.
    /// </summary>
    public static class Input
    {
        internal static bool held;
        internal static bool wasHeld;
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonDown(int button)
        {
            // Only button 0 can be reported, so asking for any other button always gives false in
            // this stub, unlike Unity, which also reports the right and middle buttons.
            return button == 0 && held && !wasHeld;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && !held && wasHeld;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && held;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return keysUp.Contains(key);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            EngineLoop.Write(message == null ? "Null" : message.ToString(), false);
        }
    }

    public static class Application
    {
        /// <summary>The folder for saves and preferences: the host's setting, else the environment
        /// variable FESTIVAL_DATA_PATH, else a Festival folder in the user's local data.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = EngineLoop.DataPath;
                if (string.IsNullOrEmpty(path))
                {
                    path = Environment.GetEnvironmentVariable("FESTIVAL_DATA_PATH");
                }
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Festival");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>The index of the current scene in the order the host registered them.</summary>
        public static int loadedLevel
        {
            get { return EngineLoop.SceneIndex(EngineLoop.CurrentScene); }
        }

        public static void LoadLevel(int index)
        {
            EngineLoop.RequestLoad(EngineLoop.SceneName(index));
        }

        /// <summary>Asks the host to stop.</summary>
        public static void Quit()
        {
            EngineLoop.QuitRequested = true;
        }
    }

    /// <summary>
    /// Preferences kept in PlayerPrefs.json under persistentDataPath, written on every change.
    /// </summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string storePath;

        static Store Current
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (store == null || storePath != path)
                {
                    storePath = path;
                    store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
                }
                return store;
            }
        }

        static void Save()
        {
            File.WriteAllText(storePath, JsonSerializer.Serialize(store));
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Current.ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Current.ints[key] = value;
            Save();
        }

        public static string GetString(string key)
        {
            string value;
            return Current.strings.TryGetValue(key, out value) ? value : string.Empty;
        }

        public static void SetString(string key, string value)
        {
            Current.strings[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            Current.ints.Remove(key);
            Current.strings.Remove(key);
            Save();
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        bool playing;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = clip != null;
        }

        public void Stop()
        {
            playing = false;
        }

        /// <summary>
        /// The body is empty, so no clip plays and isPlaying is not changed, unlike Unity, which
        /// plays the given clip.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot)
        {
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// The body is empty and the value is not stored anywhere, unlike Unity, where this sets
        /// the Animator's float parameter.
        /// </summary>
        public void SetFloat(string parameterName, float value)
        {
        }
    }

    public class Animation : Behaviour
    {
        /// <summary>
        /// The body is empty, so nothing is stopped in this stub, unlike Unity, which stops the
        /// animations that are playing.
        /// </summary>
        public void Stop()
        {
        }
    }

    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type[] types;

        public RequireComponent(Type requiredComponent)
        {
            types = new[] { requiredComponent };
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
        {
            types = new[] { requiredComponent, requiredComponent2, requiredComponent3 };
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads the scene at the end of the frame.</summary>
        public static void LoadScene(string sceneName)
        {
            EngineLoop.RequestLoad(sceneName);
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>There is no pointer over any UI here, so current is null.</summary>
    public class EventSystem : Behaviour
    {
        public static EventSystem current
        {
            get { return null; }
        }

        public bool IsPointerOverGameObject()
        {
            return false;
        }
    }
}

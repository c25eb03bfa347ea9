// Plain stand-in for the Unity engine (not the real one): assets, audio, physics, animation and the
// engine's static services, with only the members the game's scripts use. There is no sound device
// or renderer: playing only sets state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Camera : Behaviour { }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        /// <summary>The last clip played with PlayOneShot, as the host has no speaker to hear it.</summary>
        public AudioClip lastOneShot { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, even for a clip that does not loop. In Unity it turns
        /// false once the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }

        void OnEnable()
        {
            if (playOnAwake && clip != null) Play();
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Nothing is emitted, and isPlaying never returns to false. In Unity it does once a
        /// non-looping system ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class Animator : Behaviour
    {
        /// <summary>The state the animator was last told to play.</summary>
        public string playing { get; private set; }
        public void Play(string stateName) { playing = stateName; }
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale { get; set; } = 1f;
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        internal static double now;
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float time { get { return (float)now; } }
    }

    public static class Input
    {
        internal static bool mouseButtonUp;
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseButtonUp; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }

        /// <summary>
        /// max is never returned here, because NextDouble is always below 1. Unity's float Range
        /// can return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Application
    {
        public static string loadedLevelName { get; private set; } = "";

        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

        public static void LoadLevel(string name)
        {
            // Only destroys every current object and records the name; unlike Unity, no objects of
            // a new scene are created.
            Engine.Clear();
            loadedLevelName = name;
        }
    }

    /// <summary>Kept in memory and saved to one file beside the program, so the saved game survives
    /// a restart.</summary>
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(file))
                        foreach (string line in File.ReadAllLines(file))
                        {
                            string[] pair = line.Split('\t');
                            values[pair[0]] = pair[1];
                        }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            // The file is written on every set, while Unity keeps changes in memory until Save or
            // quit.
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        static void Save() { File.WriteAllLines(file, Values.Select(p => p.Key + "\t" + p.Value)); }
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Only imported by the scripts; nothing of it is used.</summary>
    public static class SceneManager { }
}

// Stand-in for Unity's runtime services and components (Time, Random, Debug, PlayerPrefs in memory, Screen, Application,
// Camera, audio, renderer, GUI, Gizmos, attributes). Nothing is drawn or heard: what would be is kept for the host to read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;

        public static float deltaTime { get; internal set; }

        public static float unscaledDeltaTime { get; internal set; }
    }

    public static class Random
    {
        private static System.Random s_random = new System.Random();

        public static void InitState(int seed) => s_random = new System.Random(seed);

        public static int Range(int minInclusive, int maxExclusive) => s_random.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
#if DEBUG
        public static bool isDebugBuild => true;
#else
        public static bool isDebugBuild => false;
#endif

        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) => s_values[key] = value;

        public static int GetInt(string key) => s_values.TryGetValue(key, out object value) && value is int number ? number : 0;

        public static void SetString(string key, string value) => s_values[key] = value;

        public static string GetString(string key, string defaultValue) => s_values.TryGetValue(key, out object value) && value is string text ? text : defaultValue;

        public static bool HasKey(string key) => s_values.ContainsKey(key);

        public static void DeleteAll() => s_values.Clear();
    }

    public static class Screen
    {
        public static int width;
        public static int height;
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.s_objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool playOnAwake = true;
        public float time;
        public AudioClip lastOneShot;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            time = 0;
        }

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip, float volumeScale) => lastOneShot = clip;

        private void Update()
        {
            if (!isPlaying)
                return;
            time += Time.unscaledDeltaTime;
            if (time >= clip.length)
            {
                isPlaying = loop;
                time = 0;
            }
        }
    }

    public class Material : Object
    {
    }

    public class MeshRenderer : Component
    {
        public Material[] materials;
    }

    public enum TextAnchor
    {
        UpperLeft
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static string lastText;

        public static void Label(Rect position, string text, GUIStyle style) => lastText = text;
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }
}

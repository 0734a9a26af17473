// Stand-in for the Unity engine's static services: Time, Input, Debug, Application, Resources, Random, ScreenCapture, and the script attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        static double s_time;

        internal static void Advance(float p_dt)
        {
            frameCount++;
            deltaTime = p_dt;
            time = (float)(s_time += p_dt);
        }
        internal static void Reset() { time = deltaTime = 0f; s_time = 0; frameCount = 0; }
    }

    public static class Input
    {
        static bool s_down;
        static int s_frame = -1;

        public static void SetTouch(bool p_down)
        {
            if (p_down == s_down) return;
            s_down = p_down;
            s_frame = Time.frameCount + 1;
        }
        /// <summary>
        /// Only button 0 can read as held, and only while the last SetTouch call passed true; Unity
        /// also reports the other mouse buttons from the real device.
        /// </summary>
        public static bool GetMouseButton(int p_button) => p_button == 0 && s_down;
        public static bool GetMouseButtonDown(int p_button) => p_button == 0 && s_down && Time.frameCount == s_frame;
        internal static void Reset() { s_down = false; s_frame = -1; }
    }

    public static class Debug
    {
        public static void Log(object p_message) => Console.WriteLine("[log] " + p_message);
        /// <summary>
        /// Warnings and errors go to standard output with the same prefix as Log, so unlike Unity's
        /// console they cannot be told apart by severity.
        /// </summary>
        public static void LogWarning(object p_message) => Console.WriteLine("[log] " + p_message);
        public static void LogError(object p_message) => Console.WriteLine("[log] " + p_message);
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
        French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian,
        Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian,
        Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Fixed to LinuxPlayer whatever the host is; Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static void OpenURL(string p_url) => Console.WriteLine("[url] " + p_url);

        /// <summary>
        /// Comes from the GAME_DATA_PATH variable or a folder under the user's home, and is created
        /// if missing; Unity derives this path from the company and product names.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "fishgame");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                string word = CultureInfo.CurrentUICulture.EnglishName.Split(' ', '(')[0];
                return Enum.TryParse(word, out SystemLanguage l) && !char.IsDigit(word[0]) ? l : SystemLanguage.Unknown;
            }
        }
    }

    public static class Resources
    {
        internal static Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string p_path) where T : Object { return (T)Load(p_path, typeof(T)); }
        /// <summary>
        /// Reads loose files from a Resources folder beside the program and yields only TextAsset
        /// or, from .json files, ScriptableObject, null otherwise; Unity loads any asset type.
        /// </summary>
        public static Object Load(string p_path, Type p_type)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Root, p_path));
            if (!Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir, Path.GetFileName(p_path) + ".*").Select(f => LoadFile(f, p_type)).FirstOrDefault(o => o != null);
        }


        public static T[] LoadAll<T>(string p_folder) where T : Object
        {
            string dir = Path.Combine(Root, p_folder);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal).Select(f => LoadFile(f, typeof(T))).OfType<T>().ToArray();
        }

        static Object LoadFile(string p_file, Type p_type)
        {
            string key = p_file + "|" + p_type;
            if (s_cache.TryGetValue(key, out Object cached) && cached) return cached;
            Object o = null;
            if (p_type.IsAssignableFrom(typeof(TextAsset))) o = new TextAsset(File.ReadAllText(p_file));
            else if (typeof(ScriptableObject).IsAssignableFrom(p_type) && p_file.EndsWith(".json"))
            {
                o = ScriptableObject.CreateInstance(p_type);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(p_file), o);
            }
            if (o == null) return null;
            o.name = Path.GetFileNameWithoutExtension(p_file);
            return s_cache[key] = o;
        }
    }

    public static class Random
    {
        static System.Random s_random;
        static Random() => Reset();

        internal static void Reset()
        {
            s_random = int.TryParse(Environment.GetEnvironmentVariable("GAME_RANDOM_SEED"), out int seed) ? new System.Random(seed) : new System.Random();
        }
        public static void InitState(int p_seed) => s_random = new System.Random(p_seed);
        public static float value => (float)s_random.NextDouble();
        public static int Range(int p_min, int p_max) => p_max <= p_min ? p_min : s_random.Next(p_min, p_max);
        public static float Range(float p_min, float p_max) => p_min + value * (p_max - p_min);
        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = value * 2f * Mathf.PI, radius = Mathf.Sqrt(value);
                return new Vector2(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius);
            }
        }
    }

    public static class ScreenCapture
    {
        static readonly byte[] s_blankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");

        /// <summary>
        /// Writes the same fixed bytes whatever is on screen; Unity saves an image of the actual
        /// screen.
        /// </summary>
        public static void CaptureScreenshot(string p_path)
        {
            File.WriteAllBytes(Path.IsPathRooted(p_path) ? p_path : Path.Combine(Application.persistentDataPath, p_path), s_blankPng);
        }
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class ExecuteInEditMode : Attribute { }
    public class SpaceAttribute : Attribute { public SpaceAttribute(float p_height = 8f) { } }
    public class AddComponentMenu : Attribute { public AddComponentMenu(string p_menu, int p_order = 0) { } }
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type p_type0, Type p_type1 = null, Type p_type2 = null) { m_Type0 = p_type0; m_Type1 = p_type1; m_Type2 = p_type2; }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public string oldName { get; }
        public FormerlySerializedAsAttribute(string p_oldName) => oldName = p_oldName;
    }
}

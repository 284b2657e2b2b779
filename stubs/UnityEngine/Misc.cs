// A plain stand-in for Unity's services (Debug, Application, PlayerPrefs, Resources, Camera, Screen) and its
// audio, animation, particle, sprite, material, GUI and gizmo components; Unity is not rebuilt and nothing is rendered.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogException(Exception e) => Console.Error.WriteLine("Exception: " + e);
        /// <summary>
        /// Draws nothing and ignores every argument, unlike Unity, which draws the line in the
        /// Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public enum SystemLanguage { English, German, French, Spanish, Portuguese, Italian, Russian, Slovak, Unknown }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static event Action quitting;

        public static SystemLanguage systemLanguage =>
            Enum.TryParse(new CultureInfo(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName).EnglishName.Split(' ')[0], out SystemLanguage l) && Enum.IsDefined(l) ? l : SystemLanguage.Unknown;

        public static string version =>
            AppDomain.CurrentDomain.GetAssemblies().First(a => a.GetName().Name == "Game").GetName().Version.ToString(3);

        /// <summary>
        /// Only raises quitting and then returns, so the program keeps running, unlike Unity, which
        /// ends the player after the event.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    /// <summary>Kept in a file in the working directory, written at each Set.</summary>
    public static class PlayerPrefs
    {
        const string File = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values => values ??= System.IO.File.Exists(File)
            ? System.IO.File.ReadAllLines(File).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            System.IO.File.WriteAllLines(File, Values.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll()
        {
            values = new Dictionary<string, int>();
            System.IO.File.Delete(File);
        }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/path.* beside the program as a TextAsset, or null.</summary>
        public static Object Load(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset { name = Path.GetFileName(path), bytes = System.IO.File.ReadAllBytes(file) };
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 and settable by any code, whereas Unity's Screen.width and height
        /// are read-only and report the real screen or window size.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// A fixed 60 degrees used by WorldToScreenPoint, where Unity's Camera has a settable
        /// fieldOfView.
        /// </summary>
        const float fieldOfView = 60;

        /// <summary>
        /// Skips the enabled check, so a disabled camera tagged MainCamera can be returned here,
        /// while Unity returns the first enabled one.
        /// </summary>
        public static Camera main => Engine.cameras.FirstOrDefault(c => !c.destroyed && c.gameObject.activeInHierarchy && c.tag == "MainCamera");

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = transform.InverseTransformPoint(p);
            float scale = Screen.height / 2f / MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return new Vector3(Screen.width / 2f + local.x / local.z * scale, Screen.height / 2f + local.y / local.z * scale, local.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
    }

    /// <summary>Keeps the triggers that are set and not reset.</summary>
    public class Animator : Behaviour
    {
        public HashSet<string> triggers = new HashSet<string>();
        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public AudioClip lastOneShot;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip c) => lastOneShot = c;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        /// <summary>
        /// Does nothing here and leaves isPlaying as it was; Unity's Clear removes the particles
        /// the system has emitted.
        /// </summary>
        public void Clear() { }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Material : Object
    {
        public Color color;
    }

    public enum TextAnchor { LowerLeft }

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
        /// <summary>The labels of the last OnGUI pass.</summary>
        public static readonly List<string> labels = new List<string>();
        public static void Label(Rect position, string text, GUIStyle style) => labels.Add(text);
    }

    public static class Gizmos
    {
        public static Color color;
        public static readonly List<(Vector3 from, Vector3 to, Color color)> lines = new List<(Vector3, Vector3, Color)>();
        public static readonly List<(Vector3 center, float radius)> spheres = new List<(Vector3, float)>();
        public static void DrawLine(Vector3 from, Vector3 to) => lines.Add((from, to, color));
        public static void DrawWireSphere(Vector3 center, float radius) => spheres.Add((center, radius));
    }

    /// <summary>Not on Android: there is no Java VM to reach, so construction throws.</summary>
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className) => throw new PlatformNotSupportedException("No Java VM: not running on Android");
        public T Call<T>(string method, params object[] args) => throw new PlatformNotSupportedException();
        public T CallStatic<T>(string method, params object[] args) => throw new PlatformNotSupportedException();
        public T GetStatic<T>(string field) => throw new PlatformNotSupportedException();
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

// Stand-in for the Unity engine's services (UnityEngine): scene loading, resources, saved prefs,
// sound, physics values and the Java bridge. Nothing is played, simulated or run on Java: each
// prints what it does, and only the members that the game calls are here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName;

        /// <summary>The load happens at the end of the frame.</summary>
        public static void LoadLevel(int index) => Engine.pendingLevel = index;
        public static void LoadLevel(string name) => LoadLevel(Engine.Scenes.FindIndex(scene => scene.name == name));

        /// <summary>The old scene stays while progress rises over a few frames.</summary>
        public static AsyncOperation LoadLevelAsync(int index) => Engine.pendingAsync = new AsyncOperation { level = index };

        public static void OpenURL(string url) => Console.WriteLine("url " + url);

        /// <summary>The host ends after this frame.</summary>
        public static void Quit()
        {
            Console.WriteLine("quit");
            Engine.quit = true;
        }
    }

    public class AsyncOperation
    {
        internal int level;
        public float progress;
        public bool isDone;
    }

    public static class Resources
    {
        /// <summary>Reads name.ext from the Resources folder beside the program; a missing file gives null.</summary>
        public static Object Load(string name)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            foreach (string file in Directory.GetFiles(folder, name + ".*"))
                switch (Path.GetExtension(file))
                {
                    case ".png": return new Texture2D { name = name };
                    case ".wav": return new AudioClip { name = name };
                    case ".ttf": return new Font { name = name };
                }
            return null;
        }

        public static T Load<T>(string name) where T : Object => Load(name) as T;
    }

    /// <summary>Kept in a text file of key=value lines, named by the PLAYERPREFS_FILE setting.</summary>
    public static class PlayerPrefs
    {
        public static readonly string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt";
        static readonly Dictionary<string, int> values = File.Exists(file)
            ? File.ReadLines(file).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void Save() => File.WriteAllLines(file, values.OrderBy(pair => pair.Key, StringComparer.Ordinal).Select(pair => pair.Key + "=" + pair.Value));
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop, mute;
        public void Play() => PlayOneShot(clip);
        public void PlayOneShot(AudioClip sound) => Console.WriteLine("sound " + sound?.name);
    }

    public class Collider : Component { }

    public class WheelCollider : Collider
    {
        public float motorTorque, brakeTorque, steerAngle, rpm;
    }

    public class Rigidbody : Component
    {
        public Vector3 centerOfMass, velocity;
        public float drag;
    }

    public class Camera : Behaviour { }

    public class Material
    {
        public Color color = Color.white;
        readonly SortedDictionary<string, float> floats = new SortedDictionary<string, float>();
        public void SetFloat(string name, float value) => floats[name] = value;
        public override string ToString() => "color=" + color + string.Concat(floats.Select(pair => " " + pair.Key + "=" + Mathf.Text(pair.Value).Trim('(', ')')));
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    /// <summary>
    /// There is no Java VM: this serves the interstitial ad plugin that the game names, printing an
    /// ad line for each call. The interstitial counts as loaded once it was requested.
    /// </summary>
    public class AndroidJavaObject
    {
        bool requested;

        public AndroidJavaObject(string className, params object[] args) => Console.WriteLine("ad java " + className);

        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine(string.Join(" ", new object[] { "ad java", methodName }.Concat(args)));
            requested |= methodName == "playintads";
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Console.WriteLine("ad java " + methodName);
            return (T)(object)requested;
        }
    }
}

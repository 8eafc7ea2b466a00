// Stand-in for Unity's engine: time, input, attributes, and the renderer, sound and animation parts,
// which only keep what they were given.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static int frameCount;
        /// <summary>
        /// deltaTime is always 1/60 and time is frameCount/60, so time moves only when Engine.Frame
        /// runs; in Unity both follow real elapsed time.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
        public static float time { get { return frameCount / 60f; } }
    }

    public enum KeyCode { A, D, E, F, G, I, Q, R, S, W, Space, Tab, Escape, LeftShift }

    public static class Input
    {
        static HashSet<string> held = new HashSet<string>(), previous = new HashSet<string>();

        internal static void Hold(string[] names)
        {
            previous = held;
            held = new HashSet<string>(names);
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key.ToString()); }
        public static bool GetKeyDown(KeyCode key) { return GetButtonDown(key.ToString()); }
        // "Fire1" es el botón izquierdo del ratón y "Fire2" el derecho.
        public static bool GetButtonDown(string buttonName) { return held.Contains(buttonName) && !previous.Contains(buttonName); }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1920×1080, while Unity reports the size of the actual window or
        /// display.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Engine.resources.TryGetValue(path, out Object found) ? found : null; }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Shader : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public readonly List<AudioClip> played = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip) { played.Add(clip); }
    }

    public class Camera : Behaviour
    {
        public Shader replacementShader { get; private set; }
        public string replacementTag { get; private set; }

        public void SetReplacementShader(Shader shader, string replacementTag)
        {
            replacementShader = shader;
            this.replacementTag = replacementTag;
        }
    }

    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public static int StringToHash(string name)
        {
            // This uses string.GetHashCode, which .NET may randomize per process, so an id can
            // change between runs; Unity's StringToHash gives the same id for a name every time.
            int hash = name.GetHashCode();
            names[hash] = name;
            return hash;
        }

        public void SetBool(int id, bool value) { parameters[names[id]] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
    }

    public static class GUI
    {
        public static readonly List<KeyValuePair<Rect, Texture>> drawn = new List<KeyValuePair<Rect, Texture>>();
        public static void DrawTexture(Rect position, Texture image) { drawn.Add(new KeyValuePair<Rect, Texture>(position, image)); }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }
}

namespace UnityEngine.SceneManagement
{
    // Marcador vacío: los scripts importan este espacio de nombres sin usar nada de él.
    public static class SceneManager { }
}

namespace UnityEngine.AI
{
    // Marcador vacío: los scripts importan este espacio de nombres sin usar nada de él.
    public static class NavMesh { }
}

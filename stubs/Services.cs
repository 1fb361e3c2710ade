// Stand-in for the Unity engine: input set by the host, the cursor, sound and animation printed as
// lines, cameras, sprites, UI text, and PlayerPrefs kept in a file beside the program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        LeftShift,
    }

    public static class Input
    {
        // Set by the host before each frame: the keys held, by the engine's key names, and the mouse axes.
        public static HashSet<string> held = new HashSet<string>();
        public static Dictionary<string, float> mouse = new Dictionary<string, float>();
        static HashSet<string> last = new HashSet<string>();
        static HashSet<string> down = new HashSet<string>();
        static readonly Dictionary<KeyCode, string> keys = new Dictionary<KeyCode, string>
        {
            { KeyCode.LeftShift, "left shift" },
        };
        static readonly Dictionary<string, string> buttons = new Dictionary<string, string>
        {
            { "Fire1", "mouse 0" }, { "Submit", "return" }, { "Cancel", "escape" },
        };

        internal static void NextFrame()
        {
            down = new HashSet<string>(held.Except(last));
            last = new HashSet<string>(held);
        }

        public static bool GetKey(KeyCode key) => held.Contains(keys[key]);
        public static bool GetKeyDown(string name) => down.Contains(name);
        public static bool GetButtonDown(string buttonName) => down.Contains(buttons[buttonName]);
        /// <summary>
        /// There is no smoothing here; Unity's GetAxis eases keyboard axes toward their target over
        /// time.
        /// </summary>
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);

        public static float GetAxisRaw(string axisName)
        {
            if (axisName == "Horizontal")
            {
                return Held("d") - Held("a");
            }
            if (axisName == "Vertical")
            {
                return Held("w") - Held("s");
            }
            return mouse.GetValueOrDefault(axisName);
        }

        static float Held(string name) => held.Contains(name) ? 1 : 0;
    }

    public enum CursorLockMode
    {
        None,
        Locked,
    }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    // The speaker: a sound is a printed line.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void PlayOneShot(AudioClip clip) => Console.WriteLine(gameObject.name + " plays " + clip.name);
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name) => Console.WriteLine(gameObject.name + " animates " + name);
    }

    public class Camera : Behaviour
    {
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public static class PlayerPrefs
    {
        public static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        static Dictionary<string, string> Read()
        {
            if (!File.Exists(path))
            {
                return new Dictionary<string, string>();
            }
            return File.ReadAllLines(path).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1]);
        }

        // A missing key reads 0 or "".
        public static float GetFloat(string key) => float.Parse(Read().GetValueOrDefault(key, "0"), CultureInfo.InvariantCulture);
        public static string GetString(string key) => Read().GetValueOrDefault(key, "");
        public static void SetFloat(string key, float value) => SetString(key, value.ToString(CultureInfo.InvariantCulture));

        public static void SetString(string key, string value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value;
            // Each set writes the file at once; Unity keeps changes in memory until
            // PlayerPrefs.Save is called or the application quits.
            File.WriteAllLines(path, prefs.Select(pair => pair.Key + "=" + pair.Value));
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}

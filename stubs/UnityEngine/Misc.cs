// Stand-in for the rest of the engine that the scripts call: PlayerPrefs, Debug, Gizmos, Application,
// Input, Camera, AudioSource, assets (Sprite, AudioClip), ParticleSystem, Animation and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string file;

        // The file that keeps the values (the start names it); without one they stay in memory.
        public static void UseFile(string path)
        {
            file = path;
            values.Clear();
            if (path != null && File.Exists(path))
                foreach (var line in File.ReadAllLines(path))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
                }
        }

        public static int GetInt(string key) => values.TryGetValue(key, out var v) ? int.Parse(v) : 0;
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static void SetFloat(string key, float value) => Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture));

        static void Set(string key, string value)
        {
            values[key] = value;
            if (file != null) File.WriteAllLines(file, values.Select(kv => kv.Key + "=" + kv.Value));
        }
    }

    public static class Debug
    {
        public static Action<string> output = Console.WriteLine;
        public static void Log(object message) => output(message?.ToString());
        /// <summary>
        /// The context is ignored here; Unity uses it to point at that object in the editor.
        /// </summary>
        public static void Log(object message, Object context) => Log(message);
        public static void LogError(object message) => output("Error: " + message);
        /// <summary>
        /// DrawLine and Gizmos.DrawWireSphere draw nothing here; in Unity they draw in the Scene
        /// view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static bool quit;
        public static void OpenURL(string url) => Debug.Log("Open URL: " + url);
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            quit = true;
        }
    }

    public enum KeyCode { Mouse0 }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    // Set by the start for the frame of a tap, a drag or a pinch.
    public static class Input
    {
        static bool tapped;
        static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition;
        public static int touchCount => touches.Length;
        /// <summary>
        /// The key asked for is ignored: this answers whether a tap was set for the frame, where
        /// Unity reports that one key.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => tapped;
        public static Touch GetTouch(int index) => touches[index];

        public static void Tap(Vector3 position)
        {
            mousePosition = position;
            tapped = true;
        }

        public static void SetTouches(params Touch[] frameTouches) => touches = frameTouches;

        internal static void Clear()
        {
            tapped = false;
            touches = new Touch[0];
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The screen is fixed at 1280 by 720 here, where Unity's cameras use the real screen's
        /// pixel size.
        /// </summary>
        public const float Width = 1280, Height = 720;
        public float fieldOfView = 60f;

        public static Camera main => Engine.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Ray ViewportPointToRay(Vector3 p)
        {
            float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            var dir = new Vector3((p.x * 2 - 1) * t * Width / Height, (p.y * 2 - 1) * t, 1);
            return new Ray(transform.position, transform.rotation * dir);
        }

        public Ray ScreenPointToRay(Vector3 p) => ViewportPointToRay(new Vector3(p.x / Width, p.y / Height, 0));

        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            var local = Quaternion.Inverse(transform.rotation) * (point - transform.position);
            float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return new Vector3((local.x / local.z / (t * Width / Height) + 1) / 2 * Width, (local.y / local.z / t + 1) / 2 * Height, local.z);
        }

        internal bool Sees(Vector3 point)
        {
            var local = Quaternion.Inverse(transform.rotation) * (point - transform.position);
            float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return local.z > 0.3f && local.z < 1000f && Math.Abs(local.y / local.z) <= t && Math.Abs(local.x / local.z) <= t * Width / Height;
        }
    }

    // No sound device: an AudioSource records what it plays.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public List<AudioClip> played = new List<AudioClip>();
        public AudioClip lastPlayed => played.LastOrDefault();
        public void Play() => played.Add(clip);
        /// <summary>
        /// volumeScale is ignored and Stop does nothing here; Unity scales the one-shot's volume
        /// and Stop halts the clip.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) => played.Add(oneShot);
        public void Stop() { }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
    }

    // The legacy animation component: it records the clip it was told to play.
    public class Animation : Behaviour
    {
        public string playing;
        /// <summary>
        /// Always returns true; Unity's Animation.Play returns false when no clip of that name
        /// exists.
        /// </summary>
        public bool Play(string animation)
        {
            playing = animation;
            return true;
        }
    }

    public class AsyncOperation
    {
        public bool isDone;
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}

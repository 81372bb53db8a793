// A plain stand-in for the Unity engine's services, which are not rebuilt here: no rendering, audio
// output, gravity or collision solving. Each member does plainly what the game's scripts ask of it,
// and what a player would see or hear is logged through Debug.Log.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, time, timeScale = 1;
    }

    public enum KeyCode { Space, Escape }

    // The host presses keys for the next frame and holds axes.
    public static class Input
    {
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    }

    public static class Debug
    {
        public static readonly List<string> logged = new List<string>();
        public static void Log(object message) => logged.Add(message.ToString());
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeFieldAttribute : Attribute
    {
    }

    // A blank placeholder for the art.
    public class Sprite : Object
    {
    }

    public static class Application
    {
        public static bool quit;

        public static void Quit()
        {
            quit = true;
            Debug.Log("quit");
        }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) => Debug.Log($"gizmo: {color} wire sphere at {center}, radius {radius}");
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
        public override string ToString() => value.ToString();
    }

    public static class Physics2D
    {
        // The first active collider on a layer in the mask whose box comes within radius of the point.
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            Host.All<Collider2D>().FirstOrDefault(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.Distance(point) <= radius);
    }

    public enum ForceMode2D { Force, Impulse }

    // Each fixed step the host moves its transform by velocity; the mass is 1.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force;
    }

    // A box around the transform's position.
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        internal float Distance(Vector2 point)
        {
            Vector2 c = transform.position;
            float dx = Math.Max(Math.Abs(point.x - c.x) - size.x / 2, 0), dy = Math.Max(Math.Abs(point.y - c.y) - size.y / 2, 0);
            return MathF.Sqrt(dx * dx + dy * dy);
        }
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
    }

    // Keeps its parameters so they can be read.
    public class Animator : Component
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters[name] = false;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetLayerWeight(int layerIndex, float weight) => parameters["layer " + layerIndex] = weight;
    }

    public class AudioSource : Component
    {
        public bool isPlaying;

        void Set(bool playing, string what)
        {
            isPlaying = playing;
            Debug.Log(gameObject.name + " " + what);
        }

        public void Play() => Set(true, "plays");
        public void Stop() => Set(false, "stops");
        public void Pause() => Set(false, "pauses");
    }

    public static class AudioListener
    {
        static float _volume = 1;

        public static float volume
        {
            get => _volume;
            set
            {
                if (value != _volume)
                    Debug.Log("volume " + value);
                _volume = value;
            }
        }
    }

    // Kept in memory.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static void SetInt(string key, int value) => ints[key] = value;
        public static int GetInt(string key, int defaultValue) => ints.GetValueOrDefault(key, defaultValue);
        public static void DeleteAll() => ints.Clear();
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color;
    }

    public class Text : Component
    {
        public string text;
    }

    public class Slider : Component
    {
        public float value, maxValue;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The host registers a builder for each scene: the objects a scene file would hold.
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        public static void LoadScene(string sceneName)
        {
            var build = scenes[sceneName];
            foreach (var g in Host.objects.Where(g => !g.kept).ToList())
                Host.Kill(g, false);
            Debug.Log("scene " + sceneName + " loaded");
            build();
        }
    }
}

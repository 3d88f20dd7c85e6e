// Stand-in for the Unity engine's built-in components and assets that the scripts use: Material
// (colours by property name), MeshRenderer (material gives the renderer its own copy on first read),
// Rigidbody, BoxCollider (trigger boxes), AudioSource, AudioClip, Animator, Animation, Sprite,
// PlayerPrefs (kept in a file), JsonUtility and the inspector attributes. The audio and animation
// parts do not play anything: they log and keep what they were asked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material(string name) { this.name = name; }

        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out Color c) ? c : default;
        public void SetColor(string propertyName, Color value) => colors[propertyName] = value;
        public void CopyPropertiesFromMaterial(Material source) => colors = new Dictionary<string, Color>(source.colors);
    }

    public class Renderer : Component
    {
        bool ownsMaterial;
        public Material sharedMaterial;

        public Material material
        {
            get
            {
                if (!ownsMaterial && sharedMaterial != null)
                {
                    sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                    ownsMaterial = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownsMaterial = false;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    /// <summary>Moves by velocity each physics step; no gravity.</summary>
    public class Rigidbody : Component
    {
        internal readonly HashSet<BoxCollider> inside = new HashSet<BoxCollider>();
        public float mass = 1;
        public Vector3 velocity { get; set; }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            // Only Impulse changes the velocity here; the other modes do nothing, while Unity
            // applies each of them.
            if (mode == ForceMode.Impulse) velocity += force * (1f / mass);
        }
    }

    public class Collider : Component { }

    /// <summary>A trigger box: center and size in its transform's space.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal bool Contains(Vector3 point)
        {
            Vector3 p = transform.InverseTransformPoint(point) - center;
            return Math.Abs(p.x) <= size.x / 2 && Math.Abs(p.y) <= size.y / 2 && Math.Abs(p.z) <= size.z / 2;
        }
    }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public readonly List<string> played = new List<string>();
        public bool isPaused;

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            played.Add(clip.name);
            isPaused = false;
            Debug.Log("Audio: " + name + " plays " + clip.name + " at volume " + volumeScale);
        }

        public void Pause()
        {
            isPaused = true;
            Debug.Log("Audio: " + name + " paused");
        }
    }

    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            Debug.Log("Animator: " + gameObject.name + " -> " + name);
        }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public bool Play()
        {
            // Here isPlaying stays true until Stop, and Play always gives true; in Unity isPlaying
            // turns false when the clip ends, and Play gives false when there is no clip to play.
            isPlaying = true;
            Debug.Log("Animation: " + gameObject.name + " plays");
            return true;
        }

        public void Stop() => isPlaying = false;
    }

    /// <summary>Integer preferences kept in a file of key=value lines; filePath is the setting.</summary>
    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, int> values;

        public static string filePath
        {
            get => path ??= Path.Combine(Environment.CurrentDirectory, "PlayerPrefs.txt");
            set
            {
                path = value;
                values = null;
            }
        }

        static Dictionary<string, int> Values()
        {
            if (values == null)
            {
                values = new Dictionary<string, int>();
                if (File.Exists(filePath))
                {
                    foreach (string[] kv in File.ReadAllLines(filePath).Select(l => l.Split('=')).Where(kv => kv.Length == 2))
                    {
                        values[kv[0]] = int.Parse(kv[1]);
                    }
                }
            }
            return values;
        }

        public static int GetInt(string key, int defaultValue = 0) => Values().TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            // The file is written on every SetInt; Unity keeps changes in memory until Save is
            // called or the application quits.
            File.WriteAllLines(filePath, values.Select(kv => kv.Key + "=" + kv.Value));
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Newtonsoft sets public fields and properties by name; Unity's JsonUtility takes public
        /// and [SerializeField] fields only, never properties.
        /// </summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite) =>
            Newtonsoft.Json.JsonConvert.PopulateObject(json, objectToOverwrite);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    /// <summary>Stand-in for Unity Analytics: no service is reached; each event is logged and kept.</summary>
    public static class Analytics
    {
        public static readonly List<(string name, IDictionary<string, object> data)> sent = new List<(string, IDictionary<string, object>)>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            sent.Add((customEventName, eventData));
            Debug.Log("Analytics: " + customEventName + " " + string.Join(", ", eventData.Select(kv => kv.Key + "=" + kv.Value)));
            // The result is always Ok here; Unity can also report the service as disabled or not
            // initialised.
            return AnalyticsResult.Ok;
        }
    }
}

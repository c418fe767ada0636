/*
 * Stand-in for the Unity engine's core (UnityEngine), not the engine: only the objects, components,
 * camera, input, saved values and value types that the game's scripts call, working plainly. A
 * destroyed object compares equal to null, as in Unity. The frames are run by Player.cs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original) => Player.Instantiate(original, original.transform.position, original.transform.rotation);
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => Player.Instantiate(original, position, rotation);

        // Removes the object and its children at the end of the frame.
        public static void Destroy(GameObject obj) => Player.destroyQueue.Add(obj);
        public static void DontDestroyOnLoad(GameObject target) => Player.kept.Add(target);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && ((object)transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // A new object is a root of the loaded scene; every transform is a RectTransform here.
        public GameObject(string name = "GameObject")
        {
            this.name = name;
            // The only difference is the flag; Unity also runs OnEnable or OnDisable on the
            // object's scripts, and this stub never calls either.
            transform = AddComponent<RectTransform>();
            Player.roots.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // The object first, then its children depth first.
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            // Inactive children are searched too, whereas Unity's GetComponentInChildren with no
            // argument skips inactive objects.
            for (int i = 0; found == null && i < transform.childCount; i++)
            {
                found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            }
            return found;
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine) => Player.StartCoroutine(this, routine);
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        // World position: the parent's position plus the local offset (rotation and scale of
        // parents are not applied).
        public Vector3 position
        {
            get => (object)parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = (object)parent == null ? value : value - parent.position;
        }

        /// <summary>
        /// When worldPositionStays is true, only the position is kept; Unity also keeps the world
        /// rotation and scale.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            if ((object)parent == null)
            {
                Player.roots.Remove(gameObject);
            }
            else
            {
                parent.children.Remove(this);
            }
            parent = newParent;
            if ((object)newParent == null)
            {
                Player.roots.Add(gameObject);
            }
            else
            {
                newParent.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = world;
            }
        }
    }

    public class RectTransform : Transform
    {
    }

    // An orthographic camera: orthographicSize is half the view height in world units.
    public class Camera : Component
    {
        public static Camera main { get; private set; }
        public float orthographicSize = 5;

        /// <summary>
        /// Here main is the camera built last; in Unity it is the first enabled camera tagged
        /// MainCamera.
        /// </summary>
        public Camera()
        {
            main = this;
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float pixels = Screen.height / (2 * orthographicSize);
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) * pixels + Screen.width / 2f, (p.y - c.y) * pixels + Screen.height / 2f, p.z - c.z);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 750 by 1334 pixels, while Unity reads these from the real screen
        /// or window.
        /// </summary>
        public static int width = 750;
        public static int height = 1334;
    }

    // The host sets the pointer and holds or releases the button; down and up are true on the frame
    // that the state changes.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseHeld;
        internal static bool heldLastFrame;
        /// <summary>
        /// Only button 0 ever reports a press or a release; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseHeld && !heldLastFrame;
        public static bool GetMouseButtonUp(int button) => button == 0 && !mouseHeld && heldLastFrame;
    }

    public static class Application
    {
        public static int targetFrameRate;
    }

    public static class Debug
    {
        /// <summary>
        /// Messages go to standard error, not to Unity's console.
        /// </summary>
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("error: " + message);
    }

    // Saved values, kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out object v) ? (int)v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out object v) ? (string)v : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Mathf
    {
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // max is excluded.
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static float Distance(Vector2 a, Vector2 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity => new Quaternion { w = 1 };

        // Only the turn about z, the one a 2D game uses.
        public static Quaternion Euler(float x, float y, float z)
        {
            double half = z * Math.PI / 360;
            return new Quaternion { z = (float)Math.Sin(half), w = (float)Math.Cos(half) };
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    // A blank sprite: only its size in pixels.
    public class Sprite : Object
    {
        public Rect rect;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        public int sortingOrder;
    }

    public class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[0];
        public int sortingOrder;
        public float startWidth, endWidth;

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // No sound device here: a clip is a blank placeholder and playing it makes no sound.
    public class AudioClip : Object
    {
    }

    public static class AudioSource
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Any path gives a new blank object named after the path; Unity gives null when nothing is
        /// stored there.
        /// </summary>
        public static T Load<T>(string path) where T : Object, new() => new T { name = path };
    }
}

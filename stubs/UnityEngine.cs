// Stand-in for the Unity engine: only the members that the scripts in src/, the example and
// the tests call, doing plainly what the scripts rely on. The engine itself is not rebuilt.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 down => new Vector2(0, -1);
        public static Vector2 left => new Vector2(-1, 0);
        public static Vector2 right => new Vector2(1, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y);
        public Vector2 normalized { get { var v = this; v.Normalize(); return v; } }
        public void Normalize() { var m = magnitude; if (m > 1e-5f) { x /= m; y /= m; } else { x = y = 0; } }
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            var offset = target - current;
            return offset.magnitude <= maxDistanceDelta ? target : current + offset.normalized * maxDistanceDelta;
        }
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public Vector2 min => new Vector2(x, y);
        public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static float value => (float)random.NextDouble();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        /// <summary>
        /// A plain field, 0 until the host sets it; Unity sets deltaTime itself each frame, and
        /// scripts can only read it.
        /// </summary>
        public static float deltaTime;
    }

    public class GameObject
    {
        public string name;
        public Transform transform;
        readonly List<Component> components = new List<Component>();

        // A UI object is made with typeof(RectTransform) and gets that as its transform.
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Of the types given, only RectTransform is looked at, to choose the transform; Unity
            // also adds every listed component.
            transform = (Transform)AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // Like the serializer, gives null public lists and events fresh empty ones, then calls Awake.
        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            foreach (var field in type.GetFields())
                if (field.GetValue(component) == null && (field.FieldType.IsGenericType || typeof(Events.UnityEventBase).IsAssignableFrom(field.FieldType)))
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
            components.Add(component);
            Call(component, "Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // Calls the method of that name, private ones too, on every component that has it.
        public void SendMessage(string methodName)
        {
            // When no component has the method, nothing happens; Unity by default logs an error.
            foreach (var component in components.ToList())
                Call(component, methodName);
        }

        static void Call(Component component, string methodName) =>
            component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(component, null);
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component { }

    public class Transform : Component
    {
        /// <summary>
        /// A plain field: unlike in Unity, it does not follow the parent, and setting parent moves
        /// nothing.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent;
    }

    public class RectTransform : Transform
    {
        public Vector3 anchoredPosition3D;
        public Vector2 sizeDelta;
        /// <summary>
        /// Kept apart from position here, whereas in Unity changing anchoredPosition moves position
        /// too.
        /// </summary>
        public Vector2 anchoredPosition { get => anchoredPosition3D; set => anchoredPosition3D = new Vector3(value.x, value.y, anchoredPosition3D.z); }
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    // For an overlay canvas: a rect transform's position is its pivot's screen point.
    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // cam is ignored and true is always returned, where Unity uses a given camera and can
            // return false.
            localPoint = screenPoint - rect.position;
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var localPoint);
            return rect.rect.Contains(localPoint);
        }
    }

    public class Camera : Component { }

    public class Canvas : Component
    {
        public Camera worldCamera;
    }

    public class Texture2D
    {
        public readonly int width, height;
        readonly Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        /// <summary>
        /// Out-of-range coordinates are always clamped here; Unity clamps or repeats them by the
        /// texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;
    }

    public class Sprite
    {
        public Texture2D texture;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    // Records the state it was told to play.
    public class Animator : Component
    {
        public string state;
        public void Play(string stateName) => state = stateName;
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory only, unlike Unity, which saves these between runs.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out var value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow }

    public struct Touch
    {
        public Vector2 position;
    }

    // The host's part sets the keys held and the touches of the frame.
    public static class Input
    {
        public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Touch[] touches = new Touch[0];
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
    }

    // Records each sphere drawn, with the colour it was drawn in.
    public static class Gizmos
    {
        public static Color color;
        public static List<(Vector3 center, float radius, Color color)> drawn = new List<(Vector3, float, Color)>();
        public static void DrawSphere(Vector3 center, float radius) => drawn.Add((center, radius, color));
    }
}

namespace UnityEngine.Events
{
    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action call) => listeners.Add(call);
        public void Invoke() => listeners.ForEach(call => call());
    }

    /// <summary>
    /// An empty class here: unlike Unity's, it has no AddListener or Invoke.
    /// </summary>
    public class UnityEvent<T0> : UnityEventBase { }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Carries no data here, unlike Unity's, which holds the pointer's position among other fields.
    /// </summary>
    public class PointerEventData { }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }
}

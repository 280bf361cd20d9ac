// Stand-in for the Unity engine: the small value types, services and attributes that the game's
// scripts call (vectors, Debug, Random, Resources, Application, JsonUtility, Time, Sprite,
// Canvas, yield instructions).
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0) { }
        public static Vector3 one => new Vector3(1, 1, 1);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Random
    {
        public static System.Random source = new System.Random();
        /// <summary>Excludes its maximum; returns min when max is not above it.</summary>
        public static int Range(int min, int max) => max <= min ? min : source.Next(min, max);
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            // Any path gives a new blank Sprite named after that path, unlike Unity, which returns
            // null when no such asset exists. The tests rely on this to read back, from the
            // sprite's name, the path the game asked for.
            if (typeof(T) == typeof(Sprite)) return (T)(Object)new Sprite { name = path };
            return Engine.prefabs.TryGetValue(path, out GameObject prefab) ? prefab as T : null;
        }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CardBattle");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static void Quit() => Engine.QuitRequested = true;
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class Time
    {
        /// <summary>
        /// This is a plain field that anything can set, unlike Unity's Time.time, which is a
        /// read-only property.
        /// </summary>
        public static float time;
    }

    /// <summary>A blank placeholder: the game's art is missing.</summary>
    public class Sprite : Object { }

    public class Camera : Behaviour { }

    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 point)
        {
            Vector3 p = rect.position;
            return Math.Abs(point.x - p.x) <= rect.sizeDelta.x / 2 && Math.Abs(point.y - p.y) <= rect.sizeDelta.y / 2;
        }
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            // This stub copies the screen point, ignores the rectangle and the camera, and always
            // returns true. Unity projects the point onto the rectangle's plane and can return
            // false.
            worldPoint = screenPoint;
            return true;
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DefaultExecutionOrder : Attribute
    {
        public readonly int order;
        public DefaultExecutionOrder(int order) { this.order = order; }
    }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type a, Type b = null) { } }
}

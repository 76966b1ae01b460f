// Stand-in for the Unity engine: value types, static services and the built-in components the scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override bool Equals(object o) => o is Vector2 v && v == this;
        public override int GetHashCode() => x.GetHashCode() ^ y.GetHashCode();
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public Vector3 normalized { get { float m = (float)Math.Sqrt(x * x + y * y + z * z); return m > 1e-5f ? this * (1 / m) : zero; } }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    /// <summary>A rotation; the game turns things about the z axis only, so it keeps that angle in degrees.</summary>
    public struct Quaternion
    {
        readonly float angle;
        internal Quaternion(float zDegrees) { angle = ((zDegrees % 360) + 360) % 360; }
        internal float z => angle;
        public static Quaternion identity => new Quaternion(0);
        public Vector3 eulerAngles => new Vector3(0, 0, angle);
        /// <summary>
        /// Only the sign of axis.z is read, so any axis in the x-y plane acts as the +z axis here,
        /// unlike Unity, which rotates about the given axis.
        /// </summary>
        public static Quaternion AngleAxis(float angle, Vector3 axis) => new Quaternion(axis.z >= 0 ? angle : -angle);
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            double r = q.angle * Math.PI / 180;
            // Only x and y are turned about the z axis, and z passes through unchanged, unlike
            // Unity's full three-dimensional rotation.
            return new Vector3((float)(v.x * Math.Cos(r) - v.y * Math.Sin(r)), (float)(v.x * Math.Sin(r) + v.y * Math.Cos(r)), v.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public enum TextAnchor { UpperLeft, UpperRight }

    public enum KeyCode { Escape, E, F, Q }

    public static class Mathf
    {
        public const float Rad2Deg = (float)(180 / Math.PI);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);
        public static float Abs(float f) => Math.Abs(f);
        public static float Atan(float f) => (float)Math.Atan(f);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) => rng = new System.Random(seed);
        /// <summary>As Unity: max exclusive; where max is not above min, min when equal, else a value in (max, min].</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive == minInclusive) return minInclusive;
            if (maxExclusive > minInclusive) return rng.Next(minInclusive, maxExclusive);
            return rng.Next(maxExclusive + 1, minInclusive + 1);
        }
        /// <summary>As Unity: both ends inclusive.</summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)rng.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static string streamingAssetsPath => System.IO.Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static void Quit() => Engine.quitRequested = true;
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.resources.TryGetValue(path, out var o) ? o : null;
        public static Object Load(string path, Type systemTypeInstance) { Object o = Load(path); return systemTypeInstance.IsInstanceOfType(o) ? o : null; }
    }

    /// <summary>The input of one frame, set by the host and cleared after the frame.</summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly HashSet<int> mouseButtonsDown = new HashSet<int>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => mouseButtonsDown.Contains(button);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
        /// <summary>
        /// This returns the same value as GetAxis, unlike Unity, where GetAxis smooths keyboard and
        /// joystick input and GetAxisRaw does not.
        /// </summary>
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        internal static void Clear() { keysDown.Clear(); mouseButtonsDown.Clear(); axes.Remove("Mouse ScrollWheel"); }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed at 1920 by 1080 and can be set, unlike Unity, where they are read-only
        /// and report the real window size.
        /// </summary>
        public static int width = 1920, height = 1080;
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        internal bool loaded;
        public bool isDone { get; internal set; }
    }

    public class Sprite : Object { }

    public class Collider2D : Behaviour { }

    public class Rigidbody2D : Component
    {
        /// <summary>
        /// The velocity is only stored, and nothing moves the body, unlike Unity, where physics
        /// moves it each step.
        /// </summary>
        public Vector2 velocity;
    }

    /// <summary>Takes the parameters it is told; nothing is animated.</summary>
    public class Animator : Behaviour
    {
        public void SetFloat(string name, float value) { }
        public void SetBool(string name, bool value) { }
        public void SetTrigger(string name) { }
    }

    public class AnimationState
    {
        public float speed = 1, time, length = 1;
    }

    /// <summary>Keeps its clips' states; Play only says whether the clip is there, nothing is animated.</summary>
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public void AddClip(string name) => states[name] = new AnimationState();
        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : null;
        /// <summary>
        /// This always returns true, unlike Unity, which returns false when there is no default
        /// clip to play.
        /// </summary>
        public bool Play() => true;
        public bool Play(string animation) => states.ContainsKey(animation);
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.All())
                    if (go.tag == "MainCamera" && go.GetComponent<Camera>() is Camera c && c.isActiveAndEnabled) return c;
                return null;
            }
        }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }
}

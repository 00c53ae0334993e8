// Stand-in of the Unity engine, not Unity itself: its value types, static services and the plain
// components that the game's scripts use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 one => new Vector3(1f, 1f, 1f);
        public static Vector3 left => new Vector3(-1f, 0f, 0f);
        public static Vector3 right => new Vector3(1f, 0f, 0f);
        public static Vector3 up => new Vector3(0f, 1f, 0f);

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        /// <summary>As Unity's: equal within 1e-5.</summary>
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && this == v;
        public override int GetHashCode() => HashCode.Combine(x, y, z);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return a + (b - a) * t;
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero => new Vector2(0f, 0f);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public static float Sin(float f) => (float)Math.Sin(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
    }

    public static class Time
    {
        /// <summary>Seconds since the scene loaded, at the start of this frame.</summary>
        public static float time { get; internal set; }
        /// <summary>Every frame lasts a fixed 1/60 s.</summary>
        public static float deltaTime => 1f / 60f;
    }

    public static class Screen
    {
        /// <summary>Pixels; portrait 1080 x 1920 unless the host sets them.</summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    /// <summary>The host sets the finger's (mouse button 0's) place and whether it is down.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool buttonHeld;
        internal static bool buttonDown;

        public static bool GetMouseButton(int button) => button == 0 && buttonHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && buttonDown;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        /// <summary>An editor gizmo: nothing to draw here.</summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
    }

    public static class GUI
    {
        /// <summary>This frame's labels, for the host to print.</summary>
        public static readonly List<string> labels = new List<string>();
        public static Color contentColor;

        /// <summary>
        /// Keeps only the text: position and contentColor are ignored and nothing is drawn, unlike
        /// Unity's GUI.Label.
        /// </summary>
        public static void Label(Rect position, string text) => labels.Add(text);
    }

    public class GUIStyle { }

    public class Texture : Object { }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Texture mainTexture;

        public Material() { }
        /// <summary>
        /// Copies only the name and main texture, while Unity's copy constructor copies the shader
        /// and all its properties.
        /// </summary>
        public Material(Material source) { name = source.name; mainTexture = source.mainTexture; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class MeshRenderer : Component
    {
        public Material sharedMaterial;
        Material own;

        /// <summary>As Unity's: this renderer's own copy of the shared material.</summary>
        public Material material
        {
            get => own ??= sharedMaterial == null ? null : new Material(sharedMaterial);
            set => own = sharedMaterial = value;
        }
    }

    public class AsyncOperation
    {
        internal System.Threading.Tasks.Task task;
        public bool isDone => task.IsCompleted;
    }

    /// <summary>Unity's rules on Newtonsoft.Json: public fields only, objects made without running a
    /// constructor.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            DateParseHandling = DateParseHandling.None,
        };

        /// <summary>
        /// Newtonsoft also reads a top-level JSON array and dictionary fields, which Unity's
        /// JsonUtility does not.
        /// </summary>
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);

        class FieldResolver : DefaultContractResolver
        {
            /// <summary>
            /// Only public instance fields are read and written, unlike Unity's JsonUtility, which
            /// also takes private fields marked SerializeField.
            /// </summary>
            protected override List<MemberInfo> GetSerializableMembers(Type type) =>
                new List<MemberInfo>(type.GetFields(BindingFlags.Public | BindingFlags.Instance));

            protected override JsonObjectContract CreateObjectContract(Type type)
            {
                JsonObjectContract contract = base.CreateObjectContract(type);
                contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(type);
                contract.DefaultCreatorNonPublic = false;
                return contract;
            }
        }
    }
}

// A stand-in for the Unity engine: screen, input, time, logging, assets and JSON.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UnityEngine
{
    public enum FullScreenMode { FullScreenWindow, Windowed }

    public record struct Resolution(int width, int height)
    {
        public override string ToString() => width + " x " + height;
    }

    /// <summary>
    /// The window; the host sets its size and the monitor's.
    /// </summary>
    public static class Screen
    {
        public static int width, height;
        public static Resolution currentResolution;
        public static bool fullScreen;
        public static FullScreenMode fullScreenMode = FullScreenMode.Windowed;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
            fullScreenMode = fullscreen ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed;
        }
    }

    /// <summary>
    /// The host sets the axes that read non-zero and the mouse position.
    /// </summary>
    public static class Input
    {
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Time
    {
        public const float deltaTime = 1 / 60f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static string streamingAssetsPath;
    }

    public record struct Vector2(float x, float y);

    public record struct Vector3(float x, float y, float z);

    public class Sprite : Object { }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Material : Object
    {
        Dictionary<string, int> ints = new Dictionary<string, int>();
        internal Material() { }
        public Material(Material source) => ints = new Dictionary<string, int>(source.ints);
        public void SetInt(string name, int value) => ints[name] = value;
        public int GetInt(string name) => ints.TryGetValue(name, out int value) ? value : 0;
    }

    public class SerializeField : Attribute { }

    /// <summary>
    /// Every operation in the stand-in is done when it is returned, so a handler runs as it is added.
    /// </summary>
    public class AsyncOperation
    {
        public event Action<AsyncOperation> completed
        {
            add => value(this);
            remove { }
        }
    }

    /// <summary>
    /// Public fields to and from JSON; a Sprite is written and read as its name.
    /// </summary>
    public static class JsonUtility
    {
        static JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            Converters = { new SpriteConverter() },
        };

        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);

        class SpriteConverter : JsonConverter<Sprite>
        {
            public override void WriteJson(JsonWriter writer, Sprite value, JsonSerializer serializer) => writer.WriteValue(value?.name);

            public override Sprite ReadJson(JsonReader reader, Type objectType, Sprite existingValue, bool hasExistingValue, JsonSerializer serializer) =>
                reader.Value is string name ? new Sprite { name = name } : null;
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum CompareFunction { Disabled, Never, Less, Equal, LessEqual, Greater, NotEqual, GreaterEqual, Always }
}

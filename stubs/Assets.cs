// Plain stand-in for Unity's engine (UnityEngine, UnityEngine.U2D), written for this game: sprites,
// animators, sounds and cameras are records only, and Resources reads the game's assets from plain
// JSON and PNG files in the Resources folder beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public int width, height;
    }

    public class Sprite : Object
    {
        public Texture2D texture;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;
    }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        internal readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => FindObjectOfType<Camera>();
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        /// <summary>
        /// Forgets loaded assets when a scene loads, so that the next load reads them afresh.
        /// </summary>
        internal static void UnloadUnused() => _loaded.Clear();

        /// <summary>
        /// The same path gives the same asset; a missing file gives null.
        /// </summary>
        public static T Load<T>(string path) where T : Object => (T)Load(typeof(T), path);

        private static Object Load(Type type, string path)
        {
            if (_loaded.TryGetValue(path, out var asset)) return asset;
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (type == typeof(Sprite))
            {
                if (!File.Exists(file + ".png")) return null;
                // A PNG's width and height stand big-endian at bytes 16 and 20.
                var png = File.ReadAllBytes(file + ".png");
                int Int(int at) => png[at] << 24 | png[at + 1] << 16 | png[at + 2] << 8 | png[at + 3];
                asset = new Sprite { texture = new Texture2D { width = Int(16), height = Int(20) } };
            }
            else
            {
                if (!File.Exists(file + ".json")) return null;
                using var json = JsonDocument.Parse(File.ReadAllText(file + ".json"));
                asset = (Object)Read(json.RootElement, type);
            }
            asset.name = Path.GetFileName(path);
            return _loaded[path] = asset;
        }

        /// <summary>
        /// Public fields by name; enums by name; a Unity object as its Resources path.
        /// </summary>
        private static object Read(JsonElement json, Type type)
        {
            if (typeof(Object).IsAssignableFrom(type) && json.ValueKind == JsonValueKind.String)
                return Load(type, json.GetString());
            if (type.IsEnum) return Enum.Parse(type, json.GetString());
            if (type.IsArray)
            {
                var array = Array.CreateInstance(type.GetElementType(), json.GetArrayLength());
                int i = 0;
                foreach (var item in json.EnumerateArray()) array.SetValue(Read(item, type.GetElementType()), i++);
                return array;
            }
            if (json.ValueKind != JsonValueKind.Object) return json.Deserialize(type);
            var obj = Activator.CreateInstance(type);
            foreach (var property in json.EnumerateObject())
            {
                var field = type.GetField(property.Name) ?? throw new InvalidDataException($"{type.Name} has no field {property.Name}");
                field.SetValue(obj, Read(property.Value, field.FieldType));
            }
            return obj;
        }
    }
}

namespace UnityEngine.U2D
{
    public class PixelPerfectCamera : MonoBehaviour { }
}

// Stand-in for the engine's assets and Resources: text and bytes read from the Resources folder of
// the build output; images are blank named placeholders (no renderer).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Assets come from disk on demand. Files become TextAssets or blank 100 by 100 images, cached
    /// by file and type, and no image is ever decoded.
    /// </summary>
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text => Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        public byte[] bytes => data;
        public override string ToString() => text;
    }

    public class Texture : Object
    {
        public int width { get; set; } = 100;
        public int height { get; set; } = 100;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        internal Texture2D() { }
        public static Texture2D whiteTexture => new Texture2D(4, 4) { name = "white" };
        /// <summary>
        /// Returns true for any non-null bytes and leaves the size unchanged, unlike Unity, which
        /// decodes the image, resizes the texture and returns false on data it cannot decode.
        /// </summary>
        public bool LoadImage(byte[] data) => data != null;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100;
        /// <summary>
        /// Centred at the origin whatever the pivot, whereas Unity shifts a sprite's bounds by its
        /// pivot.
        /// </summary>
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture?.name ?? "" };
        /// <summary>A blank placeholder sprite named like its asset.</summary>
        public static Sprite Placeholder(string name) => Create(new Texture2D(100, 100) { name = name }, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
    }

    public class ScriptableObject : Object
    {
        internal static readonly List<ScriptableObject> all = new List<ScriptableObject>();
        public ScriptableObject() { all.Add(this); }
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            EngineLoop.CallAwake(so);
            return so;
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Never null. Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }
    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg", ".psd", ".tga", ".gif", ".bmp" };

        /// <summary>The Resources folder read; the build output's Resources by default.</summary>
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static void Reset() { registered.Clear(); loaded.Clear(); }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            if (registered.TryGetValue(path, out var r) && type.IsInstanceOfType(r)) return r;
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(path);
            foreach (var file in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
                if (Path.GetFileNameWithoutExtension(file) == name && !file.EndsWith(".meta"))
                {
                    var asset = FromFile(file, type);
                    if (asset != null) return asset;
                }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static Object[] LoadAll(string path, Type type)
        {
            var result = new List<Object>();
            string prefix = path.TrimEnd('/');
            foreach (var p in registered) if ((prefix == "" || p.Key.StartsWith(prefix + "/")) && type.IsInstanceOfType(p.Value)) result.Add(p.Value);
            string dir = Path.Combine(Root, path);
            if (Directory.Exists(dir))
                foreach (var file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                {
                    if (file.EndsWith(".meta")) continue;
                    var asset = FromFile(file, type);
                    if (asset != null) result.Add(asset);
                }
            else if (Load(path, type) is Object single) result.Add(single);
            // As in the Unity editor, the project's own Resources folders (under Assets/ of the working
            // directory, where editor tools write assets) are read too.
            string assets = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
            if (Directory.Exists(assets))
                foreach (var resources in Directory.GetDirectories(assets, "Resources", SearchOption.AllDirectories).OrderBy(d => d, StringComparer.Ordinal))
                    if (Directory.Exists(Path.Combine(resources, path)))
                        foreach (var file in Directory.GetFiles(Path.Combine(resources, path), "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                            if (!file.EndsWith(".meta") && FromFile(file, type) is Object asset) result.Add(asset);
            return result.ToArray();
        }

        /// <summary>
        /// Only images asked for as Sprite or Texture, and other files asked for as TextAsset or
        /// Object, are made. Any other type gives null, so prefabs, audio and ScriptableObject
        /// assets never load here.
        /// </summary>
        static Object FromFile(string file, Type type)
        {
            string key = file + "|" + type.Name;
            if (loaded.TryGetValue(key, out var cached)) return cached;
            string name = Path.GetFileNameWithoutExtension(file);
            bool image = ImageExtensions.Contains(Path.GetExtension(file).ToLowerInvariant());
            Object asset = null;
            if (image)
            {
                if (type == typeof(Sprite) || type == typeof(Object)) asset = Sprite.Placeholder(name);
                else if (type == typeof(Texture2D) || type == typeof(Texture)) asset = new Texture2D(100, 100) { name = name };
            }
            else if (type == typeof(TextAsset) || type == typeof(Object)) asset = new TextAsset(File.ReadAllBytes(file)) { name = name };
            if (asset != null) loaded[key] = asset;
            return asset;
        }

        /// <summary>
        /// Frees nothing and keeps the cache, unlike Unity, which unloads assets no longer
        /// referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }
}

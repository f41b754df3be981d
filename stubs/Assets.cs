// Stand-in for Unity's assets (UnityEngine): Resources over Assets/Resources (ScriptableObjects as
// JSON files, Sprites as PNGs, prefabs registered by the player), Sprite, Texture2D with PNG in and
// out (StbImageSharp, StbImageWriteSharp), a blank RenderTexture, PlayerPrefs in a file, AssetBundle
// as a zip of PNGs, and an Animator that only keeps its triggers. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Object> Cache = new Dictionary<string, Object>();

        internal static string Root => Path.GetFullPath(Settings.Get("UNITY_RESOURCES_PATH", Path.Combine(AppContext.BaseDirectory, "Assets", "Resources")));

        internal static void Clear()
        {
            Prefabs.Clear();
            Cache.Clear();
        }

        public static Object Load(string path) => Load<Object>(path);

        public static T Load<T>(string path) where T : Object
        {
            if (string.IsNullOrEmpty(path)) return null;
            if (Prefabs.TryGetValue(path, out GameObject prefab)) return prefab as T;
            return LoadPath(path) as T;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .Where(f => f.EndsWith(".json") || f.EndsWith(".png"))
                .Select(f => Path.GetRelativePath(Root, f).Replace('\\', '/'))
                .Select(f => f.Substring(0, f.LastIndexOf('.')))
                .OrderBy(f => f, StringComparer.Ordinal)
                .Select(LoadPath).OfType<T>().ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // The operation is finished before it is returned and frees nothing, whereas Unity
            // unloads unreferenced assets over the following frames.
            var op = new AsyncOperation();
            op.Finish();
            return op;
        }

        static Object LoadPath(string path)
        {
            if (Cache.TryGetValue(path, out Object cached)) return cached;
            string file = Path.Combine(Root, path);
            if (File.Exists(file + ".png"))
            {
                Sprite sprite = Sprite.FromPng(File.ReadAllBytes(file + ".png"), Path.GetFileName(path));
                return Cache[path] = sprite;
            }
            if (!File.Exists(file + ".json")) return null;
            JObject json = JObject.Parse(File.ReadAllText(file + ".json"));
            string script = (string)json["m_Script"];
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(script)).FirstOrDefault(t => t != null)
                ?? throw new InvalidDataException(path + ": no class " + script);
            var asset = (Object)Serialization.Create(type);
            asset.name = Path.GetFileName(path);
            Cache[path] = asset;
            var serializer = JsonSerializer.Create(UnityContractResolver.Settings);
            foreach (var f in Serialization.Fields(type))
                if (json.TryGetValue(f.Name, out JToken token)) f.SetValue(asset, Read(token, f.FieldType, serializer));
            return asset;
        }

        /// <summary>A reference to another asset is written as that asset's Resources path.</summary>
        static object Read(JToken token, Type type, JsonSerializer serializer)
        {
            if (token.Type == JTokenType.Null) return null;
            if (typeof(Object).IsAssignableFrom(type)) return string.IsNullOrEmpty((string)token) ? null : LoadPath((string)token);
            if (type.IsArray && typeof(Object).IsAssignableFrom(type.GetElementType()))
            {
                JToken[] items = token.ToArray();
                Array array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) array.SetValue(Read(items[i], type.GetElementType(), serializer), i);
                return array;
            }
            return token.ToObject(type, serializer);
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture2D : Texture
    {
        internal byte[] Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            format = textureFormat;
            Resize(width, height);
        }

        public TextureFormat format { get; private set; }

        internal void Resize(int w, int h)
        {
            width = w;
            height = h;
            // Each pixel always takes four bytes, RGBA, even for an RGB24 texture, where Unity
            // stores three bytes per pixel.
            Pixels = new byte[w * h * 4];
        }

        /// <summary>
        /// Out-of-range coordinates are always clamped to the edge here, whereas Unity clamps or
        /// repeats them according to the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y)
        {
            int i = (Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)) * 4;
            return new Color32(Pixels[i], Pixels[i + 1], Pixels[i + 2], Pixels[i + 3]);
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            Color32 c = color;
            int i = (y * width + x) * 4;
            Pixels[i] = c.r; Pixels[i + 1] = c.g; Pixels[i + 2] = c.b; Pixels[i + 3] = c.a;
        }

        /// <summary>
        /// Nothing is uploaded here, unlike Unity's Apply, which sends the pixel changes to the
        /// GPU; SetPixel already writes into the array that GetPixel reads.
        /// </summary>
        public void Apply() { }

        /// <summary>Reads the active render target: nothing is rendered here, so it is blank (opaque black).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, new Color(0, 0, 0, 1));
        }
    }

    public static class ImageConversion
    {
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            try
            {
                ImageResult image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                tex.Resize(image.Width, image.Height);
                // Unity's rows run bottom to top.
                for (int y = 0; y < image.Height; y++)
                    Buffer.BlockCopy(image.Data, (image.Height - 1 - y) * image.Width * 4, tex.Pixels, y * image.Width * 4, image.Width * 4);
                return true;
            }
            catch (Exception) { return false; }
        }

        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            byte[] rows = new byte[tex.Pixels.Length];
            for (int y = 0; y < tex.height; y++)
                Buffer.BlockCopy(tex.Pixels, (tex.height - 1 - y) * tex.width * 4, rows, y * tex.width * 4, tex.width * 4);
            using var stream = new MemoryStream();
            bool rgb = tex.format == TextureFormat.RGB24;
            byte[] data = rgb ? rows.Where((b, i) => i % 4 != 3).ToArray() : rows;
            new ImageWriter().WritePng(data, tex.width, tex.height, rgb ? StbImageWriteSharp.ColorComponents.RedGreenBlue : StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>
        /// The rect and pivot are ignored, so the sprite always covers the whole texture, while
        /// Unity's sprite covers only the given rect and uses the given pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture.name };

        internal static Sprite FromPng(byte[] png, string name)
        {
            var tex = new Texture2D(2, 2) { name = name };
            tex.LoadImage(png);
            return new Sprite { texture = tex, name = name };
        }

        /// <summary>The blank placeholder for art a scene would have referenced.</summary>
        internal static Sprite Blank(string name) => new Sprite { texture = new Texture2D(4, 4) { name = name }, name = name };
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
    }

    public class Shader : Object
    {
        /// <summary>
        /// A Shader is made for any name, so this never gives null, unlike Unity, which gives null
        /// for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Material(Shader shader) { name = shader?.name ?? ""; }
    }

    public class AnimationClip : Object { }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    /// <summary>Keeps the triggers set; plays no animation, so no clip is ever current.</summary>
    public class Animator : Behaviour
    {
        [NonSerialized] internal readonly HashSet<string> Triggers = new HashSet<string>();
        public void SetTrigger(string name) => Triggers.Add(name);
        public void ResetTrigger(string name) => Triggers.Remove(name);
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) => new AnimatorClipInfo[0];
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> _values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Values => _values ??= File.Exists(FilePath)
            ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
            : new Dictionary<string, object>();

        internal static void Reload() { _values = null; }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out object v) && v is long l ? (int)l : v is int i ? i : defaultValue;
        public static string GetString(string key) => Values.TryGetValue(key, out object v) && v is string s ? s : "";
        /// <summary>
        /// Each set writes the whole file at once, whereas Unity keeps changes in memory until Save
        /// is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = (long)value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
    }

    /// <summary>The stand-in bundle format: a zip of PNGs, each named after its asset.</summary>
    public class AssetBundle : Object
    {
        Dictionary<string, byte[]> _entries;

        public static AssetBundle LoadFromFile(string path) => File.Exists(path) ? FromBytes(File.ReadAllBytes(path), Path.GetFileName(path)) : null;

        internal static AssetBundle FromBytes(byte[] bytes, string name)
        {
            try
            {
                using var zip = new ZipArchive(new MemoryStream(bytes), ZipArchiveMode.Read);
                var entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
                foreach (ZipArchiveEntry e in zip.Entries.Where(e => e.Name.EndsWith(".png")))
                {
                    using var s = new MemoryStream();
                    e.Open().CopyTo(s);
                    entries[Path.GetFileNameWithoutExtension(e.Name)] = s.ToArray();
                }
                return new AssetBundle { _entries = entries, name = name };
            }
            catch (InvalidDataException)
            {
                Debug.LogError("Unable to read header from archive file: " + name);
                return null;
            }
        }

        public string[] GetAllAssetNames() => _entries.Keys.Select(k => k.ToLowerInvariant() + ".png").ToArray();

        public T LoadAsset<T>(string name) where T : Object
        {
            if (_entries == null || name == null || !_entries.TryGetValue(name, out byte[] png)) return null;
            // Every entry loads as a Sprite, so asking for a type a Sprite can't be cast to gives
            // null, unlike Unity, which gives the asset of that type stored under the name.
            return Sprite.FromPng(png, name) as T;
        }

        /// <summary>
        /// The argument is ignored: sprites already loaded from the bundle stay usable, while Unity
        /// destroys them when it is true.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            _entries = null;
            m_Destroyed = true;
        }
    }
}

// Stand-in for Unity's asset loading: Resources, AssetBundle, textures and sprites (not the real engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Missing prefabs and art are blank placeholders: a GameObject named after the path's last segment, carrying the
    /// game MonoBehaviour of that class name if there is one. A ScriptableObject comes from Resources/&lt;path&gt;.json.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> behaviours = new Dictionary<string, Type>();

        internal static void Clear() => cache.Clear();

        public static T Load<T>(string path) where T : Object
        {
            Type t = typeof(T);
            string key = t.FullName + ":" + path;
            if (cache.TryGetValue(key, out Object o) && o != null)
            {
                return (T)o;
            }
            string n = path.Substring(path.LastIndexOf('/') + 1);
            if (typeof(ScriptableObject).IsAssignableFrom(t))
            {
                string file = Path.Combine(Application.dataPath, "Resources", path + ".json");
                o = File.Exists(file) ? (Object)JsonAsset.Read(JsonDocument.Parse(File.ReadAllText(file)).RootElement, t) : ScriptableObject.CreateInstance(t);
            }
            else if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                var g = new GameObject(n, true);
                Type b = Behaviour(n);
                if (b != null)
                {
                    g.AddComponent(b);
                }
                o = t == typeof(GameObject) ? g : (Object)g.GetComponent<T>();
            }
            else
            {
                o = t == typeof(Texture2D) ? new Texture2D(2, 2) : (Object)Activator.CreateInstance(t, true);
            }
            o.name = n;
            cache[key] = o;
            return (T)o;
        }

        /// <summary>The game's concrete MonoBehaviour class of that name, from assemblies that use the stand-in.</summary>
        private static Type Behaviour(string InName)
        {
            if (behaviours.TryGetValue(InName, out Type found))
            {
                return found;
            }
            Assembly stub = typeof(Object).Assembly;
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (found != null || a == stub || !Array.Exists(a.GetReferencedAssemblies(), r => r.Name == stub.GetName().Name))
                {
                    continue;
                }
                foreach (var t in a.GetTypes())
                {
                    if (t.Name == InName && !t.IsAbstract && typeof(MonoBehaviour).IsAssignableFrom(t))
                    {
                        found = t;
                        break;
                    }
                }
            }
            behaviours[InName] = found;
            return found;
        }
    }

    /// <summary>An asset bundle file: a JSON object whose keys are asset names, each holding that asset's public fields.</summary>
    public class AssetBundle : Object
    {
        private JsonElement assets;

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return new AssetBundle { assets = JsonDocument.Parse(File.ReadAllText(path)).RootElement, name = Path.GetFileName(path) };
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            if (!assets.TryGetProperty(name, out JsonElement e))
            {
                return null;
            }
            var o = (T)JsonAsset.Read(e, typeof(T));
            o.name = name;
            return o;
        }
    }

    /// <summary>Fills an object from JSON by public field names; enums by member name, char from a one-letter string.</summary>
    internal static class JsonAsset
    {
        internal static object Read(JsonElement e, Type t)
        {
            if (e.ValueKind == JsonValueKind.Null)
            {
                return null;
            }
            if (t == typeof(string))
            {
                return e.GetString();
            }
            if (t == typeof(char))
            {
                return e.GetString()[0];
            }
            if (t.IsEnum)
            {
                return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt32());
            }
            if (t == typeof(bool))
            {
                return e.GetBoolean();
            }
            if (t.IsPrimitive || t == typeof(decimal))
            {
                return Convert.ChangeType(e.GetDouble(), t);
            }
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = new List<JsonElement>(e.EnumerateArray());
                IList list = t.IsArray ? Array.CreateInstance(et, items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++)
                {
                    if (t.IsArray)
                    {
                        list[i] = Read(items[i], et);
                    }
                    else
                    {
                        list.Add(Read(items[i], et));
                    }
                }
                return list;
            }
            object o = typeof(ScriptableObject).IsAssignableFrom(t) ? ScriptableObject.CreateInstance(t)
                : t.IsValueType || t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t);
            foreach (var p in e.EnumerateObject())
            {
                FieldInfo f = t.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public);
                f?.SetValue(o, Read(p.Value, f.FieldType));
            }
            return o;
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    /// <summary>Keeps loaded image bytes and reads a PNG's or JPEG's size from them.</summary>
    public class Texture2D : Texture
    {
        private byte[] data;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public bool LoadImage(byte[] bytes)
        {
            if (bytes == null || bytes.Length < 24)
            {
                return false;
            }
            if (bytes[0] == 0x89 && bytes[1] == 'P')
            {
                width = Big(bytes, 16, 4);
                height = Big(bytes, 20, 4);
            }
            else if (bytes[0] == 0xFF && bytes[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < bytes.Length && bytes[i] == 0xFF)
                {
                    int m = bytes[i + 1];
                    if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                    {
                        height = Big(bytes, i + 5, 2);
                        width = Big(bytes, i + 7, 2);
                        break;
                    }
                    i += 2 + Big(bytes, i + 2, 2);
                }
            }
            else
            {
                return false;
            }
            data = bytes;
            return true;
        }

        private static int Big(byte[] b, int at, int n)
        {
            int v = 0;
            for (int i = 0; i < n; i++)
            {
                v = (v << 8) | b[at + i];
            }
            return v;
        }

        /// <summary>The loaded PNG, else a blank (transparent) PNG of this size.</summary>
        public byte[] EncodeToPNG()
        {
            if (data != null && data[0] == 0x89)
            {
                return data;
            }
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            {
                var row = new byte[1 + width * 4];
                for (int y = 0; y < height; y++)
                {
                    z.Write(row, 0, row.Length);
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 });
            var ihdr = new byte[13];
            BitConverter.GetBytes(System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(width)).CopyTo(ihdr, 0);
            BitConverter.GetBytes(System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(height)).CopyTo(ihdr, 4);
            ihdr[8] = 8;
            ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void Chunk(Stream InPng, string InType, byte[] InData)
        {
            var body = new byte[4 + InData.Length];
            for (int i = 0; i < 4; i++)
            {
                body[i] = (byte)InType[i];
            }
            InData.CopyTo(body, 4);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
                }
            }
            WriteBig(InPng, (uint)InData.Length);
            InPng.Write(body);
            WriteBig(InPng, ~crc);
        }

        private static void WriteBig(Stream InStream, uint InValue)
        {
            InStream.Write(new[] { (byte)(InValue >> 24), (byte)(InValue >> 16), (byte)(InValue >> 8), (byte)InValue });
        }
    }

    public static class ImageConversion
    {
        public static bool LoadImage(Texture2D tex, byte[] data) => tex.LoadImage(data);
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = texture?.name ?? "" };
    }
}

namespace UnityEngine.U2D
{
    /// <summary>A blank atlas: every sprite asked for is a blank sprite of that name.</summary>
    public class SpriteAtlas : Object
    {
        public Sprite GetSprite(string name)
        {
            var s = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
            s.name = name;
            return s;
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): Resources (text files on disk under Engine.ResourcesPath,
// objects the host registered, blank placeholders for art), TextAsset, AsyncOperation, ScriptableObject.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        public float progress { get; internal set; }
    }

    public class ScriptableObject : Object
    {
    }

    public class TextAsset : Object
    {
        private readonly byte[] data;

        internal TextAsset(string name, byte[] data)
        {
            this.name = name;
            this.data = data;
        }

        public string text
        {
            get
            {
                using (StreamReader reader = new StreamReader(new MemoryStream(data), Encoding.UTF8, true))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }

    public static class Resources
    {
        private static readonly string[] TextExtensions = { ".txt", ".csv", ".bytes", ".xml", ".json" };
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type type)
        {
            path = Normalize(path);
            Object asset;
            if (registered.TryGetValue(path, out asset) && !Object.IsNull(asset))
            {
                return Typed(asset, type);
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                string file = TextFile(Path.Combine(Engine.ResourcesPath, path));
                if (file != null)
                {
                    return ReadText(file);
                }
            }
            if (type == typeof(Object) || type == typeof(GameObject) || type == typeof(TextAsset)
                || typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                return null;
            }
            // A missing art asset: a blank one of the asked type, the same each time.
            string key = type.FullName + ":" + path;
            if (!loaded.TryGetValue(key, out asset) || Object.IsNull(asset))
            {
                // Unity's Resources.Load returns null for an asset that is not there. This stub
                // instead creates a blank object of the asked type.
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = Path.GetFileName(path);
                loaded[key] = asset;
            }
            return asset;
        }

        public static Object[] LoadAll(string path, Type type)
        {
            path = Normalize(path);
            List<Object> result = new List<Object>();
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                string folder = Path.Combine(Engine.ResourcesPath, path);
                if (Directory.Exists(folder))
                {
                    List<string> files = new List<string>(Directory.GetFiles(folder));
                    files.Sort(StringComparer.Ordinal);
                    foreach (string file in files)
                    {
                        if (Array.IndexOf(TextExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0)
                        {
                            result.Add(ReadText(file));
                        }
                    }
                }
            }
            foreach (KeyValuePair<string, Object> e in registered)
            {
                string dir = Path.GetDirectoryName(e.Key) ?? string.Empty;
                Object typed = Typed(e.Value, type);
                if (string.Equals(dir.Replace('\\', '/'), path, StringComparison.OrdinalIgnoreCase) && typed != null)
                {
                    result.Add(typed);
                }
            }
            return result.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded here: the operation comes back already finished. Unity frees
            // unused assets over the course of the operation.
            AsyncOperation op = new AsyncOperation();
            op.progress = 1f;
            op.isDone = true;
            return op;
        }

        internal static string Normalize(string path)
        {
            return path.Replace('\\', '/').Trim('/');
        }

        internal static void Clear()
        {
            registered.Clear();
            loaded.Clear();
        }

        private static Object Typed(Object asset, Type type)
        {
            if (type.IsInstanceOfType(asset))
            {
                return asset;
            }
            GameObject go = asset as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(type))
            {
                return go.GetComponent(type);
            }
            return null;
        }

        private static string TextFile(string pathWithoutExtension)
        {
            foreach (string ext in TextExtensions)
            {
                if (File.Exists(pathWithoutExtension + ext))
                {
                    return pathWithoutExtension + ext;
                }
            }
            return null;
        }

        private static TextAsset ReadText(string file)
        {
            return new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
        }
    }
}

// Stand-in for Unity's engine: Resources.Load (registered assets, then files under <output>/Resources) and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            path = NormalizePath(path);
            if (registered.TryGetValue(path, out Object asset) && asset)
            {
                if (systemTypeInstance.IsInstanceOfType(asset))
                {
                    return asset;
                }
                if (asset is GameObject prefab && typeof(Component).IsAssignableFrom(systemTypeInstance))
                {
                    return prefab.GetComponent(systemTypeInstance);
                }
            }
            if (loaded.TryGetValue((path, systemTypeInstance), out Object cached))
            {
                return cached;
            }
            string file = FindFile(path);
            Object result = file == null ? null : CreateFromFile(file, systemTypeInstance);
            if (result != null)
            {
                loaded[(path, systemTypeInstance)] = result;
            }
            return result;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded here, and the operation it returns is already finished. Unity
            // unloads assets that nothing references and finishes the operation later.
            return new AsyncOperation { done = true };
        }

        internal static string NormalizePath(string path)
        {
            path = (path ?? "").Replace('\\', '/');
            while (path.Contains("//"))
            {
                path = path.Replace("//", "/");
            }
            return path.Trim('/');
        }

        // The first file (ordinal order) named <path>.<any extension>; exact case first, then any case.
        static string FindFile(string path)
        {
            string directory = Path.Combine(AppContext.BaseDirectory, "Resources");
            string[] parts = path.Split('/');
            for (int i = 0; i < parts.Length - 1; i++)
            {
                directory = FindEntry(Directory.Exists(directory) ? Directory.GetDirectories(directory) : Array.Empty<string>(), parts[i], Path.GetFileName);
                if (directory == null)
                {
                    return null;
                }
            }
            if (!Directory.Exists(directory))
            {
                return null;
            }
            return FindEntry(Directory.GetFiles(directory), parts[parts.Length - 1], Path.GetFileNameWithoutExtension);
        }

        static string FindEntry(string[] entries, string wanted, Func<string, string> nameOf)
        {
            Array.Sort(entries, StringComparer.Ordinal);
            foreach (StringComparison comparison in new[] { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase })
            {
                foreach (string entry in entries)
                {
                    if (string.Equals(nameOf(entry), wanted, comparison) && !entry.EndsWith(".meta", StringComparison.Ordinal))
                    {
                        return entry;
                    }
                }
            }
            return null;
        }

        static Object CreateFromFile(string file, Type type)
        {
            string assetName = Path.GetFileNameWithoutExtension(file);
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
            {
                ScriptableObject so = ScriptableObject.CreateSilently(type);
                so.name = assetName;
                string json = File.ReadAllText(file).Trim();
                if (json.Length > 0)
                {
                    try
                    {
                        using JsonDocument document = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
                        Serializer.FillFromJson(so, document.RootElement);
                    }
                    catch (JsonException e)
                    {
                        Debug.LogError("Resources.Load: bad JSON in " + file + ": " + e.Message);
                    }
                }
                Engine.SendAssetAwake(so);
                return so;
            }
            // Art, sound and controllers: a blank asset named after the file.
            if (type == typeof(Object) || type.IsAbstract || typeof(GameObject).IsAssignableFrom(type)
                || typeof(Component).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type)
                || type.GetConstructor(Type.EmptyTypes) == null)
            {
                // Prefabs, components and abstract or constructor-less types have nothing to load
                // from a file in this stub, so they give null. Unity would load the stored prefab
                // or asset.
                return null;
            }
            // A texture, clip or similar type comes back as an empty default instance, and the
            // file's content is never read. Unity loads the asset's data.
            var asset = (Object)Activator.CreateInstance(type);
            asset.name = assetName;
            return asset;
        }
    }

    // Reads a local file at once: "file://" is stripped, anything else is a path.
    public class WWW : IDisposable
    {
        readonly byte[] data;

        public WWW(string url)
        {
            this.url = url;
            string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring("file://".Length) : url;
            try
            {
                data = File.ReadAllBytes(path);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                data = Array.Empty<byte>();
                error = e.Message;
            }
        }

        public string url { get; }

        public string error { get; }

        /// <summary>
        /// The file is read in the constructor, so the request counts as finished right away. In
        /// Unity, isDone stays false until the download ends.
        /// </summary>
        public bool isDone => true;

        public float progress => 1f;

        public byte[] bytes => data;

        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(data);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public void Dispose()
        {
        }
    }
}

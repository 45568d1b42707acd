// Stand-in for Unity's assets: Resources (registered prefabs, else PNG and WAV files under
// <dataPath>/Resources), Sprite, Texture2D, AudioClip, and asset bundles read from zips of images.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
        public Texture2D texture;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return Load<Object>(path);
        }

        /// <summary>
        /// Only .png and .wav files under that folder are found here, besides registered prefabs,
        /// unlike Unity, which loads any asset type kept in a Resources folder.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (Engine.prefabs.TryGetValue(path, out GameObject prefab))
            {
                return prefab as T;
            }
            string file = Path.Combine(Application.dataPath, "Resources", path);
            foreach (string extension in new[] { ".png", ".wav" })
            {
                if (File.Exists(file + extension))
                {
                    return Asset.FromFile(file + extension, typeof(T)) as T;
                }
            }
            return null;
        }

        // Every image in that folder
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(Application.dataPath, "Resources", path);
            if (!Directory.Exists(folder))
            {
                return new T[0];
            }
            return Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Asset.FromFile(f, typeof(T)) as T).Where(a => a != null).ToArray();
        }

        // Frees nothing a caller still holds
        public static void UnloadAsset(Object asset)
        {
        }

        /// <summary>
        /// Nothing is released here, unlike Unity, which unloads the assets that nothing references
        /// any more.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { doneFrame = Engine.frameCount };
        }
    }

    internal static class Asset
    {
        public static Object FromFile(string file, Type type)
        {
            return FromBytes(Path.GetFileName(file), File.ReadAllBytes(file), type);
        }

        // A .png gives a Texture2D or Sprite (size from its header), a .wav an AudioClip (length from its header)
        public static Object FromBytes(string fileName, byte[] bytes, Type type)
        {
            string name = Path.GetFileNameWithoutExtension(fileName);
            string extension = Path.GetExtension(fileName).ToLowerInvariant();
            if (extension == ".png" && bytes.Length >= 24)
            {
                Texture2D texture = new Texture2D { name = name, width = BigEndian(bytes, 16), height = BigEndian(bytes, 20) };
                if (type == typeof(Sprite))
                {
                    return new Sprite { name = name, texture = texture };
                }
                return type.IsAssignableFrom(typeof(Texture2D)) ? texture : null;
            }
            if (extension == ".wav" && type.IsAssignableFrom(typeof(AudioClip)))
            {
                return new AudioClip { name = name, length = WavLength(bytes) };
            }
            return null;
        }

        private static int BigEndian(byte[] bytes, int offset)
        {
            return (bytes[offset] << 24) | (bytes[offset + 1] << 16) | (bytes[offset + 2] << 8) | bytes[offset + 3];
        }

        private static float WavLength(byte[] bytes)
        {
            int byteRate = 0;
            for (int offset = 12; offset + 8 <= bytes.Length;)
            {
                string chunk = System.Text.Encoding.ASCII.GetString(bytes, offset, 4);
                int size = BitConverter.ToInt32(bytes, offset + 4);
                if (chunk == "fmt ")
                {
                    byteRate = BitConverter.ToInt32(bytes, offset + 16);
                }
                else if (chunk == "data" && byteRate > 0)
                {
                    return size / (float)byteRate;
                }
                offset += 8 + size + (size & 1);
            }
            return 0f;
        }
    }

    public class AssetBundle : Object
    {
        private string file;
        private List<Object> loaded = new List<Object>();

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            return new AssetBundleCreateRequest(path);
        }

        internal static AssetBundle Open(string path)
        {
            return File.Exists(path) ? new AssetBundle { file = path, name = Path.GetFileName(path) } : null;
        }

        // The lower-cased entry paths of the zip
        public string[] GetAllAssetNames()
        {
            using (ZipArchive zip = ZipFile.OpenRead(file))
            {
                return zip.Entries.Where(e => e.Length > 0).Select(e => e.FullName.ToLowerInvariant()).ToArray();
            }
        }

        public T LoadAsset<T>(string assetName) where T : Object
        {
            using (ZipArchive zip = ZipFile.OpenRead(file))
            {
                ZipArchiveEntry entry = zip.Entries.FirstOrDefault(e => e.FullName.ToLowerInvariant() == assetName.ToLowerInvariant());
                if (entry == null)
                {
                    return null;
                }
                using (MemoryStream memory = new MemoryStream())
                {
                    using (Stream stream = entry.Open())
                    {
                        stream.CopyTo(memory);
                    }
                    T asset = Asset.FromBytes(entry.Name, memory.ToArray(), typeof(T)) as T;
                    if (asset != null)
                    {
                        loaded.Add(asset);
                    }
                    return asset;
                }
            }
        }

        /// <summary>
        /// The asset is read at once, during this call, unlike Unity, which loads it in the
        /// background.
        /// </summary>
        public AssetBundleRequest LoadAssetAsync<T>(string assetName) where T : Object
        {
            return new AssetBundleRequest(new Object[] { LoadAsset<T>(assetName) });
        }

        public AssetBundleRequest LoadAllAssetsAsync<T>() where T : Object
        {
            return new AssetBundleRequest(GetAllAssetNames().Select(n => (Object)LoadAsset<T>(n)).Where(a => a != null).ToArray());
        }

        // true destroys the objects loaded from it
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (Object asset in loaded)
                {
                    asset.destroyed = true;
                }
            }
            destroyed = true;
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        private string path;
        private AssetBundle bundle;
        private bool opened;

        internal AssetBundleCreateRequest(string path)
        {
            this.path = path;
            doneFrame = Engine.frameCount + 1;
        }

        // Reading it before the request is done finishes the load at once; a missing file gives null
        public AssetBundle assetBundle
        {
            get
            {
                if (!opened)
                {
                    opened = true;
                    bundle = AssetBundle.Open(path);
                }
                return bundle;
            }
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object[] allAssets;

        internal AssetBundleRequest(Object[] assets)
        {
            allAssets = assets;
            doneFrame = Engine.frameCount + 1;
        }

        public Object asset
        {
            get { return allAssets.FirstOrDefault(); }
        }
    }
}

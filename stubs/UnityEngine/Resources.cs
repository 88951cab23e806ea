// Stand-in for the Unity engine (UnityEngine.Resources): serves the files under Resources/ beside
// the program, like a Unity project's Assets/Resources. A prefab is a JSON file (PrefabLoader).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        /// <summary>
        /// The folder the resources are read from (host control, not Unity API).
        /// </summary>
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>
        /// path.json as an inactive prefab GameObject, path.wav as an AudioClip, path.png as a
        /// Texture; null when there is none. The same path gives the same asset.
        /// </summary>
        public static Object Load(string path)
        {
            Object asset;
            if (_loaded.TryGetValue(path, out asset))
            {
                return asset;
            }
            string file = Path.Combine(root, path);
            if (File.Exists(file + ".json"))
            {
                asset = PrefabLoader.Load(File.ReadAllText(file + ".json"));
            }
            else if (File.Exists(file + ".wav"))
            {
                asset = LoadClip(File.ReadAllBytes(file + ".wav"));
            }
            else if (File.Exists(file + ".png"))
            {
                byte[] png = File.ReadAllBytes(file + ".png");
                asset = new Texture2D(BigEndian(png, 16), BigEndian(png, 20));
            }
            if (asset != null)
            {
                asset.name = Path.GetFileName(path);
                _loaded[path] = asset;
            }
            return asset;
        }

        /// <summary>
        /// Forgets the loaded assets, so the next Load of a path reads its file again.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            _loaded.Clear();
            return new AsyncOperation();
        }

        /// <summary>
        /// A clip whose length is the data size over the byte rate of its WAVE header.
        /// </summary>
        private static AudioClip LoadClip(byte[] wav)
        {
            int byteRate = BitConverter.ToInt32(wav, 28);
            int position = 12;
            int dataSize = 0;
            while (position + 8 <= wav.Length)
            {
                string chunk = System.Text.Encoding.ASCII.GetString(wav, position, 4);
                int size = BitConverter.ToInt32(wav, position + 4);
                if (chunk == "data")
                {
                    dataSize = size;
                    break;
                }
                position += 8 + size;
            }
            return new AudioClip { length = byteRate > 0 ? (float)dataSize / byteRate : 0f };
        }

        private static int BigEndian(byte[] data, int offset)
        {
            return data[offset] << 24 | data[offset + 1] << 16 | data[offset + 2] << 8 | data[offset + 3];
        }

        internal static void Reset()
        {
            _loaded.Clear();
        }
    }
}

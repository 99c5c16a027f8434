// Plain stand-in for the Unity engine: settings storage, downloads, textures, sprites, sound and
// layout. There is no renderer and no audio device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;

namespace UnityEngine {
    /// <summary>
    /// Kept in PlayerPrefs.txt in the folder that GIVEAWAY_DATA names (by default the user's
    /// application data), written on every change and read back by the next run.
    /// </summary>
    public static class PlayerPrefs {
        public static string folder;
        static Dictionary<string, object> values;

        static PlayerPrefs() {
            Load();
        }

        static string file { get { return Path.Combine(folder, "PlayerPrefs.txt"); } }

        /// <summary>
        /// Reads the file again, as a new run does. Each line is type, key and value, escaped.
        /// </summary>
        public static void Load() {
            folder = Environment.GetEnvironmentVariable("GIVEAWAY_DATA") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TwitchGiveaway");
            values = new Dictionary<string, object>();
            if (!File.Exists(file)) {
                return;
            }
            foreach (string line in File.ReadAllLines(file)) {
                string[] p = line.Split('\t');
                string v = Uri.UnescapeDataString(p[2]);
                values[Uri.UnescapeDataString(p[1])] = p[0] == "s" ? v : p[0] == "f" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : int.Parse(v);
            }
        }

        static void save() {
            Directory.CreateDirectory(folder);
            File.WriteAllLines(file, values.Select(p => (p.Value is string ? "s" : p.Value is float ? "f" : "i") + "\t" + Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value is float ? ((float)p.Value).ToString("R", CultureInfo.InvariantCulture) : p.Value.ToString())));
        }

        static void set(string key, object value) {
            object old;
            if (values.TryGetValue(key, out old) && old.Equals(value)) {
                return;
            }
            values[key] = value;
            save();
        }

        static T get<T>(string key, T defaultValue) {
            object v;
            return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        public static bool HasKey(string key) {
            return values.ContainsKey(key);
        }

        public static string GetString(string key) {
            return get(key, string.Empty);
        }

        public static float GetFloat(string key) {
            return get(key, 0f);
        }

        public static int GetInt(string key) {
            return get(key, 0);
        }

        public static void SetString(string key, string value) {
            set(key, value);
        }

        public static void SetFloat(string key, float value) {
            set(key, value);
        }

        public static void SetInt(string key, int value) {
            set(key, value);
        }

        public static void DeleteAll() {
            values.Clear();
            save();
        }
    }

    /// <summary>
    /// Loads a file:// or http(s):// address in the background. A failed load ends with isDone, no
    /// data and its error.
    /// </summary>
    public class WWW : IDisposable {
        public string url;
        public string error;
        byte[] bytes;
        volatile bool done;

        public WWW(string url) {
            this.url = url;
            new Thread(() => {
                try {
                    Uri address = new Uri(url);
                    using (WebClient client = new WebClient()) {
                        bytes = address.IsFile ? File.ReadAllBytes(address.LocalPath) : client.DownloadData(address);
                    }
                } catch (Exception e) {
                    error = e.Message;
                    Debug.Log("Couldn't load " + url + ": " + e.Message);
                }
                done = true;
            }) { IsBackground = true }.Start();
        }

        public bool isDone { get { return done; } }

        /// <summary>
        /// Drops the loaded data; clips already taken keep theirs.
        /// </summary>
        public void Dispose() {
            bytes = null;
        }

        /// <summary>
        /// Decodes PNG or JPEG into the texture and resizes it to the image; anything else leaves
        /// the texture as it was.
        /// </summary>
        public void LoadImageIntoTexture(Texture2D texture) {
            if (bytes == null) {
                return;
            }
            try {
                StbImageSharp.ImageResult image = StbImageSharp.ImageResult.FromMemory(bytes, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                texture.resize(image.Width, image.Height, image.Data);
            } catch (Exception e) {
                Debug.Log(url + " is not an image: " + e.Message);
            }
        }

        public AudioClip GetAudioClip(bool threeD, bool stream) {
            return bytes == null ? null : new AudioClip { name = url, data = bytes };
        }
    }

    public enum TextureFormat {
        RGBA32,
        RGB24
    }

    /// <summary>
    /// Pixels are kept as RGBA bytes, top row first.
    /// </summary>
    public class Texture2D : Object {
        public int width { get; private set; }
        public int height { get; private set; }
        byte[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) {
            resize(width, height, new byte[width * height * 4]);
        }

        internal void resize(int width, int height, byte[] data) {
            this.width = width;
            this.height = height;
            pixels = data;
        }

        /// <summary>
        /// y counts from the bottom row.
        /// </summary>
        public void SetPixel(int x, int y, Color color) {
            int i = ((height - 1 - y) * width + x) * 4;
            pixels[i] = (byte)(color.r * 255);
            pixels[i + 1] = (byte)(color.g * 255);
            pixels[i + 2] = (byte)(color.b * 255);
            pixels[i + 3] = (byte)(color.a * 255);
        }

        public void Apply() {
        }

        /// <summary>
        /// Nothing is rendered, so the texture stays blank.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) {
        }

        public byte[] EncodeToPNG() {
            using (MemoryStream png = new MemoryStream()) {
                new StbImageWriteSharp.ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, png);
                return png.ToArray();
            }
        }
    }

    public class Sprite : Object {
        public Texture2D texture;
        public Rect rect;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) {
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public class AudioClip : Object {
        public byte[] data;
    }

    /// <summary>
    /// Records what it plays and logs it; no sound is made.
    /// </summary>
    public class AudioSource : Component {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play() {
            if (clip == null) {
                return;
            }
            isPlaying = true;
            Debug.Log(gameObject.name + " plays " + clip.name + (loop ? " in a loop" : "") + " at volume " + volume);
        }

        public void Stop() {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale) {
            Debug.Log(gameObject.name + " plays " + clip.name + " once at volume " + volumeScale);
        }
    }

    public class RectTransform : Component {
        public Vector2 anchoredPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;
        public RectTransform parent;

        public void SetParent(RectTransform parent) {
            this.parent = parent;
        }
    }
}

namespace UnityEngine.UI {
    public class Text : Component {
        public string text = string.Empty;
        public int fontSize = 14;
        public Color color = Color.white;
    }

    public class Image : Component {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class InputField : Component {
        public string text = string.Empty;
    }

    public class Toggle : Component {
        public bool isOn;
    }

    public class Slider : Component {
        public float value;
    }
}

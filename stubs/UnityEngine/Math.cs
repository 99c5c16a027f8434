// Plain stand-in for the Unity engine: the value types and maths that src/ calls.
using System;
using System.Globalization;

namespace UnityEngine {
    public struct Vector2 {
        public float x;
        public float y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero { get { return new Vector2(0, 0); } }

        public static Vector2 operator +(Vector2 a, Vector2 b) {
            return new Vector2(a.x + b.x, a.y + b.y);
        }

        public static Vector2 operator -(Vector2 a, Vector2 b) {
            return new Vector2(a.x - b.x, a.y - b.y);
        }

        public override string ToString() {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
        }
    }

    public struct Vector3 {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator *(Vector3 a, float d) {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
            return new Vector3(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));
        }
    }

    public struct Rect {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height) {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Color {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color clear { get { return new Color(0, 0, 0, 0); } }

        public override string ToString() {
            // The colour is written as hex such as #FFFFFFFF in this stub, unlike Unity, whose
            // Color.ToString gives RGBA followed by the four floats.
            Func<float, int> part = f => (int)Math.Round(f * 255);
            return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", part(r), part(g), part(b), part(a));
        }
    }

    public static class ColorUtility {
        /// <summary>
        /// #RGB, #RGBA, #RRGGBB or #RRGGBBAA; anything else gives false and a zero colour.
        /// </summary>
        public static bool TryParseHtmlString(string htmlString, out Color color) {
            color = new Color();
            // A colour name such as red gives false in this stub, unlike Unity, which also accepts
            // a set of named colours.
            if (htmlString == null || !htmlString.StartsWith("#")) {
                return false;
            }
            string hex = htmlString.Substring(1);
            if (hex.Length == 3 || hex.Length == 4) {
                hex = string.Concat(Array.ConvertAll(hex.ToCharArray(), c => new string(c, 2)));
            }
            if (hex.Length == 6) {
                hex += "FF";
            }
            uint v;
            if (hex.Length != 8 || !uint.TryParse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out v)) {
                return false;
            }
            color = new Color((v >> 24) / 255f, (v >> 16 & 255) / 255f, (v >> 8 & 255) / 255f, (v & 255) / 255f);
            return true;
        }
    }

    public static class Mathf {
        public static float Sin(float f) {
            return (float)Math.Sin(f);
        }

        public static float Cos(float f) {
            return (float)Math.Cos(f);
        }

        public static float Abs(float f) {
            return Math.Abs(f);
        }

        /// <summary>
        /// t is clamped to [0, 1].
        /// </summary>
        public static float Lerp(float a, float b, float t) {
            return a + (b - a) * Math.Max(0, Math.Min(1, t));
        }
    }

    public static class Random {
        static System.Random random = new System.Random();

        public static float Range(float min, float max) {
            return min + (float)random.NextDouble() * (max - min);
        }

        /// <summary>
        /// max is excluded.
        /// </summary>
        public static int Range(int min, int max) {
            return random.Next(min, max);
        }
    }
}

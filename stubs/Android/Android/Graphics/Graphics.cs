// Stand-in for Android's Android.Graphics: colours, typefaces, bitmaps, paints and canvases.
// Art is not drawn: a decoded or loaded bitmap is a blank placeholder of a fixed size, a
// typeface is just its name and style.
using System;
using System.Globalization;
using System.IO;
using Android.Content.Res;

namespace Android.Graphics
{
    public struct Color
    {
        private readonly int argb;

        public Color(int argb)
        {
            this.argb = argb;
        }

        public Color(byte r, byte g, byte b, byte a = 255) : this((a << 24) | (r << 16) | (g << 8) | b)
        {
        }

        public byte A { get { return (byte)(argb >> 24); } }
        public byte R { get { return (byte)(argb >> 16); } }
        public byte G { get { return (byte)(argb >> 8); } }
        public byte B { get { return (byte)argb; } }
        public int ToArgb() { return argb; }

        public static Color Black { get { return new Color(unchecked((int)0xFF000000)); } }
        public static Color White { get { return new Color(unchecked((int)0xFFFFFFFF)); } }
        public static Color Red { get { return new Color(unchecked((int)0xFFFF0000)); } }
        public static Color Green { get { return new Color(unchecked((int)0xFF00FF00)); } }
        public static Color Transparent { get { return new Color(0); } }

        public static Color Argb(int alpha, int red, int green, int blue) { return new Color((byte)red, (byte)green, (byte)blue, (byte)alpha); }
        public static Color Rgb(int red, int green, int blue) { return Argb(255, red, green, blue); }

        /// <summary>"#RRGGBB" or "#AARRGGBB"; anything else throws, as on a phone.</summary>
        public static Color ParseColor(string colorString)
        {
            if (colorString == null || colorString.Length < 7 || colorString[0] != '#' || (colorString.Length != 7 && colorString.Length != 9))
                throw new ArgumentException("Unknown color");
            uint v = uint.Parse(colorString.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            if (colorString.Length == 7)
                v |= 0xFF000000;
            return new Color(unchecked((int)v));
        }

        public static implicit operator int(Color c) { return c.argb; }

        public override string ToString() { return "#" + argb.ToString("X8", CultureInfo.InvariantCulture); }
    }

    [Flags]
    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldItalic = 3,
    }

    public class Typeface : Java.Lang.Object
    {
        private Typeface(string family, TypefaceStyle style)
        {
            Family = family;
            Style = style;
        }

        public string Family { get; }
        public TypefaceStyle Style { get; }

        public static Typeface Default { get; } = new Typeface("sans-serif", TypefaceStyle.Normal);
        public static Typeface DefaultBold { get; } = new Typeface("sans-serif", TypefaceStyle.Bold);

        /// <summary>Fonts are not drawn, so the asset file need not exist.</summary>
        public static Typeface CreateFromAsset(AssetManager mgr, string path) { return new Typeface(path, TypefaceStyle.Normal); }

        public static Typeface Create(Typeface family, TypefaceStyle style) { return new Typeface(family?.Family, style); }
    }

    public class Bitmap : Java.Lang.Object
    {
        internal Bitmap(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }
        public bool HasAlpha { get; set; }
        public bool IsRecycled { get; private set; }

        public void Recycle() { IsRecycled = true; }

        public static Bitmap CreateBitmap(int width, int height, Config config) { return new Bitmap(width, height); }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) { return new Bitmap(dstWidth, dstHeight); }

        public sealed class Config : Java.Lang.Object
        {
            public static readonly Config Argb8888 = new Config();
            public static readonly Config Rgb565 = new Config();
        }
    }

    /// <summary>Every decode gives a blank 100 x 140 placeholder (the size of a card).</summary>
    public static class BitmapFactory
    {
        private const int PlaceholderWidth = 100;
        private const int PlaceholderHeight = 140;

        public static Bitmap DecodeResource(Resources res, int id) { return DecodeResource(res, id, null); }
        public static Bitmap DecodeResource(Resources res, int id, Options opts) { return Decode(opts); }
        public static Bitmap DecodeStream(Stream stream) { return Decode(null); }
        public static Bitmap DecodeStream(Stream stream, Rect outPadding, Options opts) { return Decode(opts); }
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length) { return Decode(null); }

        private static Bitmap Decode(Options opts)
        {
            int sample = Math.Max(1, opts?.InSampleSize ?? 1);
            if (opts != null)
            {
                opts.OutWidth = PlaceholderWidth / sample;
                opts.OutHeight = PlaceholderHeight / sample;
                if (opts.InJustDecodeBounds)
                    return null;
            }
            return new Bitmap(PlaceholderWidth / sample, PlaceholderHeight / sample);
        }

        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
        }
    }

    [Flags]
    public enum PaintFlags
    {
        AntiAlias = 1,
        UnderlineText = 8,
        StrikeThruText = 16,
    }

    public class Paint : Java.Lang.Object
    {
        public bool AntiAlias { get; set; }
        public bool FakeBoldText { get; set; }
        public float TextSkewX { get; set; }
        public Typeface Typeface { get; private set; }
        public Shader Shader { get; private set; }

        public Typeface SetTypeface(Typeface typeface) { return Typeface = typeface; }
        public Shader SetShader(Shader shader) { return Shader = shader; }
    }

    public class Shader : Java.Lang.Object
    {
        public enum TileMode
        {
            Clamp = 0,
            Repeat = 1,
            Mirror = 2,
        }
    }

    public class BitmapShader : Shader
    {
        public BitmapShader(Bitmap bitmap, TileMode tileX, TileMode tileY)
        {
        }
    }

    public class Canvas : Java.Lang.Object
    {
        public Canvas(Bitmap bitmap)
        {
        }

        public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint)
        {
        }
    }

    public static class PorterDuff
    {
        public enum Mode
        {
            SrcAtop = 9,
            Multiply = 14,
        }
    }

    public class Rect : Java.Lang.Object
    {
    }

    public class RectF : Java.Lang.Object
    {
        public RectF(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public float Left { get; }
        public float Top { get; }
        public float Right { get; }
        public float Bottom { get; }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        public void SetCallback(ICallback cb) { }
        public void SetColorFilter(Color color, PorterDuff.Mode mode) { }
        public void ClearColorFilter() { }

        public interface ICallback
        {
        }

        /// <summary>The resource the drawable came from, 0 if none.</summary>
        public int ResourceId { get; internal set; }

        /// <summary>An animation resource gives an animation drawable, any other a blank bitmap.</summary>
        internal static Drawable FromResource(int id)
        {
            Drawable d = ResourceTable.Name("Animation", id) != null ? new AnimationDrawable() : (Drawable)new BitmapDrawable(BitmapFactory.DecodeResource(null, id));
            d.ResourceId = id;
            return d;
        }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public BitmapDrawable(Resources res, Bitmap bitmap) : this(bitmap)
        {
        }

        public Bitmap Bitmap { get; }
    }

    public class AnimationDrawable : Drawable
    {
        public bool OneShot { get; set; }
        public bool IsRunning { get; private set; }

        public void Start() { IsRunning = true; }
        public void Stop() { IsRunning = false; }
    }

    public class TransitionDrawable : Drawable
    {
        public TransitionDrawable(Drawable[] layers)
        {
        }

        public void StartTransition(int durationMillis)
        {
        }
    }
}

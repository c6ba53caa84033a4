// Stand-in for the Android platform: Android.Graphics and Android.Graphics.Drawables. Drawing is a
// no-op; bitmaps keep only their size, read from the image file's header.
using System;
using System.IO;
using System.Threading.Tasks;
using Android.Content.Res;
using Android.Runtime;

namespace Android.Graphics
{
	public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3, Light = 4 }
	[Flags] public enum PaintFlags { AntiAlias = 1 }
	[Flags] public enum SaveFlags { Clip = 31, All = 31 }

	public struct Color
	{
		readonly int argb;
		public Color(int argb) { this.argb = argb; }
		public Color(int r, int g, int b) : this(r, g, b, 255) { }
		public Color(int r, int g, int b, int a) { argb = (a & 255) << 24 | (r & 255) << 16 | (g & 255) << 8 | (b & 255); }
		public byte A => (byte)(argb >> 24); public byte R => (byte)(argb >> 16); public byte G => (byte)(argb >> 8); public byte B => (byte)argb;
		public int ToArgb() => argb;
		public static implicit operator int(Color c) => c.argb;
		public static Color Black => new Color(unchecked((int)0xFF000000));
		public static Color White => new Color(-1);
		public static Color Transparent => new Color(0);
		public static Color LightGray => new Color(unchecked((int)0xFFCCCCCC));
		public static Color Argb(int alpha, int red, int green, int blue) => new Color(red, green, blue, alpha);
		public static Color ParseColor(string colorString)
		{
			if (colorString != null && colorString.StartsWith("#") && (colorString.Length == 7 || colorString.Length == 9))
			{
				var v = Convert.ToUInt32(colorString.Substring(1), 16);
				return new Color(unchecked((int)(colorString.Length == 7 ? v | 0xFF000000 : v)));
			}
			switch (colorString?.ToLowerInvariant())
			{
				case "black": return Black; case "white": return White; case "red": return new Color(255, 0, 0); case "green": return new Color(0, 255, 0);
				case "blue": return new Color(0, 0, 255); case "yellow": return new Color(255, 255, 0); case "gray": case "grey": return new Color(0x88, 0x88, 0x88);
				case "lightgray": case "lightgrey": return LightGray; case "darkgray": case "darkgrey": return new Color(0x44, 0x44, 0x44); case "transparent": return Transparent;
			}
			throw new ArgumentException("Unknown color");
		}
		public override string ToString() => "#" + ((uint)argb).ToString("X8");
	}

	public class Bitmap : Java.Lang.Object
	{
		public sealed class Config : Java.Lang.Object { public static Config Alpha8 { get; } = new Config(); public static Config Argb8888 { get; } = new Config(); public static Config Rgb565 { get; } = new Config(); }
		internal Bitmap(int width, int height, Config config)
		{
			if (width <= 0 || height <= 0) throw new ArgumentException("width and height must be > 0");
			Width = width; Height = height; BitmapConfig = config;
		}
		public int Width { get; } public int Height { get; } public Config BitmapConfig { get; }
		public bool IsRecycled { get; private set; }
		public void Recycle() => IsRecycled = true;
		public Bitmap Copy(Config config, bool isMutable) => new Bitmap(Width, Height, config);
		public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height, config);
		public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
			=> m != null && Math.Abs(m.Rotation % 180) == 90 ? new Bitmap(height, width, source.BitmapConfig) : new Bitmap(width, height, source.BitmapConfig);
	}

	public class BitmapFactory : Java.Lang.Object
	{
		public class Options : Java.Lang.Object
		{
			public bool InJustDecodeBounds { get; set; }
			public int InSampleSize { get; set; }
			public int OutWidth { get; set; }
			public int OutHeight { get; set; }
		}
		/// <summary>Width and height from a PNG, GIF or JPEG header, or null when the data is no such image.</summary>
		static (int, int)? Size(byte[] d)
		{
			if (d.Length > 24 && d[0] == 0x89 && d[1] == 'P') return (d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19], d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23]);
			if (d.Length > 10 && d[0] == 'G' && d[1] == 'I') return (d[6] | d[7] << 8, d[8] | d[9] << 8);
			for (int i = 2; d.Length > 3 && d[0] == 0xFF && d[1] == 0xD8 && i + 9 < d.Length; i += 2 + (d[i + 2] << 8 | d[i + 3]))
				if (d[i] == 0xFF && d[i + 1] >= 0xC0 && d[i + 1] <= 0xC3) return (d[i + 7] << 8 | d[i + 8], d[i + 5] << 8 | d[i + 6]);
			return null;
		}
		static Bitmap Decode(byte[] data, Options opts)
		{
			var s = Size(data);
			if (s == null) return null;
			var k = Math.Max(1, opts?.InSampleSize ?? 1);
			var (w, h) = ((s.Value.Item1 + k - 1) / k, (s.Value.Item2 + k - 1) / k);
			if (opts != null) { opts.OutWidth = w; opts.OutHeight = h; if (opts.InJustDecodeBounds) return null; }
			return w > 0 && h > 0 ? new Bitmap(w, h, Bitmap.Config.Argb8888) : null;
		}
		public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts = null) => Decode(data.AsSpan(offset, length).ToArray(), opts);
		public static Task<Bitmap> DecodeByteArrayAsync(byte[] data, int offset, int length, Options opts = null) => Task.Run(() => DecodeByteArray(data, offset, length, opts));
		public static Bitmap DecodeStream(Stream s, Rect outPadding = null, Options opts = null) { var m = new MemoryStream(); s.CopyTo(m); return Decode(m.ToArray(), opts); }
		public static Task<Bitmap> DecodeFileAsync(string pathName, Options opts = null) => Task.Run(() => File.Exists(pathName) ? Decode(File.ReadAllBytes(pathName), opts) : null);
		public static Bitmap DecodeResource(Resources res, int id, Options opts = null) { var f = Host.ResourceFile(id); return f == null ? null : Decode(File.ReadAllBytes(f), opts); }
		public static Task<Bitmap> DecodeResourceAsync(Resources res, int id, Options opts = null) => Task.Run(() => DecodeResource(res, id, opts));
	}

	public class Canvas : Java.Lang.Object
	{
		int saves;
		public int Save() => ++saves;
		public int Save(SaveFlags flags) => ++saves;
		public void Restore() { if (saves == 0) throw new InvalidOperationException("Underflow in restore"); saves--; }
		public bool ClipPath(Path path) => true;
		public bool ClipRect(Rect rect) => true;
		public void DrawCircle(float cx, float cy, float radius, Paint paint) { }
	}
	public class Matrix : Java.Lang.Object { internal float Rotation; public bool PostRotate(float degrees) { Rotation += degrees; return true; } }
	public class Paint : Java.Lang.Object
	{
		public Paint() { } public Paint(PaintFlags flags) { }
		public int Alpha { get; set; } = 255;
		public Color Color { get; set; }
		public Shader Shader { get; private set; }
		public Shader SetShader(Shader shader) => Shader = shader;
	}
	public class Path : Java.Lang.Object
	{
		public sealed class Direction : Java.Lang.Object { public static Direction Cw { get; } = new Direction(); public static Direction Ccw { get; } = new Direction(); }
		public void AddCircle(float x, float y, float radius, Direction dir) { }
		public void Reset() { }
	}
	public class PorterDuff : Java.Lang.Object { public sealed class Mode : Java.Lang.Object { public static Mode SrcAtop { get; } = new Mode(); public static Mode SrcIn { get; } = new Mode(); } }
	public class Rect : Java.Lang.Object
	{
		public int Left, Top, Right, Bottom;
		public Rect() { } public Rect(int left, int top, int right, int bottom) => Set(left, top, right, bottom);
		public void Set(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public int Width() => Right - Left; public int Height() => Bottom - Top;
	}
	public class Shader : Java.Lang.Object { public sealed class TileMode : Java.Lang.Object { public static TileMode Mirror { get; } = new TileMode(); public static TileMode Clamp { get; } = new TileMode(); } }
	public class RadialGradient : Shader { public RadialGradient(float centerX, float centerY, float radius, int centerColor, int edgeColor, TileMode tileMode) { } }
	public class Typeface : Java.Lang.Object
	{
		public string Path { get; private set; }
		public static Typeface CreateFromAsset(AssetManager mgr, string path) => new Typeface { Path = path };
	}
}

namespace Android.Graphics.Drawables
{
	public abstract class Drawable : Java.Lang.Object
	{
		public Rect Bounds { get; } = new Rect();
		public virtual void SetBounds(int left, int top, int right, int bottom) => Bounds.Set(left, top, right, bottom);
		public abstract void Draw(Canvas canvas);
		public Drawable Mutate() => this;
		public void SetColorFilter(Color color, PorterDuff.Mode mode) { }
		public void InvalidateSelf() { }
		public virtual int IntrinsicWidth => -1;
		public virtual int IntrinsicHeight => -1;
		/// <summary>The drawable of a drawable resource: an image file, an animation-list or another XML drawable; null when there is no such file.</summary>
		internal static Drawable FromResource(int id)
		{
			var f = Host.ResourceFile(id);
			if (f == null) return null;
			if (!f.EndsWith(".xml", StringComparison.OrdinalIgnoreCase)) return new BitmapDrawable(BitmapFactory.DecodeResource(null, id));
			return System.Xml.Linq.XElement.Load(f).Name.LocalName == "animation-list" ? new AnimationDrawable() : new ShapeDrawable();
		}
	}
	public class ShapeDrawable : Drawable { public override void Draw(Canvas canvas) { } }
	public class ColorDrawable : Drawable
	{
		public ColorDrawable() { } public ColorDrawable(Color color) { Color = color; }
		public Color Color { get; set; }
		public override void Draw(Canvas canvas) { }
	}
	public class BitmapDrawable : Drawable
	{
		public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }
		public BitmapDrawable(Android.Content.Res.Resources res, Bitmap bitmap) { Bitmap = bitmap; }
		public Bitmap Bitmap { get; }
		public override int IntrinsicWidth => Bitmap?.Width ?? -1;
		public override int IntrinsicHeight => Bitmap?.Height ?? -1;
		public override void Draw(Canvas canvas) { }
	}
	public class AnimationDrawable : Drawable
	{
		public bool IsRunning { get; private set; }
		public void Start() => IsRunning = true;
		public void Stop() => IsRunning = false;
		public override void Draw(Canvas canvas) { }
	}
}

namespace Android.Graphics.Drawables.Shapes { class Marker { } }

// Stand-in for the Android platform: Android.Text, Android.Text.Style, Android.Util, Android.Net,
// Android.Provider and Android.Preferences.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Android.Content;
using TypefaceStyle = Android.Graphics.TypefaceStyle;
using Android.Runtime;
using Java.Lang;

namespace Android.Text
{
	public enum SpanTypes { InclusiveExclusive = 17, InclusiveInclusive = 18, ExclusiveExclusive = 33 }
	public interface ISpanned : ICharSequence { }
	public interface IEditable : ISpanned { IEditable Append(string text); }
	public class SpannableString : Java.Lang.Object, ISpanned
	{
		readonly string text;
		readonly List<(Java.Lang.Object What, int Start, int End)> spans = new List<(Java.Lang.Object, int, int)>();
		public SpannableString(string source) { text = source ?? ""; }
		public SpannableString(ICharSequence source) : this(source?.ToString()) { }
		public int Length() => text.Length;
		public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags) => spans.Add((what, start, end));
		public override string ToString() => text;
	}
	public class SpannableStringBuilder : Java.Lang.Object, IEditable
	{
		readonly StringBuilder b;
		public SpannableStringBuilder(string text = "") { b = new StringBuilder(text); }
		public IEditable Append(string text) { b.Append(text); return this; }
		public int Length() => b.Length;
		public override string ToString() => b.ToString();
	}
	public class TextChangedEventArgs : EventArgs
	{
		public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after) { Text = text; Start = start; BeforeCount = before; AfterCount = after; }
		public IEnumerable<char> Text { get; } public int Start { get; } public int BeforeCount { get; } public int AfterCount { get; }
	}
	public class AfterTextChangedEventArgs : EventArgs { public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; } public IEditable Editable { get; } }

	/// <summary>Turns HTML into its text: line breaks for br and paragraphs, unknown tags to the tag handler.</summary>
	public class Html : Java.Lang.Object
	{
		public interface IImageGetter { }
		public interface ITagHandler { void HandleTag(bool opening, string tag, IEditable output, Org.Xml.Sax.IXMLReader xmlReader); }
		static readonly HashSet<string> inline = new HashSet<string> { "b", "strong", "i", "em", "cite", "dfn", "u", "a", "font", "span", "small", "big", "sub", "sup", "tt", "strike", "s", "del", "html", "body", "head" };
		static readonly HashSet<string> blocks = new HashSet<string> { "p", "div", "h1", "h2", "h3", "h4", "h5", "h6", "blockquote" };
		public static ISpanned FromHtml(string source) => FromHtml(source, null, null);
		public static ISpanned FromHtml(string source, IImageGetter imageGetter, ITagHandler tagHandler)
		{
			var output = new SpannableStringBuilder();
			int at = 0;
			foreach (Match m in Regex.Matches(source ?? "", @"<(/?)([A-Za-z][A-Za-z0-9]*)[^>]*?(/?)>"))
			{
				output.Append(Text(source.Substring(at, m.Index - at)));
				at = m.Index + m.Length;
				var tag = m.Groups[2].Value.ToLowerInvariant();
				bool opening = m.Groups[1].Value == "";
				if (tag == "br") output.Append("\n");
				else if (blocks.Contains(tag)) { var s = output.ToString(); if (s.Length > 0 && !s.EndsWith("\n\n")) output.Append(s.EndsWith("\n") ? "\n" : "\n\n"); }
				else if (!inline.Contains(tag)) { tagHandler?.HandleTag(opening, tag, output, null); if (opening && m.Groups[3].Value == "/") tagHandler?.HandleTag(false, tag, output, null); }
			}
			output.Append(Text(source?.Substring(at) ?? ""));
			return output;
		}
		static string Text(string s) => WebUtility.HtmlDecode(Regex.Replace(s, @"\s+", " "));
	}
}

namespace Android.Text.Style { public class StyleSpan : Java.Lang.Object { public StyleSpan(TypefaceStyle style) { Style = style; } public TypefaceStyle Style { get; } } }
namespace Android.Text.Method { class Marker { } }
namespace Android.Text.Format { class Marker { } }

namespace Android.Util
{
	public interface IAttributeSet { }
	public class DisplayMetrics : Java.Lang.Object
	{
		public float Density { get; set; } = 3f;
		public int WidthPixels { get; set; } = 1080;
		public int HeightPixels { get; set; } = 1920;
		public float Xdpi { get; set; } = 480f;
	}
}

namespace Android.Net
{
	public abstract class Uri : Java.Lang.Object
	{
		public static Uri Parse(string uriString) => new StringUri(uriString);
		public static Uri FromFile(Java.IO.File file) => new StringUri("file://" + file.AbsolutePath);
		sealed class StringUri : Uri { readonly string s; public StringUri(string s) { this.s = s; } public override string ToString() => s; }
	}
}
namespace Android.Net.Wifi { class Marker { } }
namespace Android.Net.Http { class Marker { } }

namespace Android.Provider
{
	public class Settings : Java.Lang.Object
	{
		public const string ActionBluetoothSettings = "android.settings.BLUETOOTH_SETTINGS";
		public class Secure : Java.Lang.Object
		{
			public const string AndroidId = "android_id";
			/// <summary>android_id is made once per app-data folder and kept there, as a device keeps it.</summary>
			public static string GetString(ContentResolver resolver, string name)
			{
				if (name != AndroidId) return null;
				var f = Path.Combine(Host.DataDir, "android_id");
				if (!File.Exists(f)) { Directory.CreateDirectory(Host.DataDir); File.WriteAllText(f, Guid.NewGuid().ToString("N").Substring(0, 16)); }
				return File.ReadAllText(f).Trim();
			}
		}
	}
}

namespace Android.Preferences
{
	public class PreferenceManager : Java.Lang.Object
	{
		public static ISharedPreferences GetDefaultSharedPreferences(Context context) => context.GetSharedPreferences(context.PackageName + "_preferences", FileCreationMode.Private);
	}
}

namespace Android.Media { class Marker { } }
namespace Android.Opengl { class Marker { } }
namespace Android.InputMethodServices { class Marker { } }
namespace Android.Hardware.Fingerprints { class Marker { } }

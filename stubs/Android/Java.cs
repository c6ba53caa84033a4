// Stand-in for the Android platform: the Java.* and Org.* bindings of Mono.Android.
using System;
using System.IO;
using System.Net.Http;
using Android.Runtime;

namespace Java.Lang
{
	public interface ICharSequence { }
	public class Object : IDisposable
	{
		public Object() { }
		public Object(IntPtr handle, JniHandleOwnership transfer) { }
		public IntPtr Handle => IntPtr.Zero;
		public void Dispose() { Dispose(true); }
		protected virtual void Dispose(bool disposing) { }
		public static explicit operator float(Object o) => Convert.ToSingle(((Boxed)o).Value);
		public static explicit operator int(Object o) => Convert.ToInt32(((Boxed)o).Value);
		public static explicit operator string(Object o) => o?.ToString();
		public static implicit operator Object(string s) => s == null ? null : new String(s);
		public static implicit operator Object(int i) => new Integer(i);
	}
	public class Boxed : Object { public object Value; public Boxed(object v) { Value = v; } public override string ToString() => Value?.ToString(); }
	public class Integer : Boxed { public Integer(int v) : base(v) { } }
	public class Float : Boxed { public Float(float v) : base(v) { } }
	public class String : Object, ICharSequence { readonly string s; public String(string s) { this.s = s; } public override string ToString() => s; }
	public class Class : Object { public Type Type; public static Class FromType(Type t) => new Class { Type = t }; }
}

namespace Java.Util
{
	public enum CalendarField { Year = 1, Month = 2, DayOfMonth = 5, DayOfYear = 6, HourOfDay = 11, Minute = 12, Second = 13, Millisecond = 14 }
	public class Calendar : Java.Lang.Object
	{
		DateTime t = DateTime.Now + Android.Runtime.Host.ClockAhead;
		public static Calendar Instance => new Calendar();
		public long TimeInMillis { get => new DateTimeOffset(t).ToUnixTimeMilliseconds(); set => t = DateTimeOffset.FromUnixTimeMilliseconds(value).LocalDateTime; }
		public int Get(CalendarField f) => f switch { CalendarField.Year => t.Year, CalendarField.Month => t.Month - 1, CalendarField.DayOfMonth => t.Day, CalendarField.DayOfYear => t.DayOfYear, CalendarField.HourOfDay => t.Hour, CalendarField.Minute => t.Minute, CalendarField.Second => t.Second, _ => t.Millisecond };
		public void Set(CalendarField f, int v) => Add(f, v - Get(f));
		public void Add(CalendarField f, int v) => t = f switch { CalendarField.Year => t.AddYears(v), CalendarField.Month => t.AddMonths(v), CalendarField.HourOfDay => t.AddHours(v), CalendarField.Minute => t.AddMinutes(v), CalendarField.Second => t.AddSeconds(v), CalendarField.Millisecond => t.AddMilliseconds(v), _ => t.AddDays(v) };
	}
	public class UUID : Java.Lang.Object
	{
		public readonly Guid Guid;
		UUID(Guid g) { Guid = g; }
		public static UUID FromString(string s) => new UUID(Guid.Parse(s));
		public override bool Equals(object o) => o is UUID u && u.Guid == Guid;
		public override int GetHashCode() => Guid.GetHashCode();
		public override string ToString() => Guid.ToString();
	}
}

namespace Java.Net
{
	public class URL : Java.Lang.Object
	{
		readonly string url;
		public URL(string url) { this.url = url; }
		public Stream OpenStream() => new HttpClient().GetStreamAsync(url).GetAwaiter().GetResult();
	}
}

namespace Java.IO
{
	public class File : Java.Lang.Object { public File(string path) { AbsolutePath = path; } public string AbsolutePath { get; } public string Path => AbsolutePath; public bool Exists() => System.IO.File.Exists(AbsolutePath); public override string ToString() => AbsolutePath; }
}

namespace Java.Interop { class Marker { } }
namespace Java.Util.Logging { class Marker { } }
namespace Org.Json { class Marker { } }
namespace Org.Xml.Sax { public interface IXMLReader { } }

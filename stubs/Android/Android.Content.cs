// Stand-in for the Android platform: Android.Content, Android.Content.PM and Android.Content.Res.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
	public enum ActivityFlags { ClearTask = 0x8000, ClearTop = 0x4000000, NewTask = 0x10000000, ReorderToFront = 0x20000, SingleTop = 0x20000000, TaskOnHome = 0x4000 }
	public enum FileCreationMode { Private = 0, WorldReadable = 1, WorldWriteable = 2, Append = 0x8000 }

	public abstract class Context : Java.Lang.Object
	{
		public const string AlarmService = "alarm", InputMethodService = "input_method", LayoutInflaterService = "layout_inflater", NotificationService = "notification";
		public virtual Context ApplicationContext => Application.Context;
		public virtual Resources Resources => Resources.System;
		public virtual AssetManager Assets => AssetManager.Instance;
		public virtual ContentResolver ContentResolver { get; } = new ContentResolver();
		public virtual string PackageName => Host.Package;
		public string GetString(int resId) => Resources.GetString(resId);
		public virtual Java.Lang.Object GetSystemService(string name) => name switch
		{
			AlarmService => AlarmManager.Instance,
			NotificationService => NotificationManager.Instance,
			InputMethodService => new Android.Views.InputMethods.InputMethodManager(),
			LayoutInflaterService => Android.Views.LayoutInflater.From(this),
			_ => null
		};
		public virtual void StartActivity(Intent intent) => Host.StartActivity(this, intent, -1);
		public virtual void StartActivity(Intent intent, Bundle options) => StartActivity(intent);
		public virtual void StartService(Intent service) => Host.StartService(this, service);
		public virtual bool StopService(Intent service) => Host.StopService(service.Component);
		public virtual void SendBroadcast(Intent intent) => Host.SendBroadcast(this, intent);
		public Java.IO.File GetFileStreamPath(string name) => new Java.IO.File(Path.Combine(Host.DataDir, "files", name));
		public Stream OpenFileOutput(string name, FileCreationMode mode)
		{
			var f = GetFileStreamPath(name).AbsolutePath;
			Directory.CreateDirectory(Path.GetDirectoryName(f));
			return new FileStream(f, (mode & FileCreationMode.Append) != 0 ? FileMode.Append : FileMode.Create);
		}
		public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Get(name);
	}

	public class ContextWrapper : Context { }
	public class ContentResolver : Java.Lang.Object { }

	public class Intent : Java.Lang.Object
	{
		public const string ActionView = "android.intent.action.VIEW", ActionMain = "android.intent.action.MAIN", ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";
		public Intent() { }
		public Intent(string action) { Action = action; }
		public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
		public Intent(Context packageContext, Type type) { Component = type; }
		public Intent(Intent o) { Component = o.Component; Action = o.Action; Data = o.Data; Type = o.Type; Flags = o.Flags; if (o.extras != null) extras = new Bundle(o.extras); }
		Bundle extras;
		public Type Component { get; set; }
		public string Action { get; set; }
		public Android.Net.Uri Data { get; set; }
		public string Type { get; set; }
		public ActivityFlags Flags { get; set; }
		public Bundle Extras => extras;
		Intent Put(string key, object value) { (extras ??= new Bundle()).Map[key] = value; return this; }
		public Intent PutExtra(string name, string value) => Put(name, value);
		public Intent PutExtra(string name, int value) => Put(name, value);
		public Intent PutExtra(string name, bool value) => Put(name, value);
		public Intent PutExtra(string name, long value) => Put(name, value);
		public Intent PutExtras(Bundle b) { foreach (var kv in b.Map) Put(kv.Key, kv.Value); return this; }
		public bool HasExtra(string name) => extras?.ContainsKey(name) == true;
		public string GetStringExtra(string name) => extras?.GetString(name);
		public int GetIntExtra(string name, int defaultValue) => extras?.GetInt(name, defaultValue) ?? defaultValue;
		public bool GetBooleanExtra(string name, bool defaultValue) => extras?.GetBoolean(name, defaultValue) ?? defaultValue;
		public Intent SetAction(string action) { Action = action; return this; }
		public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
		public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
		public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
		public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
		public Intent SetClass(Context packageContext, Type type) { Component = type; return this; }
		public override string ToString() => Component?.FullName ?? (Action + (Data != null ? " " + Data : ""));
	}

	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		public abstract void OnReceive(Context context, Intent intent);
	}

	public interface ISharedPreferences
	{
		bool Contains(string key);
		ISharedPreferencesEditor Edit();
		bool GetBoolean(string key, bool defValue);
		int GetInt(string key, int defValue);
		long GetLong(string key, long defValue);
		string GetString(string key, string defValue);
	}
	public interface ISharedPreferencesEditor
	{
		void Apply();
		bool Commit();
		ISharedPreferencesEditor Clear();
		ISharedPreferencesEditor PutBoolean(string key, bool value);
		ISharedPreferencesEditor PutInt(string key, int value);
		ISharedPreferencesEditor PutLong(string key, long value);
		ISharedPreferencesEditor PutString(string key, string value);
		ISharedPreferencesEditor Remove(string key);
	}

	/// <summary>Preferences kept, as Android keeps them, in an XML file under the app-data folder's shared_prefs/.</summary>
	class SharedPreferences : Java.Lang.Object, ISharedPreferences
	{
		static readonly Dictionary<string, SharedPreferences> open = new Dictionary<string, SharedPreferences>();
		public static SharedPreferences Get(string name) { lock (open) return open.TryGetValue(name, out var p) ? p : open[name] = new SharedPreferences(name); }
		readonly string file;
		readonly Dictionary<string, object> map = new Dictionary<string, object>();
		SharedPreferences(string name)
		{
			file = Path.Combine(Host.DataDir, "shared_prefs", name + ".xml");
			if (!File.Exists(file)) return;
			foreach (var e in XElement.Load(file).Elements())
			{
				var v = (string)e.Attribute("value");
				map[(string)e.Attribute("name")] = e.Name.LocalName switch { "boolean" => bool.Parse(v), "int" => int.Parse(v, CultureInfo.InvariantCulture), "long" => (object)long.Parse(v, CultureInfo.InvariantCulture), _ => e.Value };
			}
		}
		T Get<T>(string key, T def) { lock (map) return map.TryGetValue(key, out var v) && v is T t ? t : def; }
		public bool Contains(string key) { lock (map) return map.ContainsKey(key); }
		public ISharedPreferencesEditor Edit() => new Editor(this);
		public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
		public int GetInt(string key, int defValue) => Get(key, defValue);
		public long GetLong(string key, long defValue) => Get(key, defValue);
		public string GetString(string key, string defValue) => Get(key, defValue);

		void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			new XElement("map", map.Select(kv => kv.Value switch
			{
				string s => new XElement("string", new XAttribute("name", kv.Key), s),
				bool b => new XElement("boolean", new XAttribute("name", kv.Key), new XAttribute("value", b ? "true" : "false")),
				int i => new XElement("int", new XAttribute("name", kv.Key), new XAttribute("value", i)),
				_ => new XElement("long", new XAttribute("name", kv.Key), new XAttribute("value", kv.Value))
			})).Save(file);
		}

		class Editor : Java.Lang.Object, ISharedPreferencesEditor
		{
			readonly SharedPreferences p;
			readonly List<Action<Dictionary<string, object>>> edits = new List<Action<Dictionary<string, object>>>();
			public Editor(SharedPreferences p) { this.p = p; }
			ISharedPreferencesEditor Edit(Action<Dictionary<string, object>> a) { edits.Add(a); return this; }
			public void Apply() => Commit();
			public bool Commit() { lock (p.map) { edits.ForEach(a => a(p.map)); p.Save(); } return true; }
			public ISharedPreferencesEditor Clear() => Edit(m => m.Clear());
			public ISharedPreferencesEditor PutBoolean(string key, bool value) => Edit(m => m[key] = value);
			public ISharedPreferencesEditor PutInt(string key, int value) => Edit(m => m[key] = value);
			public ISharedPreferencesEditor PutLong(string key, long value) => Edit(m => m[key] = value);
			public ISharedPreferencesEditor PutString(string key, string value) => Edit(m => { if (value == null) m.Remove(key); else m[key] = value; });
			public ISharedPreferencesEditor Remove(string key) => Edit(m => m.Remove(key));
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class BroadcastReceiverAttribute : Attribute { public bool Enabled = true; public bool Exported; public string Name; public string Label; }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute { public IntentFilterAttribute(string[] actions) { Actions = actions; } public string[] Actions { get; } public string[] Categories; public int Priority; }
}

namespace Android.Content.PM
{
	public enum LaunchMode { Standard = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }
	public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }
}

namespace Android.Content.Res
{
	public class AssetManager : Java.Lang.Object
	{
		public static AssetManager Instance { get; } = new AssetManager();
		public Stream Open(string fileName) => File.OpenRead(Path.Combine(Host.AppDir, "Assets", fileName));
		public string[] List(string path) { var d = Path.Combine(Host.AppDir, "Assets", path); return Directory.Exists(d) ? Directory.GetFileSystemEntries(d).Select(Path.GetFileName).ToArray() : new string[0]; }
	}

	/// <summary>The app's resources, read from the Resources/ folder of the app; ids are mapped to names through the app's Resource class.</summary>
	public class Resources : Java.Lang.Object
	{
		public static Resources System { get; } = new Resources();
		public class NotFoundException : Exception { public NotFoundException(string m) : base(m) { } }
		readonly Dictionary<string, Dictionary<string, string>> values = new Dictionary<string, Dictionary<string, string>>();
		public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

		Dictionary<string, string> Values(string lang)
		{
			lock (values)
			{
				if (values.TryGetValue(lang, out var v)) return v;
				v = lang == "" ? new Dictionary<string, string>() : new Dictionary<string, string>(Values(""));
				var dir = Path.Combine(Host.AppDir, "Resources", lang == "" ? "values" : "values-" + lang);
				if (Directory.Exists(dir))
					foreach (var f in Directory.GetFiles(dir, "*.xml"))
						foreach (var e in XElement.Load(f).Elements())
							v[(e.Name.LocalName == "item" ? (string)e.Attribute("type") : e.Name.LocalName) + "/" + (string)e.Attribute("name")] = e.Value.Trim();
				return values[lang] = v;
			}
		}
		internal string Value(string kind, int id)
		{
			var name = Host.ResourceName(id) ?? throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
			return Resolve(kind + "/" + name.Split('/')[1]);
		}
		internal string Resolve(string key)
		{
			var v = Values(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
			if (!v.TryGetValue(key, out var s) && !Values("").TryGetValue(key, out s)) throw new NotFoundException(key);
			return s.StartsWith("@") ? Resolve(s.Substring(1)) : s;
		}
		public string GetString(int id) => Value("string", id).Replace("\\'", "'").Replace("\\n", "\n");
		public string GetString(int id, params object[] formatArgs) => string.Format(GetString(id), formatArgs);
		public Android.Graphics.Color GetColor(int id) => Android.Graphics.Color.ParseColor(Value("color", id));
		public int GetDimensionPixelSize(int id) => (int)Math.Round(Dimension(Value("dimen", id)));
		internal float Dimension(string s)
		{
			var unit = new string(s.SkipWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
			var n = float.Parse(s.Substring(0, s.Length - unit.Length), CultureInfo.InvariantCulture);
			return unit == "px" ? n : unit == "pt" ? n * DisplayMetrics.Xdpi / 72 : n * DisplayMetrics.Density;
		}
		public Android.Graphics.Drawables.Drawable GetDrawable(int id) => Android.Graphics.Drawables.Drawable.FromResource(id) ?? throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
		public int GetIdentifier(string name, string defType, string defPackage) => Host.ResourceId(defType, name);
	}
}

// Stand-in for the Android platform: the system side of the device (activity stack, services,
// broadcasts, resource tables, console output) that the host program drives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Runtime
{
	public static class Host
	{
		public static Assembly App;
		public static string AppDir = ".", DataDir = ".", Package = "app";
		/// <summary>Console commands that other stand-ins add: name → handler of the rest of the line.</summary>
		public static readonly Dictionary<string, Action<string>> Commands = new Dictionary<string, Action<string>>
		{ ["bluetooth"] = s => Android.Bluetooth.BluetoothAdapter.DefaultAdapter.IsEnabled = s != "off", ["clock"] = s => AlarmManager.Instance.MoveClock(TimeSpan.FromMinutes(int.Parse(s.TrimStart('+')))) };
		/// <summary>How far the device clock (Java's Calendar, the AlarmManager) is ahead of the wall clock.</summary>
		public static TimeSpan ClockAhead;
		internal static long NowMillis => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + (long)ClockAhead.TotalMilliseconds;
		public static readonly List<Activity> Activities = new List<Activity>();
		public static readonly List<Notification> Notifications = new List<Notification>();
		public static readonly Dictionary<Type, Service> Services = new Dictionary<Type, Service>();
		public static readonly List<(string Action, Type Type)> Receivers = new List<(string, Type)>();
		public static bool InBackground;
		public static Activity Foreground => Activities.LastOrDefault();
		static readonly object outLock = new object();
		public static void Print(string line) { lock (outLock) Console.WriteLine(line); }
		public static void Post(Action a, long delayMillis = 0) => Looper.MainLooper.Enqueue(a, delayMillis);

		static Dictionary<int, string> names;
		static Dictionary<string, int> ids;
		static readonly Dictionary<string, string> kinds = new Dictionary<string, string> { ["Animation"] = "anim", ["Dimension"] = "dimen", ["Attribute"] = "attr", ["Boolean"] = "bool" };
		static void LoadIds()
		{
			if (names != null) return;
			names = new Dictionary<int, string>(); ids = new Dictionary<string, int>();
			var res = App?.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Id") != null);
			foreach (var c in new[] { typeof(Android.Resource) }.Concat(res != null ? new[] { res } : new Type[0]))
				foreach (var k in c.GetNestedTypes())
					foreach (var f in k.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
					{
						var name = (kinds.TryGetValue(k.Name, out var n) ? n : k.Name.ToLowerInvariant()) + "/" + f.Name;
						var v = (int)f.GetValue(null);
						names.TryAdd(v, name); ids.TryAdd(name, v);
					}
		}
		/// <summary>"kind/name" of a resource id (e.g. "id/username", "layout/view_login"), or null.</summary>
		public static string ResourceName(int id) { LoadIds(); return names.TryGetValue(id, out var n) ? n : null; }
		public static int ResourceId(string kind, string name) { LoadIds(); return ids.TryGetValue(kind + "/" + name, out var v) ? v : 0; }
		static int nextId = 0x7f7f0000;
		/// <summary>An id for an @+id/name that the app's Resource.Id lacks, as aapt would give it.</summary>
		public static int NewId(string name) { LoadIds(); var v = nextId++; names[v] = "id/" + name; ids["id/" + name] = v; return v; }
		/// <summary>The file under the app's Resources/ folder of a resource, e.g. Resources/layout/main.xml, or null.</summary>
		public static string ResourceFile(int id)
		{
			var n = ResourceName(id)?.Split('/');
			var root = Path.Combine(AppDir, "Resources");
			if (n == null || !Directory.Exists(root)) return null;
			return Directory.GetDirectories(root, n[0] + "*").OrderBy(d => d.Length)
				.SelectMany(Directory.GetFiles).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), n[1], StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>Reads the manifest and the component attributes, then starts the launcher activity.</summary>
		public static void Start()
		{
			Application.Instance = new Application();
			var types = App.GetTypes();
			Type launcher = types.FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
			foreach (var t in types.Where(t => t.GetCustomAttribute<BroadcastReceiverAttribute>() != null))
				foreach (var f in t.GetCustomAttributes<IntentFilterAttribute>()) foreach (var a in f.Actions) Receivers.Add((a, t));
			var manifest = Path.Combine(AppDir, "Properties", "AndroidManifest.xml");
			if (File.Exists(manifest))
			{
				XNamespace an = "http://schemas.android.com/apk/res/android";
				var m = XElement.Load(manifest);
				Package = (string)m.Attribute("package") ?? Package;
				Type Find(XElement e) { var n = (string)e.Attribute(an + "name"); n = n?.StartsWith(".") == true ? Package + n : n; return types.FirstOrDefault(t => string.Equals(t.FullName, n, StringComparison.OrdinalIgnoreCase)); }
				foreach (var e in m.Descendants().Where(e => e.Name.LocalName == "receiver" || e.Name.LocalName == "activity"))
					foreach (var a in e.Descendants("action").Select(x => (string)x.Attribute(an + "name")))
					{
						var t = Find(e);
						if (t == null) continue;
						if (e.Name.LocalName == "receiver") Receivers.Add((a, t));
						else if (a == Intent.ActionMain) launcher ??= t;
					}
			}
			if (launcher == null) { Print("no launcher activity"); return; }
			StartActivity(Application.Context, new Intent(Application.Context, launcher), -1);
		}

		public static void StartActivity(Context from, Intent intent, int requestCode)
		{
			if (intent.Component == null)
			{
				Print(intent.Action == Intent.ActionView ? "browser opened " + intent.Data : "activity started " + intent);
				return;
			}
			Post(() => Launch(from as Activity, intent, requestCode));
		}

		static void Launch(Activity caller, Intent intent, int requestCode)
		{
			var type = intent.Component;
			if ((intent.Flags & ActivityFlags.ClearTask) != 0) foreach (var a in Activities.AsEnumerable().Reverse().ToList()) Destroy(a);
			var top = Foreground;
			var info = type.GetCustomAttribute<ActivityAttribute>();
			InBackground = false;
			var existing = info?.LaunchMode == Android.Content.PM.LaunchMode.SingleTask || (intent.Flags & (ActivityFlags.ReorderToFront | ActivityFlags.ClearTop)) != 0
				? Activities.LastOrDefault(a => a.GetType() == type) : null;
			if (existing != null)
			{
				if (existing != top)
				{
					top?.Pause();
					if ((intent.Flags & ActivityFlags.ReorderToFront) != 0) { Activities.Remove(existing); Activities.Add(existing); }
					else foreach (var a in Activities.Skip(Activities.IndexOf(existing) + 1).Reverse().ToList()) Destroy(a);
				}
				existing.NewIntent(intent);
				existing.Resume();
				if (top != existing && Activities.Contains(top)) top.Stop();
				return;
			}
			top?.Pause();
			var act = (Activity)Activator.CreateInstance(type);
			act.Intent = intent; act.RequestCode = requestCode; act.Caller = caller;
			Activities.Add(act);
			Print("activity started " + type.FullName);
			act.Create();
			act.Resume();
			if (top != null) { if (top.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true) Destroy(top); else top.Stop(); }
		}

		internal static void Finish(Activity a)
		{
			if (!Activities.Contains(a)) return;
			var wasTop = a == Foreground;
			a.Pause();
			Activities.Remove(a);
			if (a.Caller != null && a.RequestCode >= 0) a.Caller.ActivityResult(a.RequestCode, a.ResultCode, a.ResultData);
			if (wasTop && Foreground != null && !InBackground) Foreground.Resume();
			Destroy(a);
			if (Activities.Count == 0) Print("app closed");
		}

		static void Destroy(Activity a) { a.Stop(); Activities.Remove(a); a.Destroy(); }

		internal static void MoveTaskToBack()
		{
			InBackground = true;
			Foreground?.Stop();
			Print("app moved to the background");
		}

		public static void StartService(Context from, Intent intent)
		{
			Post(() =>
			{
				if (!Services.TryGetValue(intent.Component, out var s))
				{
					Services[intent.Component] = s = (Service)Activator.CreateInstance(intent.Component);
					Print("service started " + intent.Component.FullName);
					s.OnCreate();
				}
				s.OnStartCommand(intent, 0, ++s.StartId);
			});
		}

		public static bool StopService(Type type)
		{
			if (type == null || !Services.Remove(type, out var s)) return false;
			Post(s.OnDestroy);
			return true;
		}

		public static void SendBroadcast(Context from, Intent intent)
		{
			var targets = intent.Component != null ? new[] { intent.Component } : Receivers.Where(r => r.Action == intent.Action).Select(r => r.Type).Distinct().ToArray();
			foreach (var t in targets) Post(() => ((BroadcastReceiver)Activator.CreateInstance(t)).OnReceive(Application.Context, intent));
		}
	}
}

// Stand-in for the Android device: loads the app, starts its launcher activity on the UI thread and
// takes one command a line from standard input (screen, tap, type, back, wait, notification, web,
// boot, quit, and those that other stand-ins add to Host.Commands).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Webkit;
using Android.Widget;

static class Program
{
	static int Main(string[] args)
	{
		if (args.Length < 3) { Console.Error.WriteLine("usage: AndroidHost APP.dll APP_FOLDER DATA_FOLDER"); return 2; }
		// The app's packages, managed and native, are found through its own deps.json, as its installer would place them.
		var deps = new System.Runtime.Loader.AssemblyDependencyResolver(Path.GetFullPath(args[0]));
		System.Runtime.Loader.AssemblyLoadContext.Default.Resolving += (c, n) => deps.ResolveAssemblyToPath(n) is string p ? c.LoadFromAssemblyPath(p) : null;
		System.Runtime.Loader.AssemblyLoadContext.Default.ResolvingUnmanagedDll += (a, n) => deps.ResolveUnmanagedDllToPath(n) is string p ? System.Runtime.InteropServices.NativeLibrary.Load(p) : IntPtr.Zero;
		Host.App = Assembly.LoadFrom(Path.GetFullPath(args[0]));
		Host.AppDir = Path.GetFullPath(args[1]);
		Host.DataDir = Path.GetFullPath(args[2]);
		Directory.CreateDirectory(Host.DataDir);
		// A device always has a language: with none set (the C locale) it is English.
		if (System.Globalization.CultureInfo.CurrentUICulture.Name == "")
			System.Globalization.CultureInfo.CurrentUICulture = System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = new System.Globalization.CultureInfo("en-GB");
		// The app's own files (its SQLite database) go under the personal folder, as on a device;
		// .NET finds that folder as $HOME/Documents, and only when it exists.
		Environment.SetEnvironmentVariable("HOME", Host.DataDir);
		Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create);
		new Thread(Looper.MainLooper.Loop) { IsBackground = true, Name = "main" }.Start();
		OnUi(Host.Start);
		string line;
		while ((line = Console.In.ReadLine()) != null)
		{
			Looper.MainLooper.WaitIdle();
			var parts = line.Trim().Split(' ', 2);
			var rest = parts.Length > 1 ? parts[1].Trim() : "";
			switch (parts[0])
			{
				case "": break;
				case "quit": return 0;
				case "wait": Thread.Sleep(TimeSpan.FromSeconds(double.Parse(rest, System.Globalization.CultureInfo.InvariantCulture))); break;
				case "screen": OnUi(Screen); break;
				case "tap": OnUi(() => Tap(rest)); break;
				case "type": OnUi(() => TypeText(rest)); break;
				case "back": OnUi(() => Host.Foreground?.OnBackPressed()); break;
				case "boot": OnUi(() => Host.SendBroadcast(Android.App.Application.Context, new Intent(Intent.ActionBootCompleted))); break;
				case "notification": OnUi(() => OpenNotification(rest)); break;
				case "start": OnUi(() => StartWith(rest)); break;
				case "web": OnUi(() => { var w = Shown().OfType<WebView>().LastOrDefault(); if (w == null) Host.Print("no web view shown"); else w.FollowLink(rest); }); break;
				default:
					if (Host.Commands.TryGetValue(parts[0], out var handler)) OnUi(() => handler(rest));
					else Host.Print("unknown command " + parts[0]);
					break;
			}
		}
		Looper.MainLooper.WaitIdle();
		return 0;
	}

	static void OnUi(Action a)
	{
		using var done = new ManualResetEventSlim();
		Looper.MainLooper.Enqueue(() => { try { a(); } catch (Exception e) { Host.Print("exception on the UI thread: " + e); } finally { done.Set(); } });
		done.Wait();
		Looper.MainLooper.WaitIdle();
	}

	static string IdName(View v) { var n = v.Id == 0 ? null : Host.ResourceName(v.Id); return n != null && n.StartsWith("id/") ? n.Substring(3) : null; }

	/// <summary>The shown views of the foreground activity, in drawing order, each with its depth in lists and pagers.</summary>
	static System.Collections.Generic.IEnumerable<(View View, string Prefix)> ShownWith(View v, string prefix)
	{
		if (v.Visibility != ViewStates.Visible) yield break;
		yield return (v, prefix);
		if (!(v is ViewGroup g)) yield break;
		var children = Enumerable.Range(0, g.ChildCount).Select(g.GetChildAt).ToList();
		if (v is DrawerLayout d) children = d.IsOpen ? children.Take(2).ToList() : children.Take(1).ToList();
		if (v is ViewPager p) children = p.CurrentView == null ? children.Take(0).ToList() : new() { p.CurrentView };
		bool items = v is AdapterView || v is RecyclerView || v is ViewPager;
		for (int i = 0; i < children.Count; i++)
			foreach (var x in ShownWith(children[i], items ? prefix + "  [" + (v is ViewPager vp ? vp.CurrentItem : i) + "] " : prefix))
				yield return x;
	}
	static System.Collections.Generic.IEnumerable<View> Shown() => Host.Foreground == null ? Enumerable.Empty<View>() : ShownWith(Host.Foreground.Content, "").Select(x => x.View);

	static void Screen()
	{
		var a = Host.Foreground;
		if (a == null) { Host.Print("no activity"); return; }
		Host.Print("activity " + a.GetType().FullName + (Host.InBackground ? " (in the background)" : ""));
		foreach (var (v, prefix) in ShownWith(a.Content, "").Skip(1))
		{
			var id = IdName(v);
			string text = v switch
			{
				CompoundButton c => Quote(c.Text) + (c.Checked ? " checked" : " unchecked"),
				EditText e => e.Text.Length > 0 || e.Hint == null ? Quote(e.Text) : "hint " + Quote(e.Hint),
				TextView t => t.Text.Length > 0 ? Quote(t.Text) : t.Hint != null ? "hint " + Quote(t.Hint) : null,
				WebView w => w.Url,
				ListView l => (l.Adapter?.Count ?? 0) + " items",
				Spinner s => (s.Adapter?.Count ?? 0) + " items, selected " + s.SelectedItemPosition,
				RecyclerView r => (r.GetAdapter()?.ItemCount ?? 0) + " items",
				ViewPager p => "page " + p.CurrentItem + " of " + (p.Adapter?.Count ?? 0),
				DrawerLayout d => d.IsOpen ? "open" : "closed",
				_ => null
			};
			if (id == null && text == null && !v.HasClickListeners && !(v is Button)) continue;
			Host.Print(prefix + (id ?? "-") + " " + v.GetType().Name + (text != null ? " " + text : "") + (v.Enabled ? "" : " disabled"));
		}
	}
	static string Quote(string s) => "\"" + s?.Replace("\n", "\\n") + "\"";

	/// <summary>The Nth shown view with that id (from 0).</summary>
	static View Find(string name, int n = 0)
	{
		var v = Shown().Where(x => IdName(x) == name).ElementAtOrDefault(n);
		if (v == null) Host.Print("no view " + name + " shown");
		return v;
	}

	static void Tap(string args)
	{
		var p = args.Split(' ');
		var v = Find(p[0]);
		if (v == null) return;
		if (p.Length > 1)
		{
			int n = int.Parse(p[1]);
			switch (v)
			{
				case Spinner s: s.SetSelection(n); break;
				case ListView l: l.PerformItemClick(l.GetChildAt(n), n, n); break;
				case ViewPager pager: pager.SetCurrentItem(n, true); break;
				case RecyclerView r: Click(((ViewGroup)r).GetChildAt(n)); break;
				default: Click(Find(p[0], n)); break;
			}
			return;
		}
		Click(v);
	}

	/// <summary>A finger down and up on the view: touch handlers first, then the click goes to the view or its nearest clickable parent (or list item).</summary>
	static void Click(View v)
	{
		if (v == null) return;
		if (!v.Enabled) { Host.Print(IdName(v) + " is disabled"); return; }
		if (v.HasTouchListeners && v.DispatchTouch(MotionEventActions.Down) | v.DispatchTouch(MotionEventActions.Up)) return;
		for (var x = v; x != null; x = x.Parent)
		{
			if (x.Clickable && (x.HasClickListeners || x is CompoundButton)) { if (x.Enabled) x.PerformClick(); return; }
			if (x.Parent is AdapterView list) { var i = list.IndexOfChild(x); list.PerformItemClick(x, i, i); return; }
		}
		Host.Print("nothing handles a tap on " + (IdName(v) ?? v.GetType().Name));
	}

	static void TypeText(string args)
	{
		var p = args.Split(' ', 2);
		var id = p[0].Split('#');
		if (!(Find(id[0], id.Length > 1 ? int.Parse(id[1]) : 0) is TextView t)) return;
		t.RequestFocus();
		t.Text = p.Length > 1 ? p[1] : "";
		t.ClearFocus();
	}

	/// <summary>start CLASS [KEY VALUE]: starts the app's activity, with one string extra, as `am start --es` would.</summary>
	static void StartWith(string args)
	{
		var p = args.Split(' ', 3);
		var type = Host.App.GetType(p[0]);
		if (type == null) { Host.Print("no activity " + p[0]); return; }
		var intent = new Intent(Android.App.Application.Context, type);
		if (p.Length == 3) intent.PutExtra(p[1], p[2]);
		Host.StartActivity(Android.App.Application.Context, intent, -1);
	}

	static void OpenNotification(string arg)
	{
		var list = Host.Notifications.ToList();
		if (!int.TryParse(arg, out var n) || n < 1 || n > list.Count)
		{
			for (int i = 0; i < list.Count; i++) Host.Print("notification " + (i + 1) + ": " + list[i].Title + ": " + list[i].Text);
			if (list.Count == 0) Host.Print("no notifications");
			return;
		}
		var x = list[n - 1];
		if (x.AutoCancel) lock (Host.Notifications) Host.Notifications.Remove(x);
		x.ContentIntent?.Send();
	}
}

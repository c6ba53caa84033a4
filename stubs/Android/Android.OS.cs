// Stand-in for the Android platform: Android.OS (the UI thread's looper, handlers, bundles, build info).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Android.Runtime;

namespace Android.OS
{
	public class Looper : Java.Lang.Object
	{
		public static Looper MainLooper { get; } = new Looper();
		public static Looper MyLooper() => Thread.CurrentThread == MainLooper.thread ? MainLooper : null;
		readonly SortedDictionary<(long, long), Action> queue = new SortedDictionary<(long, long), Action>();
		readonly Stopwatch clock = Stopwatch.StartNew();
		long seq; bool busy; Thread thread;
		public Thread Thread => thread;
		public bool IsCurrentThread => Thread.CurrentThread == thread;

		public void Enqueue(Action a, long delayMillis = 0)
		{
			lock (queue) { queue.Add((clock.ElapsedMilliseconds + Math.Max(0, delayMillis), seq++), a); Monitor.PulseAll(queue); }
		}

		/// <summary>Runs the queue on the calling thread, which becomes the UI thread, until the process ends.</summary>
		public void Loop()
		{
			thread = Thread.CurrentThread;
			SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(this));
			while (true)
			{
				Action a;
				lock (queue)
				{
					busy = false; Monitor.PulseAll(queue);
					while (true)
					{
						long wait = -1;
						foreach (var k in queue.Keys) { wait = k.Item1 - clock.ElapsedMilliseconds; if (wait <= 0) { a = queue[k]; queue.Remove(k); goto run; } break; }
						Monitor.Wait(queue, wait < 0 ? Timeout.Infinite : (int)Math.Min(wait, int.MaxValue));
					}
					run: busy = true;
				}
				try { a(); } catch (Exception e) { Host.Print("exception on the UI thread: " + e); }
			}
		}

		/// <summary>Waits until no message is due and none runs.</summary>
		public void WaitIdle()
		{
			lock (queue)
				while (busy || (queue.Count > 0 && FirstDue() <= clock.ElapsedMilliseconds)) Monitor.Wait(queue, 20);
		}
		long FirstDue() { foreach (var k in queue.Keys) return k.Item1; return long.MaxValue; }
	}

	public class LooperSynchronizationContext : SynchronizationContext
	{
		readonly Looper looper;
		public LooperSynchronizationContext(Looper looper) { this.looper = looper; }
		public override void Post(SendOrPostCallback d, object state) => looper.Enqueue(() => d(state));
		public override void Send(SendOrPostCallback d, object state)
		{
			if (looper.IsCurrentThread) { d(state); return; }
			using var done = new ManualResetEventSlim();
			looper.Enqueue(() => { try { d(state); } finally { done.Set(); } });
			done.Wait();
		}
		public override SynchronizationContext CreateCopy() => this;
	}

	public class Handler : Java.Lang.Object
	{
		readonly Looper looper;
		public Handler() : this(Looper.MyLooper() ?? Looper.MainLooper) { }
		public Handler(Looper looper) { this.looper = looper; }
		public bool Post(Action a) { looper.Enqueue(a); return true; }
		public bool PostDelayed(Action a, long delayMillis) { looper.Enqueue(a, delayMillis); return true; }
		public virtual void HandleMessage(Message msg) { }
	}

	public class Message : Java.Lang.Object
	{
		public Java.Lang.Object Obj { get; set; }
		public Handler Target { get; set; }
		public void SendToTarget() { var t = Target; t?.Post(() => t.HandleMessage(this)); }
	}

	public class Bundle : Java.Lang.Object
	{
		internal readonly Dictionary<string, object> Map = new Dictionary<string, object>();
		public Bundle() { }
		public Bundle(Bundle b) { foreach (var kv in b.Map) Map[kv.Key] = kv.Value; }
		public bool ContainsKey(string key) => Map.ContainsKey(key);
		public ICollection<string> KeySet() => Map.Keys;
		public object Get(string key) => Map.TryGetValue(key, out var v) ? v : null;
		public void PutString(string key, string value) => Map[key] = value;
		public void PutInt(string key, int value) => Map[key] = value;
		public void PutBoolean(string key, bool value) => Map[key] = value;
		public string GetString(string key) => Get(key) as string;
		public string GetString(string key, string defaultValue) => Get(key) as string ?? defaultValue;
		public int GetInt(string key, int defaultValue = 0) => Get(key) is int i ? i : defaultValue;
		public bool GetBoolean(string key, bool defaultValue = false) => Get(key) is bool b ? b : defaultValue;
	}

	public interface IBinder { }
	public class Binder : Java.Lang.Object, IBinder { }

	public enum BuildVersionCodes { JellyBeanMr1 = 17, JellyBeanMr2 = 18, Lollipop = 21, M = 23, O = 26 }
	public static class Build
	{
		public static string Serial => "unknown";
		public static string Model => "host";
		public static class VERSION
		{
			/// <summary>18: Bluetooth LE, so the app takes its BLE adapter over its fake one, and finds the coffee machine in range.</summary>
			public static BuildVersionCodes SdkInt => BuildVersionCodes.JellyBeanMr2;
		}
	}
}

namespace Android.OS.Health { class Marker { } }

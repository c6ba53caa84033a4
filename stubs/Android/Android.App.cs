// Stand-in for the Android platform: Android.App (activities, the application, services, alarms, notifications).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
	public enum Result { Canceled = 0, FirstUser = 1, Ok = -1 }
	public enum AlarmType { Rtc = 1, RtcWakeup = 0, ElapsedRealtime = 3, ElapsedRealtimeWakeup = 2 }
	[Flags] public enum NotificationDefaults { All = -1, Sound = 1, Vibrate = 2, Lights = 4 }
	public enum NotificationPriority { Min = -2, Low = -1, Default = 0, High = 1, Max = 2 }
	public enum NotificationVisibility { Secret = -1, Private = 0, Public = 1 }
	[Flags] public enum PendingIntentFlags { OneShot = 0x40000000, NoCreate = 0x20000000, CancelCurrent = 0x10000000, UpdateCurrent = 0x8000000 }
	[Flags] public enum StartCommandFlags { Redelivery = 1, Retry = 2 }
	public enum StartCommandResult { StickyCompatibility = 0, Sticky = 1, NotSticky = 2, RedeliverIntent = 3 }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label, Theme, Icon, Name; public bool MainLauncher, NoHistory;
		public ScreenOrientation ScreenOrientation; public LaunchMode LaunchMode; public SoftInput WindowSoftInputMode;
	}
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ServiceAttribute : Attribute { public string Name, Label; public bool Exported, Enabled = true; }

	public class Application : ContextWrapper
	{
		internal static Application Instance;
		public static Context Context => Instance;
	}

	public class Activity : ContextWrapper
	{
		enum State { New, Created, Resumed, Paused, Stopped, Destroyed }
		State state;
		internal int RequestCode = -1; internal Activity Caller; internal Result ResultCode; internal Intent ResultData;
		public Intent Intent { get; set; }
		public bool IsFinishing { get; private set; }
		public Window Window { get; } = new PhoneWindow();
		public LayoutInflater LayoutInflater => LayoutInflater.From(this);
		/// <summary>The activity's content frame (android:id/content); SetContentView fills it.</summary>
		public ViewGroup Content { get; }
		public Activity() { Content = new Android.Widget.FrameLayout(this) { Id = Android.Resource.Id.Content }; }

		protected internal virtual void OnCreate(Bundle savedInstanceState) { }
		protected internal virtual void OnStart() { }
		protected internal virtual void OnRestart() { }
		protected internal virtual void OnResume() { }
		protected internal virtual void OnPause() { }
		protected internal virtual void OnStop() { }
		protected internal virtual void OnDestroy() { }
		protected internal virtual void OnNewIntent(Intent intent) { }
		protected internal virtual void OnSaveInstanceState(Bundle outState) { }
		protected internal virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
		public virtual void OnBackPressed() => Finish();

		internal virtual void Dispatch(bool resumed) { }
		internal void Create() { state = State.Created; OnCreate(null); OnStart(); }
		internal void Resume() { if (state == State.Stopped) { OnRestart(); OnStart(); } if (state != State.Resumed) { state = State.Resumed; OnResume(); Dispatch(true); } }
		internal void Pause() { if (state == State.Resumed) { state = State.Paused; Dispatch(false); OnPause(); } }
		internal void Stop() { Pause(); if (state == State.Paused || state == State.Created) { state = State.Stopped; OnStop(); } }
		internal void Destroy() { Stop(); if (state != State.Destroyed) { state = State.Destroyed; OnDestroy(); } }
		internal void NewIntent(Intent i) => OnNewIntent(i);
		internal void ActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

		public void SetContentView(int layoutResID) { Content.RemoveAllViews(); LayoutInflater.Inflate(layoutResID, Content, true); }
		public void SetContentView(View view) { Content.RemoveAllViews(); Content.AddView(view); }
		public View FindViewById(int id) => Content.FindViewById(id);
		public T FindViewById<T>(int id) where T : View => Content.FindViewById<T>(id);
		public void RunOnUiThread(Action action) { if (Looper.MainLooper.IsCurrentThread) action(); else Host.Post(action); }
		public void Finish() { if (IsFinishing) return; IsFinishing = true; Host.Post(() => Host.Finish(this)); }
		public bool MoveTaskToBack(bool nonRoot) { Host.Post(Host.MoveTaskToBack); return true; }
		public void OverridePendingTransition(int enterAnim, int exitAnim) { }
		public bool RequestWindowFeature(WindowFeatures featureId) => true;
		public void StartActivityForResult(Intent intent, int requestCode) => Host.StartActivity(this, intent, requestCode);
		public void SetResult(Result resultCode, Intent data = null) { ResultCode = resultCode; ResultData = data; }
	}

	public abstract class Service : ContextWrapper
	{
		internal int StartId;
		public virtual void OnCreate() { }
		public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
		public abstract IBinder OnBind(Intent intent);
		public virtual void OnDestroy() { }
		public virtual void OnTaskRemoved(Intent rootIntent) { }
		public void StartForeground(int id, Notification notification) => NotificationManager.Instance.Notify(id, notification);
		public void StopForeground(bool removeNotification) { }
		public void StopSelf() => Host.StopService(GetType());
	}

	/// <summary>Alarms fire their pending intents on the UI thread when their time comes on the device clock (the wall clock, moved ahead by `clock +MINUTES`).</summary>
	public class AlarmManager : Java.Lang.Object
	{
		public const long IntervalDay = 86400000L;
		internal static AlarmManager Instance { get; } = new AlarmManager();
		sealed class Alarm { public long At, Interval; public int Gen; public PendingIntent Op; public Timer Timer; }
		readonly Dictionary<string, Alarm> alarms = new Dictionary<string, Alarm>();
		public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation) => SetRepeating(type, triggerAtMillis, 0, operation);
		public void SetRepeating(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation)
		{
			Cancel(operation);
			Host.Print("alarm set for " + DateTimeOffset.FromUnixTimeMilliseconds(triggerAtMillis).LocalDateTime.ToString("yyyy-MM-dd HH:mm:ss") + (intervalMillis > 0 ? ", every " + TimeSpan.FromMilliseconds(intervalMillis) : ""));
			var a = new Alarm { At = triggerAtMillis, Interval = intervalMillis, Op = operation };
			lock (alarms) { alarms[operation.Key] = a; Arm(a); }
		}
		void Arm(Alarm a) { var gen = ++a.Gen; a.Timer?.Dispose(); a.Timer = new Timer(_ => Host.Post(() => Fire(a, gen)), null, Math.Max(0, a.At - Host.NowMillis), Timeout.Infinite); }
		void Fire(Alarm a, int gen)
		{
			lock (alarms)
			{
				if (a.Gen != gen || !alarms.TryGetValue(a.Op.Key, out var x) || x != a) return;
				if (a.Interval > 0) { a.At += a.Interval; Arm(a); } else alarms.Remove(a.Op.Key);
			}
			Host.Print("alarm fired");
			a.Op.Send();
		}
		/// <summary>The device clock moves ahead: alarms whose time it passes fire now.</summary>
		internal void MoveClock(TimeSpan by) { lock (alarms) { Host.ClockAhead += by; foreach (var a in alarms.Values) Arm(a); } }
		public void Cancel(PendingIntent operation) { lock (alarms) if (alarms.Remove(operation.Key, out var a)) a.Timer.Dispose(); }
	}

	public class Notification : Java.Lang.Object
	{
		public int Id; public string Title, Text; public PendingIntent ContentIntent; public bool AutoCancel;
		public class Builder : Java.Lang.Object
		{
			readonly Notification n = new Notification();
			public Builder(Context context) { }
			public Builder SetContentTitle(string title) { n.Title = title; return this; }
			public Builder SetContentText(string text) { n.Text = text; return this; }
			public Builder SetContentIntent(PendingIntent intent) { n.ContentIntent = intent; return this; }
			public Builder SetAutoCancel(bool autoCancel) { n.AutoCancel = autoCancel; return this; }
			public Builder SetSmallIcon(int icon) => this;
			public Builder SetPriority(int pri) => this;
			public Builder SetDefaults(NotificationDefaults defaults) => this;
			public Builder SetVisibility(NotificationVisibility visibility) => this;
			public Notification Build() => n;
		}
	}

	/// <summary>Keeps the posted notifications in Host.Notifications, where the host opens them.</summary>
	public class NotificationManager : Java.Lang.Object
	{
		internal static NotificationManager Instance { get; } = new NotificationManager();
		public void Notify(int id, Notification notification)
		{
			notification.Id = id;
			lock (Host.Notifications) { Host.Notifications.RemoveAll(n => n.Id == id); Host.Notifications.Add(notification); }
			Host.Print("notification: " + notification.Title + ": " + notification.Text);
		}
		public void Cancel(int id) { lock (Host.Notifications) Host.Notifications.RemoveAll(n => n.Id == id); }
	}

	public class PendingIntent : Java.Lang.Object
	{
		enum Kind { Activity, Broadcast }
		static readonly Dictionary<string, PendingIntent> live = new Dictionary<string, PendingIntent>();
		readonly Kind kind; Intent intent; readonly bool oneShot;
		internal readonly string Key;
		PendingIntent(Kind kind, string key, Intent intent, bool oneShot) { this.kind = kind; Key = key; this.intent = intent; this.oneShot = oneShot; }
		static PendingIntent Get(Kind kind, int requestCode, Intent intent, PendingIntentFlags flags)
		{
			var key = kind + ":" + requestCode + ":" + intent.Component + ":" + intent.Action + ":" + intent.Data;
			lock (live)
			{
				if (live.TryGetValue(key, out var p) && (flags & PendingIntentFlags.CancelCurrent) == 0)
				{ if ((flags & PendingIntentFlags.UpdateCurrent) != 0) p.intent = intent; return p; }
				return (flags & PendingIntentFlags.NoCreate) != 0 ? null : live[key] = new PendingIntent(kind, key, intent, (flags & PendingIntentFlags.OneShot) != 0);
			}
		}
		public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(Kind.Activity, requestCode, intent, flags);
		public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(Kind.Broadcast, requestCode, intent, flags);
		public void Cancel() { lock (live) live.Remove(Key); AlarmManager.Instance.Cancel(this); }
		public void Send()
		{
			if (oneShot) Cancel();
			if (kind == Kind.Activity) Host.StartActivity(Application.Context, intent, -1); else Host.SendBroadcast(Application.Context, intent);
		}
	}

	public class TaskStackBuilder : Java.Lang.Object
	{
		readonly List<Intent> intents = new List<Intent>();
		public static TaskStackBuilder Create(Context context) => new TaskStackBuilder();
		public TaskStackBuilder AddParentStack(Java.Lang.Class sourceActivityClass) => this;
		public TaskStackBuilder AddNextIntent(Intent nextIntent) { intents.Add(nextIntent); return this; }
		/// <summary>As on Android, the stack's first intent starts a new task in place of the app's current one.</summary>
		public PendingIntent GetPendingIntent(int requestCode, PendingIntentFlags flags)
		{
			intents[0] = new Intent(intents[0]).AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask | ActivityFlags.TaskOnHome);
			return PendingIntent.GetActivity(null, requestCode, intents.Last(), flags);
		}
	}
}

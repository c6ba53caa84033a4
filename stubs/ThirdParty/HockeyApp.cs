// Stand-in for HockeyApp (HockeySDK.Xamarin) crash reporting: a no-op.
namespace HockeyApp.Android
{
	public static class CrashManager { public static void Register(global::Android.App.Activity activity, string appId) { } }
}

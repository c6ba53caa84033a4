// Stand-in for Microsoft.AppCenter (with Analytics and Crashes): a no-op.
namespace Microsoft.AppCenter { public static class AppCenter { public static void Start(string appSecret, params System.Type[] services) { } } }
namespace Microsoft.AppCenter.Analytics { public static class Analytics { } }
namespace Microsoft.AppCenter.Crashes { public static class Crashes { } }

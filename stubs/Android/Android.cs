// Stand-in for the Android platform: the framework's own resources (Android.Resource).
namespace Android
{
	public sealed class Resource
	{
		public sealed class Id { public const int Content = 16908290, Text1 = 16908308; }
		public sealed class Layout { public const int SimpleSpinnerItem = 17367048; }
	}
}

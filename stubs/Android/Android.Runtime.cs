// Stand-in for the Android platform: Android.Runtime of Mono.Android.
using System;

namespace Android.Runtime
{
	public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }
	public sealed class PreserveAttribute : Attribute { public bool AllMembers; public bool Conditional; }
	public sealed class GeneratedEnumAttribute : Attribute { }
	public static class ResourceIdManager { public static void UpdateIdValues() { } }
}

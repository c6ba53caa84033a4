/*
 * Declares the Android application-utilities service, which adds a back-press event and access to
 * the hosting FragmentActivity.
 */
using System;
using Android.Content;
using GALVEFEN.MobileFramework.Services;
using Android.OS;
using Android.Support.V4.App;

namespace GALVEFEN.MobileFramework.Android
{
	public interface IAndroidApplicationUtils : IApplicationUtils, IService
	{
		event EventHandler<BackPressedEventArgs> BackPressed;
		FragmentActivity GetFragmentActivity();
	}
}

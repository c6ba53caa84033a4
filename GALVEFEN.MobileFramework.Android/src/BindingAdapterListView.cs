/*
 * Refreshes a list adapter on any model change. The target object is the BaseAdapter itself, not a
 * view, and NotifyDataSetChanged runs on the UI thread without the base property logic.
 */
using System;
using System.ComponentModel;
using Android.Graphics;

using Android.Text.Format;
using Java.Net;
using Android.Views;
using Android.App;
using Java.Interop;
using Android.Widget;

namespace GALVEFEN.MobileFramework.Android
{
	public class BindingAdapterListView : BindingAdapterBase
	{
		protected override void OnModelChange(object sender, PropertyChangedEventArgs e)
		{
			this.activity.RunOnUiThread(new System.Action(() =>
			{
				var targetView = this.GetTargetView<BaseAdapter>();
				targetView.NotifyDataSetChanged();

			}));
		}

	}
}

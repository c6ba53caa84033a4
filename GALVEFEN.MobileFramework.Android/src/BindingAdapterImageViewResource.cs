/*
 * Binds a view-model value to an ImageView's drawable resource id on the UI thread, after the base
 * binding runs.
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
	public class BindingAdapterImageViewResource : BindingAdapterBase
	{
		protected override void OnModelChange(object sender, PropertyChangedEventArgs e)
		{
			base.OnModelChange(sender, e);

			this.activity.RunOnUiThread(new System.Action(() =>
			{
				var targetView = this.GetTargetView<ImageView>();

				int imageId = 0;
				if (this.valueConverterFromModel == null)
				{
					// Without a converter the property must be an int; any other type makes the
					// unboxing cast throw.
					imageId = this.GetViewModelPropertyValue<int>(e.PropertyName);
					targetView.SetImageResource(imageId);
				}
				else // need to convert value with converter
				{
					// A converter maps the raw value to a resource id and must return a boxed int.
					var value = GetViewModelPropertyValue<object>(e.PropertyName);

					// value converter return int
					imageId = (int)this.valueConverterFromModel(value);

					targetView.SetImageResource(imageId);
				}

			}));
		}

	}
}

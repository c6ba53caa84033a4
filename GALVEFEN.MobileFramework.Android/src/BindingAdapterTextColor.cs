/*
 * Sets a TextView's text color from a color string, given directly by the view-model property or
 * returned by the converter.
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
	public class BindingAdapterTextColor : BindingAdapterBase
	{
		protected override void OnModelChange(object sender, PropertyChangedEventArgs e)
		{
			base.OnModelChange(sender, e);

			this.activity.RunOnUiThread(new System.Action(() =>
			{
				var targetView = this.GetTargetView<TextView>();

				string color;
				if (this.valueConverterFromModel == null)
				{
					color = this.GetViewModelPropertyValue<string>(e.PropertyName);
				}
				else
				{
					var value = GetViewModelPropertyValue<object>(e.PropertyName);
					color = (string)this.valueConverterFromModel(value);
				}

				// ParseColor takes forms such as "#FF0000" or "#80FF0000"; an unknown or null
				// string throws, and nothing here catches it.
				Color nativeColor = Color.ParseColor(color);

				targetView.SetTextColor(nativeColor);

			}));
		}
	}
}

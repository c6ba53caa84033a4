/*
 * Binds a view-model property to an ImageView's bitmap. The base binding runs first, and then the
 * image is set on the UI thread.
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
	public class BindingAdapterImageView : BindingAdapterBase
	{
		protected override void OnModelChange(object sender, PropertyChangedEventArgs e)
		{
			base.OnModelChange(sender, e);

			// Only the posting of the action is inside this try; failures within the action happen
			// later on the UI thread.
			try
			{
				this.activity.RunOnUiThread(new System.Action(() =>
				{
					var targetView = this.GetTargetView<ImageView>();

					if (this.valueConverterFromModel == null)
					{
						// Without a converter the property must hold a Bitmap.
						var imageBitmap  = this.GetViewModelPropertyValue<Bitmap>(e.PropertyName);
						targetView.SetImageBitmap(imageBitmap);
					}
					else // need to convert value with converter
					{
						// A converter receives the raw value and must return a Bitmap.
						var value = GetViewModelPropertyValue<object>(e.PropertyName);

						// value converter return bitmap
						var imageBitmap = (Bitmap)this.valueConverterFromModel(value);

						targetView.SetImageBitmap(imageBitmap);
					}
				}));
			}
			catch (Exception ex)
			{
				Console.WriteLine("BindingAdapterBase.OnModelChange: exception " + ex.Message);
			}
		}
	}
}

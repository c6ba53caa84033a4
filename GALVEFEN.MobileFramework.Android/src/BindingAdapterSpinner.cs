/*
 * Binds a List<string> view-model property to a Spinner's items. When enabled at creation, it also
 * writes the selected item's text back to the view model. Each model change builds a fresh
 * ArrayAdapter from the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Android.Widget;

namespace GALVEFEN.MobileFramework.Android
{
	public class BindingAdapterSpinner : BindingAdapterBase
	{
		private bool attachItemSelectedEvent;

		private void OnItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			// Selections whose row view is not a TextView are ignored.
			var textView = e.View as TextView;
			if (textView != null)
			{
				this.UpdateFromView(textView.Text);
			}
		}

		protected override void Initialize(global::Android.App.Activity activity, object targetView, string dependencyTargetPropertyName, Func<object,object> valueConverterFromModel, object activationArgs)
		{
			base.Initialize(activity, targetView, dependencyTargetPropertyName, valueConverterFromModel, activationArgs);
			// Only a boxed true enables the selection write-back; null, false or any other type
			// leaves it off.
			attachItemSelectedEvent = activationArgs is bool && (bool)activationArgs;
		}

		protected override void OnModelChange(object sender, PropertyChangedEventArgs e)
		{
			this.activity.RunOnUiThread(new Action(() =>
			{
				try
				{
					// get a reference to the spinner
					var spinner = this.GetTargetView<Spinner>();

					// the datasource to use
					var dataSource = this.GetViewModelPropertyValue<List<string>>(e.PropertyName);

					// A null list leaves the current adapter in place; a missing property or a
					// value of another type throws and is dropped by the empty catch.
					if (dataSource != null)
					{
						var adapter = new ArrayAdapter<string>(this.activity, global::Android.Resource.Layout.SimpleSpinnerItem, dataSource);
						spinner.Adapter = adapter;
					}
				}
				catch (Exception)
				{
				}

			}));
		}

		public override void AttachTarget (object target, string propertyName, System.ComponentModel.INotifyPropertyChanged viewModel)
		{
			base.AttachTarget (target, propertyName, viewModel);
			if (this.attachItemSelectedEvent) {
				this.GetTargetView<Spinner> ().ItemSelected += this.OnItemSelected;
			}
		}
		
		public override void DetachTarget ()
		{
			base.DetachTarget();
			// The same flag decides subscribe and unsubscribe, so the handler is removed exactly
			// when it was added.
			if (this.attachItemSelectedEvent) {
				this.GetTargetView<Spinner> ().ItemSelected -= this.OnItemSelected;
			}
		}
	}
}

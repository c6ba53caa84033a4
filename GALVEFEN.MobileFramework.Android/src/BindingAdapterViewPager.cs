/*
 * Two ViewPager bindings: one refreshes the pager's adapter on any model change, and the other
 * writes the selected page index back to the view model.
 */
using System.ComponentModel;

using Android.Support.V4.View;

namespace GALVEFEN.MobileFramework.Android
{
	public class BindingAdapterViewPager : BindingAdapterBase
	{
		public static BindingAdapterViewPager Create(global::Android.App.Activity activity, ViewPager viewPager)
		{
			// Creates the adapter with no target property or converter, so only the override below
			// reacts to changes.
			return BindingAdapterBase.Create (activity, viewPager, typeof(BindingAdapterViewPager)) as BindingAdapterViewPager;
		}

		protected override void OnModelChange(object sender, PropertyChangedEventArgs e)
		{
			this.activity.RunOnUiThread (() => 
			{
				var viewPager = this.GetTargetView<ViewPager>();

				// viewpager could already be destroyed
				if (viewPager == null)
					return;

				var adapter = viewPager.Adapter;
				// A pager with no adapter yet is skipped.
				if(adapter != null)
					adapter.NotifyDataSetChanged();
			});

		}
	}

	public class BindingAdapterViewPagerPageSelected: BindingAdapterBase
	{
		public override void AttachTarget (object target, string propertyName, System.ComponentModel.INotifyPropertyChanged viewModel)
		{
			base.AttachTarget (target, propertyName, viewModel);
			this.GetTargetView<ViewPager> ().PageSelected += this.OnPageSelected;
		}

		public override void DetachTarget ()
		{
			base.DetachTarget ();
			this.GetTargetView<ViewPager> ().PageSelected -= this.OnPageSelected;
		}

		private void OnPageSelected(object sender, ViewPager.PageSelectedEventArgs e)
		{
			// The zero-based index of the newly selected page, for example 2 after moving to the
			// third page, is pushed to the view model.
			this.UpdateFromView (e.Position);
		}
	}
}

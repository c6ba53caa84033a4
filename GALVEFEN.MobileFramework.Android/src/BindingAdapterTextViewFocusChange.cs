/*
 * Writes a TextView's text back to the view model when the view loses focus, rather than on each
 * edit.
 */
using System.ComponentModel;

using Android.Widget;
using Android.Views;

namespace GALVEFEN.MobileFramework.Android
{
	public class BindingAdapterTextViewFocusChange : BindingAdapterBase
	{
		private void FocusChange(object sender, View.FocusChangeEventArgs e)
		{
			// Gaining focus does nothing; only losing it pushes the text.
			if (!e.HasFocus)
			{
				this.UpdateFromView(this.GetTargetView<TextView>().Text);
			}
		}

		public override void AttachTarget(object target, string propertyName, INotifyPropertyChanged viewModel)
		{
			base.AttachTarget(target, propertyName, viewModel);
			this.GetTargetView<TextView>().FocusChange += this.FocusChange;
		}

		public override void DetachTarget()
		{
			base.DetachTarget();
			this.GetTargetView<TextView>().FocusChange -= this.FocusChange;
		}
	}
}

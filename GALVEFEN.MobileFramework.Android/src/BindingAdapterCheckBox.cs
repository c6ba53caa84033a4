/*
 * Pushes CheckBox changes into a view-model property. After the base AttachTarget call, it
 * subscribes to CheckedChange, so each toggle sends IsChecked through UpdateFromView. DetachTarget
 * removes that handler.
 */
using System.ComponentModel;

using Android.Widget;

using GALVEFEN.MobileFramework.MVVM;

namespace GALVEFEN.MobileFramework.Android
{
	public class BindingAdapterCheckBox : BindingAdapterBase
	{
		private void OnCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			UpdateFromView(e.IsChecked);
		}

		#region implemented abstract members of BindingAdapterBase

		public override void AttachTarget(object target, string propertyName, INotifyPropertyChanged viewModel)
		{
			base.AttachTarget(target, propertyName, viewModel);
			GetTargetView<CheckBox>().CheckedChange += OnCheckedChange;
            }

		public override void DetachTarget()
		{
			base.DetachTarget();
			// Unsubscribes the same handler that AttachTarget added.
			GetTargetView<CheckBox>().CheckedChange -= OnCheckedChange;
		}

		#endregion
	}
}

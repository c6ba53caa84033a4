/*
 * Pushes TextView edits into a view-model property. After the base AttachTarget call, it
 * subscribes to AfterTextChanged. Each edit then reads the view's current Text and passes it to
 * UpdateFromView. DetachTarget removes the handler.
 */
using System.ComponentModel;

using Android.Widget;
using Android.Text;

using GALVEFEN.MobileFramework.MVVM;

namespace GALVEFEN.MobileFramework.Android
{
	public class BindingAdapterTextView : BindingAdapterBase
	{
		private void OnAfterTextChanged(object sender, AfterTextChangedEventArgs e)
		{
			// Reads Text from the view itself, because the event arguments do not carry the new
			// text.
			UpdateFromView(GetTargetView<TextView>().Text);
		}

		#region implemented abstract members of BindingAdapterBase

		public override void AttachTarget(object target, string propertyName, INotifyPropertyChanged viewModel)
		{
			base.AttachTarget(target, propertyName, viewModel);
			GetTargetView<TextView>().AfterTextChanged += OnAfterTextChanged;
		}

		public override void DetachTarget()
		{
			base.DetachTarget();
			GetTargetView<TextView>().AfterTextChanged -= OnAfterTextChanged;
		}

		#endregion
	}
}

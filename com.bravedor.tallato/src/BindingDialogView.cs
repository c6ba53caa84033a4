using System;
using Android.OS;
using Android.Views;
using GALVEFEN.MobileFramework.MVVM;

namespace com.bravedor.tallato
{
    /// <summary>
    /// Dialog inflated from one layout with an overlay (dialog_view_overlay) and a content panel
    /// (dialog_container); subclasses bind their view model, and the dialog closes when the view
    /// model raises Dismiss.
    /// </summary>
    public abstract class BindingDialogView<T> : BaseDialogView<T> where T : DialogViewModelBase
    {
        BindingCollection bindings;

        protected abstract int LayoutId { get; }

        protected abstract void Bind(View view, BindingCollection bindings);

        protected override DialogDef OnCreateDialogView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            ViewModel.Dismiss += HandleDismiss;

            var view = inflater.Inflate(LayoutId, null);
            bindings = new BindingCollection(view);
            Bind(view, bindings);

            return new DialogDef(view, view.FindViewById(Resource.Id.dialog_view_overlay), view.FindViewById(Resource.Id.dialog_container));
        }

        void HandleDismiss(object sender, EventArgs e)
        {
            dismiss();
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            bindings.RemoveBindings();
            ViewModel.Dismiss -= HandleDismiss;
        }
    }
}

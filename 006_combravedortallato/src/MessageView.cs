using System;
using Android.OS;
using Android.Views;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework.Android;

namespace com.bravedor.tallato
{
    /// <summary>
    /// One-button message dialog: title, text and an OK button; it closes when the view model
    /// raises Dismiss.
    /// </summary>
    public class MessageView : BaseDialogFragment<MessageViewModel>
    {
        BindingCollection bindings;

        protected override DialogDef OnCreateDialogView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            ViewModel.Dismiss += HandleDismiss;

            var view = inflater.Inflate(Resource.Layout.dialog_message, null);
            bindings = new BindingCollection(view);

            Utils.ApplyFont(view, Resource.Id.dialog_title, 300);
            Utils.ApplyFont(view, Resource.Id.dialog_content, 300);
            Utils.ApplyFont(view, Resource.Id.dialog_ok, 700);

            bindings.BindText(Resource.Id.dialog_title, ViewModel, () => ViewModel.Title);
            bindings.BindText(Resource.Id.dialog_content, ViewModel, () => ViewModel.Text);
            bindings.BindText(Resource.Id.dialog_ok, ViewModel, () => ViewModel.OkText);
            bindings.BindClick(Resource.Id.dialog_ok, ViewModel.CommandOk);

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

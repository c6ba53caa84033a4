using Android.Views;
using GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels;

namespace com.bravedor.tallato.Views
{
    /// <summary>
    /// Two-button confirm dialog: the confirm and cancel buttons run the view model's commands,
    /// which set IsOk and raise Dismiss.
    /// </summary>
    public class DialogConfirm : BindingDialogView<DialogConfirmViewModel>
    {
        protected override int LayoutId => Resource.Layout.dialog_confirm;

        protected override void Bind(View view, BindingCollection bindings)
        {
            Utils.ApplyFont(view, Resource.Id.dialog_title, 300);
            Utils.ApplyFont(view, Resource.Id.dialog_content, 300);
            Utils.ApplyFont(view, Resource.Id.dialog_cancel, 700);
            Utils.ApplyFont(view, Resource.Id.dialog_ok, 700);

            bindings.BindText(Resource.Id.dialog_title, ViewModel, () => ViewModel.Title);
            bindings.BindText(Resource.Id.dialog_content, ViewModel, () => ViewModel.Message);
            bindings.BindText(Resource.Id.dialog_cancel, ViewModel, () => ViewModel.CancelButtonCaption);
            bindings.BindText(Resource.Id.dialog_ok, ViewModel, () => ViewModel.ConfirmButtonCaption);
            bindings.BindClick(Resource.Id.dialog_cancel, ViewModel.CommandCancel);
            bindings.BindClick(Resource.Id.dialog_ok, ViewModel.CommandConfirm);
        }
    }
}

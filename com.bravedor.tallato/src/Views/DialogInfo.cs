using Android.Views;
using GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels;

namespace com.bravedor.tallato.Views
{
    /// <summary>
    /// One-button info dialog: title, message and a button that runs CommandOk.
    /// </summary>
    public class DialogInfo : BindingDialogView<DialogInfoViewModel>
    {
        protected override int LayoutId => Resource.Layout.dialog_info;

        protected override void Bind(View view, BindingCollection bindings)
        {
            Utils.ApplyFont(view, Resource.Id.dialog_title, 300);
            Utils.ApplyFont(view, Resource.Id.dialog_content, 300);
            Utils.ApplyFont(view, Resource.Id.dialog_ok, 700);

            bindings.BindText(Resource.Id.dialog_title, ViewModel, () => ViewModel.Title);
            bindings.BindText(Resource.Id.dialog_content, ViewModel, () => ViewModel.Message);
            bindings.BindText(Resource.Id.dialog_ok, ViewModel, () => ViewModel.ButtonCaption);
            bindings.BindClick(Resource.Id.dialog_ok, ViewModel.CommandOk);
        }
    }
}

using Android.Views;
using GALVEFEN.Bravedor.CoffeeMachine.Core;

namespace com.bravedor.tallato
{
    /// <summary>
    /// One-button message dialog: title, text and an OK button.
    /// </summary>
    public class MessageView : BindingDialogView<MessageViewModel>
    {
        protected override int LayoutId => Resource.Layout.dialog_message;

        protected override void Bind(View view, BindingCollection bindings)
        {
            Utils.ApplyFont(view, Resource.Id.dialog_title, 300);
            Utils.ApplyFont(view, Resource.Id.dialog_content, 300);
            Utils.ApplyFont(view, Resource.Id.dialog_ok, 700);

            bindings.BindText(Resource.Id.dialog_title, ViewModel, () => ViewModel.Title);
            bindings.BindText(Resource.Id.dialog_content, ViewModel, () => ViewModel.Text);
            bindings.BindText(Resource.Id.dialog_ok, ViewModel, () => ViewModel.OkText);
            bindings.BindClick(Resource.Id.dialog_ok, ViewModel.CommandOk);
        }
    }
}

using Android.Views;
using GALVEFEN.Bravedor.CoffeeMachine.Core;

namespace com.bravedor.tallato
{
    /// <summary>
    /// Two-button question dialog: the OK and cancel buttons run the view model's commands, which
    /// set IsOk and raise Dismiss.
    /// </summary>
    public class QuestionView : BindingDialogView<QuestionViewModel>
    {
        protected override int LayoutId => Resource.Layout.dialog_question;

        protected override void Bind(View view, BindingCollection bindings)
        {
            Utils.ApplyFont(view, Resource.Id.dialog_title, 300);
            Utils.ApplyFont(view, Resource.Id.dialog_content, 300);
            Utils.ApplyFont(view, Resource.Id.dialog_cancel, 700);
            Utils.ApplyFont(view, Resource.Id.dialog_ok, 700);

            bindings.BindText(Resource.Id.dialog_title, ViewModel, () => ViewModel.Title);
            bindings.BindText(Resource.Id.dialog_content, ViewModel, () => ViewModel.Text);
            bindings.BindText(Resource.Id.dialog_cancel, ViewModel, () => ViewModel.CancelText);
            bindings.BindText(Resource.Id.dialog_ok, ViewModel, () => ViewModel.OkText);
            bindings.BindClick(Resource.Id.dialog_cancel, ViewModel.CommandCancel);
            bindings.BindClick(Resource.Id.dialog_ok, ViewModel.CommandOk);
        }
    }
}

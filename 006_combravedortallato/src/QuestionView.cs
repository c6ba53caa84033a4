using System;
using Android.OS;
using Android.Views;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework.Android;

namespace com.bravedor.tallato
{
    /// <summary>
    /// Two-button question dialog: the OK and cancel buttons run the view model's commands, which
    /// set IsOk and raise Dismiss.
    /// </summary>
    public class QuestionView : BaseDialogFragment<QuestionViewModel>
    {
        BindingCollection bindings;

        protected virtual int LayoutId => Resource.Layout.dialog_question;

        protected override DialogDef OnCreateDialogView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            ViewModel.Dismiss += HandleDismiss;

            var view = inflater.Inflate(LayoutId, null);
            bindings = new BindingCollection(view);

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

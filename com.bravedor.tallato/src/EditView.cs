/*
 * Shows a dialog fragment for editing one text value, with its label, field, hint and OK/cancel
 * actions bound to EditViewModel. On creation the soft keyboard is forced open on the field.
 * Global layout passes of the back view then slide the card up or back down. The view model's
 * Dismiss event closes the dialog. OnDestroyView undoes the setup: it hides the keyboard, removes
 * the bindings and detaches both event handlers. OnAttach and OnDetach switch the activity's soft
 * input mode around the dialog's lifetime.
 */
using System;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views.InputMethods;

namespace com.bravedor.tallato
{
    public class EditView : BaseDialogFragment<EditViewModel>
    {
        private BindingCollection bindings;
        private InputMethodManager manager;

        private EditText dialogEditText;

        private CardView ctlContent;
        private View ctlBack;
        private View activityRootView;

        /// <summary>
        /// Direction of the next slide: true moves the card up, false moves it back; it is flipped
        /// only when a slide completes.
        /// </summary>
        private bool toogleDialogAnimation = true;
        /// <summary>
        /// Set while a slide runs, so layout passes during it start no second animation.
        /// </summary>
        private bool isDialogAnimationActive;

        public EditView()
        {
        }

        public EditView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override DialogDef OnCreateDialogView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // Added here and removed in OnDestroyView, so handlers do not pile up across recreated
            // views.
            this.ViewModel.Dismiss += HandleDismiss;
            var view = inflater.Inflate(Resource.Layout.edit_view, null);

            this.bindings = new BindingCollection(view);

            this.dialogEditText = view.FindViewById<EditText>(Resource.Id.EditViewDialogEdittext);

            this.ctlContent = view.FindViewById<CardView>(Resource.Id.EditViewContainerCardView);
            this.ctlBack = view.FindViewById<View>(Resource.Id.EditViewBackView);

            Utils.ApplyFont(view, Resource.Id.EditViewViewLabel, 300);
            Utils.ApplyFont(view, Resource.Id.EditViewDialogEdittext, 300);
            Utils.ApplyFont(view, Resource.Id.EditViewActionCancel, 700);
            Utils.ApplyFont(view, Resource.Id.EditViewActionOk, 700);

            this.bindings.BindText(Resource.Id.EditViewViewLabel, this.ViewModel, () => this.ViewModel.Text);
            this.bindings.BindText(Resource.Id.EditViewDialogEdittext, this.ViewModel, () => this.ViewModel.EditText);
            this.bindings.BindHint(Resource.Id.EditViewDialogEdittext, this.ViewModel, () => this.ViewModel.EditHint);
            this.bindings.BindText(Resource.Id.EditViewActionCancel, this.ViewModel, () => this.ViewModel.CancelText);
            this.bindings.BindText(Resource.Id.EditViewActionOk, this.ViewModel, () => this.ViewModel.OkText);
            this.bindings.BindClick(Resource.Id.EditViewActionCancel, this.ViewModel.CommandCancel);
            this.bindings.BindClick(Resource.Id.EditViewActionOk, this.ViewModel.CommandOk);
            // OK is enabled only while the view model's CanOk is true.
            this.bindings.BindEnabledOn(Resource.Id.EditViewActionOk, this.ViewModel, () => this.ViewModel.CanOk);

            this.ShowForcedKeyboard(this.dialogEditText, this.Activity);

            // Same view as ctlBack; each of its global layout passes calls ToggleDialogAnimation
            // until OnDestroyView detaches it.
            activityRootView = view.FindViewById<View>(Resource.Id.EditViewBackView);
            activityRootView.ViewTreeObserver.GlobalLayout += ToggleDialogAnimation;

            return new DialogDef(view, this.ctlBack, this.ctlContent, false);
        }

        /// <summary>
        /// Alternates on layout passes that arrive while no slide runs: the first focuses the field
        /// and moves the card 230 pixels up, the next returns it to 0, and so on.
        /// </summary>
        private void ToggleDialogAnimation(object sender, EventArgs args)
        {
            if (this.isDialogAnimationActive)
            {
                return;
            }

            if (this.toogleDialogAnimation)
            {
                this.dialogEditText.RequestFocus();
                this.ctlContent.Animate().TranslationY(-230).SetDuration(500).CompleteAction(() =>
                {
                    // Once the translation ends, the card is laid out at its current bounds, the
                    // direction is flipped and the busy flag is cleared.
                    ctlContent.Layout(this.ctlContent.Left, this.ctlContent.Top, this.ctlContent.Right, this.ctlContent.Bottom);
                    this.toogleDialogAnimation = false;
                    this.isDialogAnimationActive = false;
                });

                this.isDialogAnimationActive = true;
            }
            else
            {
                this.ctlContent.Animate().TranslationY(0).SetDuration(500).CompleteAction(() =>
                {
                    ctlContent.Layout(this.ctlContent.Left, this.ctlContent.Top, this.ctlContent.Right, this.ctlContent.Bottom);
                    this.toogleDialogAnimation = true;
                    this.isDialogAnimationActive = false;
                });

                this.isDialogAnimationActive = true;
            }
        }

        public override void OnAttach(Android.App.Activity activity)
        {
            base.OnAttach(activity);

            // While the dialog is attached the activity uses MaskAdjust; OnDetach then sets
            // AdjustPan.
            this.Activity.Window.SetSoftInputMode(SoftInput.MaskAdjust);
        }

        public override void OnDetach()
        {
            base.OnDetach();
            this.Activity.Window.SetSoftInputMode(SoftInput.AdjustPan);
        }

        private void HandleDismiss(object sender, EventArgs e)
        {
            this.dismiss();
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            // Hides the keyboard using the field's window token before the bindings and handlers
            // are torn down.
            this.HideForcedKeyboard(this.dialogEditText, this.Activity);
            this.bindings.RemoveBindings();
            this.ViewModel.Dismiss -= HandleDismiss;
            activityRootView.ViewTreeObserver.GlobalLayout -= ToggleDialogAnimation;
        }

        private void ShowForcedKeyboard(EditText editText, FragmentActivity activity)
        {
            editText.RequestFocus();
            this.manager = (InputMethodManager)this.Activity.GetSystemService(Android.Content.Context.InputMethodService);
            // The field is focused first so the implicit toggle opens the keyboard for it.
            this.manager.ToggleSoftInput(ShowFlags.Implicit, HideSoftInputFlags.None);
        }

        private void HideForcedKeyboard(EditText editText, FragmentActivity activity)
        {
            this.manager = (InputMethodManager)this.Activity.GetSystemService(Android.Content.Context.InputMethodService);
            this.manager.HideSoftInputFromWindow(editText.WindowToken, HideSoftInputFlags.None);
        }
    }
}

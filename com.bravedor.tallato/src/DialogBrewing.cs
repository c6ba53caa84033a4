/*
 * Builds the brewing dialog: it inflates the layout, sets fonts, binds the content text and check
 * box to the view model and the OK button to its command, and closes the dialog when the view
 * model raises Dismiss. The returned DialogDef hands the base class the content view together with
 * its overlay and progress views.
 */
using System;
using Android.Views;
using Android.OS;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using Android.Content;
using GALVEFEN.MobileFramework.MVVM;
using Android.Util;
using Android.Graphics;
using Android.Widget;
using GALVEFEN.Bravedor.Common;
using Android.Media;

namespace com.bravedor.tallato
{
    /// <summary>
    /// Dialog brewing fragment.
    /// </summary>
    public class DialogBrewing :
    BaseDialogFragment<DialogBrewingViewModel>
    {
        BindingCollection bindings;

        TextView dialogContentText;

        protected override BaseDialogFragment<DialogBrewingViewModel>.DialogDef OnCreateDialogView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Lets the view model close this dialog by raising Dismiss.
            ViewModel.Dismiss += HandleDismiss;

            var view = inflater.Inflate(Resource.Layout.DialogBrewing, null);

            // All bindings resolve their view ids inside this inflated layout.
            bindings = new BindingCollection(view);

            dialogContentText = view.FindViewById<TextView>(Resource.Id.dialog_content);

            var wheelDots = view.FindViewById(Resource.Id.dialog_progress);
            var viewOverlay  = view.FindViewById(Resource.Id.dialog_view_overlay);

            view.ApplyFont(Resource.Id.dialog_title, 300, Android.Graphics.TypefaceStyle.Normal);
            view.ApplyFont(Resource.Id.dialog_ok, 700, Android.Graphics.TypefaceStyle.Normal);
            view.ApplyFont(Resource.Id.dialog_content, 300, Android.Graphics.TypefaceStyle.Normal);
            view.ApplyFont(Resource.Id.dialog_check_text, 300, Android.Graphics.TypefaceStyle.Normal);

            bindings.BindText(Resource.Id.dialog_content, ViewModel, () => ViewModel.Text);
            bindings.BindClick(Resource.Id.dialog_ok, ViewModel.CommandOk);

            bindings.BindChecked(Resource.Id.dialog_check_chk, ViewModel, () => ViewModel.CheckedStatus);

            // Passes the overlay and progress dots views along with the content view.
            return new DialogDef(view, viewOverlay, wheelDots, false);
        }

        void HandleDismiss(object sender, EventArgs e)
        {
            dismiss();
        }
    }
}

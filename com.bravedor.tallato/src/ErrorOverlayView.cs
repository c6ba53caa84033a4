/*
 * Shows an error message bound to the view model's Message in a dialog, with fonts applied to the
 * text and OK button, and closes it either on an OK tap or after five seconds. One
 * CancellationTokenSource links these paths: the click handler and OnDestroyView cancel it, which
 * stops the pending timer from dismissing.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.MobileFramework.Services;

namespace com.bravedor.tallato
{
    public class ErrorOverlayView : BaseDialogFragment<ErrorOverlayViewModel>
    {
        private View content;
        private TextView errorText;
        private Button okButton;
        private CancellationTokenSource tokenSource = new CancellationTokenSource();

        public ErrorOverlayView()
        {
        }

        protected override DialogDef OnCreateDialogView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var result = inflater.Inflate(Resource.Layout.ErrorFragmentView, null);
            content = result.FindViewById(Resource.Id.content);
            var dialog = result.FindViewById(Resource.Id.dialog);

            errorText = result.FindViewById<TextView>(Resource.Id.errorTextView);
            okButton = result.FindViewById<Button>(Resource.Id.okButton);

            errorText.Bind(() => ViewModel.Message);
            ServiceManager.GetService<IFontManagerService>().ApplyFont(Resource.Id.errorTextView, result, "MuseoSans-300.ttf", TypefaceStyle.Normal);
            ServiceManager.GetService<IFontManagerService>().ApplyFont(Resource.Id.okButton, result, "MuseoSans-700.ttf", TypefaceStyle.Normal);

            // When ShowButton is false the button is hidden and gets no handler, so the
            // five-second timer is what closes the dialog.
            if (ViewModel.ShowButton)
                okButton.Click += HandleClick;
            else
                okButton.Visibility = ViewStates.Gone;

            return new DialogDef(result, dialog, content, true);
        }

        void HandleClick(object sender, EventArgs e)
        {
            // Cancelling before dismissing makes the awaited delay in OnNavigatedTo end by
            // cancellation, so it skips its own dismiss call.
            tokenSource.Cancel(false);
            dismiss();
        }

        public override void OnDestroyView()
        {
            errorText.Unbind(() => ViewModel.Message);
            base.OnDestroyView();
            content.Click -= HandleClick;
            tokenSource.Cancel(false);
        }

        public async override void OnNavigatedTo(string sourcePage, System.Collections.Generic.IDictionary<string, string> sourceArguments)
        {
            base.OnNavigatedTo(sourcePage, sourceArguments);
            try
            {
                // A cancelled token makes Task.Delay throw, and the empty catch swallows it so
                // nothing escapes this async void method.
                await Task.Delay(5000, tokenSource.Token);
                dismiss();
            }
            catch
            {

            }
        }
    }
}

/*
 * Shows a Bluetooth warning dialog that closes itself after five seconds unless the user taps its
 * content first. OnCreateDialogView builds the dialog and wires the content click, and
 * OnNavigatedTo starts the timed dismiss. The click handler and OnDestroyView both cancel the
 * shared token, so a pending delay ends without calling dismiss again.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using System.Threading.Tasks;
using System.Threading;

namespace com.bravedor.tallato
{
	public class BluetoothWarningView : BaseDialogFragment<BluetoothWarningViewModel>
    {
        View content;
        /// <summary>
        /// This token is shared by the auto-dismiss delay and both cancel sites. It is never
        /// recreated, so once it has been cancelled, any later delay on it ends at once.
        /// </summary>
        CancellationTokenSource tokenSource = new CancellationTokenSource();

        public BluetoothWarningView() { }

        protected override DialogDef OnCreateDialogView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.VW_BluetoothWarning, null);

            content = view.FindViewById(Resource.Id.ctl_Content);
            var enableButton = view.FindViewById(Resource.Id.ctl_EnableButton);

            BaseView<BluetoothWarningViewModel>.ApplyFont(view, Resource.Id.ctl_Message, 300, TypefaceStyle.Normal);

            content.Click += HandleClick;

            return new DialogDef(view, enableButton, content, true);
        }

        void HandleClick(object sender, EventArgs e)
        {
            // Cancelling first stops the five-second timer from calling dismiss after this handler
            // has already closed the dialog.
            tokenSource.Cancel();

            ViewModel.CommandOpenSettings.Execute(null);
            dismiss();
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            // The click handler is detached here so the content view no longer reaches this
            // fragment after it is torn down.
            content.Click -= HandleClick;

            tokenSource.Cancel();
        }

        public async override void OnNavigatedTo(string sourcePage, IDictionary<string, string> sourceArguments)
        {
            base.OnNavigatedTo(sourcePage, sourceArguments);

            try
            {
                // Cancelling the token makes this await throw into the empty catch, which skips
                // the dismiss below.
                await Task.Delay(5000, tokenSource.Token);

                dismiss();
            }
            catch { }
        }
    }
}

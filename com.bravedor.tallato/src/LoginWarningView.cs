/*
 * Shows a login warning dialog whose text is bound to the view model's Message and which closes on
 * a tap of its content area or by itself after five seconds. One CancellationTokenSource links the
 * two paths: the tap handler and OnDestroyView cancel it, so the pending five-second wait ends
 * without its own dismiss call.
 */
using System;
using Android.OS;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.MobileFramework.MVVM;
using Android.Views;
using System.Collections.Generic;
using Android.Widget;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using System.Threading.Tasks;
using System.Threading;

namespace com.bravedor.tallato
{
    public class LoginWarningView : BaseDialogFragment<LoginWarningViewModel>
    {
        /// <summary>
        /// Shared by the delayed dismiss in OnNavigatedTo and by HandleClick and OnDestroyView,
        /// which cancel it.
        /// </summary>
        CancellationTokenSource tokenSource = new CancellationTokenSource();

		private View content;
		private TextView warningText;

        public LoginWarningView() : base() { }        

        protected override DialogDef OnCreateDialogView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.LoginWarning, null);

			this.content = view.FindViewById(Resource.Id.ContainerContent);
            var rootView = view.FindViewById(Resource.Id.LayoutRoot);

            this.warningText = view.FindViewById<TextView>(Resource.Id.LoginWarningTextMessage);

			BindManager.Bind(Resource.Id.LoginWarningTextMessage, ViewModel, () => ViewModel.Message,
                BindingAdapterBase.Create(Activity, warningText, () => warningText.Text, typeof(BindingAdapterTextView), null, null));

            content.Click += HandleClick;
            return new DialogDef(view, rootView, content, true);
        }

        void HandleClick(object sender, EventArgs e)
        {
            // Cancelling first makes the pending delay throw, so only this tap dismisses the
            // dialog.
            tokenSource.Cancel();
            dismiss();
        }

		public override void OnDestroyView()
		{
            // Unbinding removes the Message binding attached in OnCreateDialogView before the view
            // is torn down.
            BindManager.UnBind(warningText, () => ViewModel.Message);
            base.OnDestroyView();
            content.Click -= HandleClick;
            tokenSource.Cancel();
		}

		public override async void OnNavigatedTo(string sourcePage, IDictionary<string, string> sourceArguments)
        {
            base.OnNavigatedTo(sourcePage, sourceArguments);
            try 
			{
                // Dismisses after 5000 ms; on cancellation the delay throws, and the empty catch
                // ends the method without dismissing.
                await Task.Delay(5000, tokenSource.Token);
				dismiss();
            } 
			catch { }
        }
    }
}

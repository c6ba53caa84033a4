/*
 * Android screen for accepting terms: it shows HTML terms text from the view model, applies fonts
 * and localized labels, and enables Next only while both consent checkboxes are ticked. Next and
 * the privacy-policy link run view-model commands. Tapping each checkable text flips its checkbox,
 * and the checkbox change handlers then recompute whether Next is enabled.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels;
using GALVEFEN.MobileFramework.Android;
using com.bravedor.tallato;
using System;

namespace com.bravedor.tallato.Views
{
    public class TermsAndConditionsView : BaseView<TermsAndConditionsViewModel>
    {
        public TermsAndConditionsView() : base(Resource.Layout.viewTermsAndConditions)
        {
        }

        /// <summary>
        /// The Android runtime uses this constructor when it recreates the managed object for an
        /// existing Java instance; it builds the same layout as the default one.
        /// </summary>
        public TermsAndConditionsView(IntPtr javaReference, JniHandleOwnership transfer) : base(Resource.Layout.viewTermsAndConditions)
        {
        }

        protected override void ApplyBindings()
        {
            base.ApplyBindings();

            var checkClickableFirst = GetView().FindViewById(Resource.Id.termsFirstCheckableTextView);
            var checkClickableSecond = GetView().FindViewById(Resource.Id.termsSecondCheckableTextView);
            var termsNextButton = GetView().FindViewById<Button>(Resource.Id.termsNextButton);
            var termsFirstCheckBox = GetView().FindViewById<CheckBox>(Resource.Id.termsFirstCheckBox);
            var termsSecondCheckBox = GetView().FindViewById<CheckBox>(Resource.Id.termsSecondCheckBox);
            var checkTextView = GetView().FindViewById<TextView>(Resource.Id.termsPersonaDataCheckTextView);
            var privacyPolicyTextView = GetView().FindViewById<TextView>(Resource.Id.termsPrivacyPolicyTextView);
            var privacyCheckTextView = GetView().FindViewById<TextView>(Resource.Id.termsPrivacyPolicyCheckTextView);

            // The three text views share one font setting and the Next button uses another, passed
            // as 300 and 700.
            ApplyFont(Resource.Id.termsPersonaDataCheckTextView, 300, TypefaceStyle.Normal);
            ApplyFont(Resource.Id.termsPrivacyPolicyTextView, 300, TypefaceStyle.Normal);
            ApplyFont(Resource.Id.termsPrivacyPolicyCheckTextView, 300, TypefaceStyle.Normal);
            ApplyFont(Resource.Id.termsNextButton, 700, TypefaceStyle.Normal);

            (termsNextButton as TextView).Text = BravedorResources.GetString("Terms_Next");
            checkTextView.Text = BravedorResources.GetString("Terms_PersonalData_Check");
            // The privacy link text is parsed as HTML so its markup shows formatted, and its click
            // is bound below to CommandPrivacy.
            privacyPolicyTextView.TextFormatted = Android.Text.Html.FromHtml(BravedorResources.GetString("Terms_PrivacyTextLink"));
            privacyCheckTextView.Text = BravedorResources.GetString("Terms_Privacy_Check");

            // The terms text is bound to ViewModel.TermsContent, so it follows that property.
            Bindings.BindHtml(Resource.Id.termsTextView, this.ViewModel, () => ViewModel.TermsContent);
            Bindings.BindClick(Resource.Id.termsNextButton, ViewModel.CommandNext, null);
            Bindings.BindClick(Resource.Id.termsPrivacyPolicyTextView, ViewModel.CommandPrivacy, null);

            // Flipping the checkbox raises CheckedChange, so a tap on the text also recomputes the
            // Next button state.
            checkClickableFirst.Click += delegate {
                termsFirstCheckBox.Checked = !termsFirstCheckBox.Checked;
            };

            checkClickableSecond.Click += delegate {
                termsSecondCheckBox.Checked = !termsSecondCheckBox.Checked;
            };

            // Both handlers apply the same rule: Next is enabled only when both boxes are checked.
            // Nothing here sets the button's state before the first change, so at first it keeps
            // what the layout gives it.
            termsFirstCheckBox.CheckedChange += (object sender, CompoundButton.CheckedChangeEventArgs e) => {
                termsNextButton.Enabled = termsFirstCheckBox.Checked && termsSecondCheckBox.Checked;
            };

            termsSecondCheckBox.CheckedChange += (object sender, CompoundButton.CheckedChangeEventArgs e) => {
               termsNextButton.Enabled = termsFirstCheckBox.Checked && termsSecondCheckBox.Checked;
            };
        }
    }
}

/*
 * Keeps a sign-up form and a LoginSignupViewModel in step. Each text field pushes its text into
 * the view model on every change, and one-way bindings write view-model values back into the
 * controls. The view model's editability flags enable the fields and grey them out, and its
 * visibility flags show or hide fields, separators and a loading panel. The country spinner gets
 * its items through the nested CustomFontBindingAdapterSpinner, which rebuilds the list adapter
 * when the list property changes and reselects the current country code. RemoveBindings detaches
 * bindings that ApplyBindings set up.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.MobileFramework.Android;

using GALVEFEN.Bravedor.CoffeeMachine.Core;
using Android.Text;
using Android.Views.Animations;
using System.Collections.Generic;
using System.Linq;

namespace com.bravedor.tallato
{
    /// <summary>
    /// Sign-up screen bound to LoginSignupViewModel; the layout is inflated by BaseView from the
    /// resource passed in the constructors.
    /// </summary>
    public class LoginSignupView : BaseView<LoginSignupViewModel>
    {
        #region Bindable controls
        /// <summary>
        /// Control references are assigned in ApplyBindings and are null until it has run; every
        /// handler and binding below uses them.
        /// </summary>
        EditText email;
        EditText name;
        EditText surname;
        EditText password;
        EditText confirmPassword;
        View line_password_separator;
        View line_mail_separator;
        View line_confirm_password_separator;
        EditText serialNumber;
        Spinner ctlSpinnerCountry;
        CheckBox ctlCheckNewsletter;
        Button ctlBtnSignup;
        /// <summary>
        /// Built over the root View in ApplyBindings and used for click and visibility bindings by
        /// control id or control.
        /// </summary>
        BindingCollection bindings;

        View containerProgeress;
        View containerData;
        ImageView loaderView;
        /// <summary>
        /// Loaded from roll_wait; started on loaderView while the loader is shown and cleared when
        /// it is hidden.
        /// </summary>
        Animation waitAnimation;
        TextView labelInfo;
        TextView labelTermsA, labelTermsB;
        CheckBox checkTermA, checkTermB;
        Button buttonInfo;
        Button buttonTermsA, buttonTermsB;        


        #endregion

        public LoginSignupView() : base(Resource.Layout.LoginSignupLayout) { }
        /// <summary>
        /// Ignores javaReference and transfer and builds the view exactly as the parameterless
        /// constructor does.
        /// </summary>
        public LoginSignupView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(Resource.Layout.LoginSignupLayout){ }

        /// <summary>
        /// Order matters here: views must be found before any handler or binding dereferences them,
        /// and the view model must already be set because the lambdas read ViewModel.
        /// </summary>
        protected override void ApplyBindings()
        {
            ApplyFont(Resource.Id.loginsignup_email, 300);
            ApplyFont(Resource.Id.loginsignup_name, 300);
            ApplyFont(Resource.Id.loginsignup_surname, 300);
            ApplyFont(Resource.Id.loginsignup_password, 300);
            ApplyFont(Resource.Id.loginsignup_confirmpassword, 300);
            ApplyFont(Resource.Id.loginsignup_serial, 300);
            ApplyFont(Resource.Id.ctlLabelInfo, 300);
            ApplyFont(Resource.Id.ctlLabelTermsA, 300);
            ApplyFont(Resource.Id.ctlLabelTermsB, 300);

            bindings = new BindingCollection(View);

            //REGION START: UI BINDING
            email = View.FindViewById<EditText>(Resource.Id.loginsignup_email);
            name = View.FindViewById<EditText>(Resource.Id.loginsignup_name);
            surname = View.FindViewById<EditText>(Resource.Id.loginsignup_surname);
            password = View.FindViewById<EditText>(Resource.Id.loginsignup_password);
            confirmPassword = View.FindViewById<EditText>(Resource.Id.loginsignup_confirmpassword);
            line_password_separator = View.FindViewById(Resource.Id.password_separator);
            line_confirm_password_separator = View.FindViewById(Resource.Id.confirm_password_separator);
            line_mail_separator = View.FindViewById(Resource.Id.mail_separator);

            serialNumber = View.FindViewById<EditText>(Resource.Id.loginsignup_serial);
            ctlSpinnerCountry = View.FindViewById<Spinner>(Resource.Id.loginsignup_spinner_country);
            ctlCheckNewsletter = View.FindViewById<CheckBox>(Resource.Id.loginsignup_subscribenewsletter_checkbox);
            ctlBtnSignup = View.FindViewById<Button>(Resource.Id.loginsignup_signup_button);

            containerProgeress = View.FindViewById(Resource.Id.ctlContainerProgress);
            containerData = View.FindViewById(Resource.Id.container_all_fields);
            loaderView = View.FindViewById<ImageView>(Resource.Id.ctlLoginsingupImgPreloader);
            waitAnimation = AnimationUtils.LoadAnimation(Activity, Resource.Animation.roll_wait);

            checkTermA = View.FindViewById<CheckBox>(Resource.Id.ctlCheckTermA);
            checkTermB = View.FindViewById<CheckBox>(Resource.Id.ctlCheckTermB);
            labelInfo = View.FindViewById<TextView>(Resource.Id.ctlLabelInfo);
            labelTermsA = View.FindViewById<TextView>(Resource.Id.ctlLabelTermsA);
            labelTermsB = View.FindViewById<TextView>(Resource.Id.ctlLabelTermsB);
            buttonInfo = View.FindViewById<Button>(Resource.Id.ctlButtonInfo);
            buttonTermsA = View.FindViewById<Button>(Resource.Id.ctlButtonTermsA);
            buttonTermsB = View.FindViewById<Button>(Resource.Id.ctlButtonTermsB);


            // e.Text is the whole current text, so the view model receives the full value after
            // each keystroke, not just the changed part.
            email.TextChanged += (sender, e) => { ViewModel.Mail = e.Text.ToString(); };
            name.TextChanged += (sender, e) => { ViewModel.Name = e.Text.ToString(); };
			surname.TextChanged += (sender, e) => { ViewModel.Surname = e.Text.ToString(); };            
            password.TextChanged += (sender, e) => { ViewModel.Password = e.Text.ToString(); };
            confirmPassword.TextChanged += (sender, e) => { ViewModel.ConfirmPassword = e.Text.ToString(); };
            serialNumber.TextChanged += (sender, e) => { ViewModel.SerialNumber = e.Text.ToString(); };
            // Hides the soft keyboard for each field's window, so the form does not open with the
            // keyboard up; flag 0 requests no special behaviour.
            var imm = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
            imm.HideSoftInputFromWindow(email.WindowToken, 0);
            imm.HideSoftInputFromWindow(name.WindowToken, 0);
            imm.HideSoftInputFromWindow(surname.WindowToken, 0);
            imm.HideSoftInputFromWindow(password.WindowToken, 0);
            imm.HideSoftInputFromWindow(confirmPassword.WindowToken, 0);
            imm.HideSoftInputFromWindow(serialNumber.WindowToken, 0);       

            // Writes the view-model value into the control on the Activity, with null shown as an
            // empty string; setting Text raises the TextChanged handler above, which writes the
            // same string back into the view model.
            BindManager.Bind(null, ViewModel, () => this.ViewModel.Mail, BindingAdapterBase.OneWay<string>(Activity, v => email.Text = v ?? ""));
            BindManager.Bind(null, ViewModel, () => this.ViewModel.Name, BindingAdapterBase.OneWay<string>(Activity, v => name.Text = v ?? ""));
            BindManager.Bind(null, ViewModel, () => this.ViewModel.Surname, BindingAdapterBase.OneWay<string>(Activity, v => surname.Text = v ?? ""));
            BindManager.Bind(null, ViewModel, () => this.ViewModel.SerialNumber, BindingAdapterBase.OneWay<string>(Activity, v => serialNumber.Text = v ?? ""));
            BindManager.Bind(null, ViewModel, () => this.ViewModel.Password, BindingAdapterBase.OneWay<string>(Activity, v => password.Text = v ?? ""));
            BindManager.Bind(null, ViewModel, () => this.ViewModel.ConfirmPassword, BindingAdapterBase.OneWay<string>(Activity, v => confirmPassword.Text = v ?? ""));
            BindManager.Bind(null, ViewModel, () => this.ViewModel.LabelSignUpButton, BindingAdapterBase.OneWay<string>(Activity, v => ctlBtnSignup.Text = v ?? ""));

            // True enables the field with black text; false disables it and switches to the
            // grayTextColorDisabled colour, the same rule used for the other editable flags below.
            BindManager.Bind(null, ViewModel, () => this.ViewModel.IsEditableUsername, BindingAdapterBase.OneWay<bool>(Activity, v => { email.Enabled = v; email.SetTextColor(v ? Android.Graphics.Color.Black : this.Resources.GetColor(Resource.Color.grayTextColorDisabled)); }));
			BindManager.Bind(null, ViewModel, () => this.ViewModel.IsEditableName, BindingAdapterBase.OneWay<bool>(Activity, v => { name.Enabled = v; name.SetTextColor(v ? Android.Graphics.Color.Black : this.Resources.GetColor(Resource.Color.grayTextColorDisabled)); }));
            BindManager.Bind(null, ViewModel, () => this.ViewModel.IsEditableSurname, BindingAdapterBase.OneWay<bool>(Activity, v => { surname.Enabled = v; surname.SetTextColor(v ? Android.Graphics.Color.Black : this.Resources.GetColor(Resource.Color.grayTextColorDisabled)); }));
            // A single flag governs both password and confirmation, so the two fields are always
            // enabled or disabled together.
            BindManager.Bind(null, ViewModel, () => this.ViewModel.IsEditablePassword, BindingAdapterBase.OneWay<bool>(Activity, v => { 
                password.Enabled = v; password.SetTextColor(v ? Android.Graphics.Color.Black : this.Resources.GetColor(Resource.Color.grayTextColorDisabled));
                confirmPassword.Enabled = v; confirmPassword.SetTextColor(v ? Android.Graphics.Color.Black : this.Resources.GetColor(Resource.Color.grayTextColorDisabled));
            }));
            BindManager.Bind(null, ViewModel, () => this.ViewModel.IsEditableSerial, BindingAdapterBase.OneWay<bool>(Activity, v => { serialNumber.Enabled = v; serialNumber.SetTextColor(v ? Android.Graphics.Color.Black : this.Resources.GetColor(Resource.Color.grayTextColorDisabled)); }));
            BindManager.Bind(null, ViewModel, () => this.ViewModel.IsEditableCountry, BindingAdapterBase.OneWay<bool>(Activity, v => { ctlSpinnerCountry.Enabled = v; }));
            // The sign-up button is clickable only while the view model reports EnableSignUp as
            // true.
            BindManager.Bind(null, ViewModel, () => this.ViewModel.EnableSignUp, BindingAdapterBase.OneWay<bool>(Activity, v => { ctlBtnSignup.Enabled = v; }));

            // The check boxes only push their state into the view model; no reverse binding is set
            // up for them here.
            checkTermA.CheckedChange += (sender, e) => { ViewModel.AcceptTermOfService = e.IsChecked; };
            ctlCheckNewsletter.CheckedChange += (sender, e) => { ViewModel.SubscribeNewsletter = e.IsChecked; };

            //REGION END: UI BINDING


            //REGION START: CONFIGURE SPINNER
            BindManager.Bind<List<string>>(ctlSpinnerCountry, ViewModel, () => this.ViewModel.SpinnerCountryList, BindingAdapterBase.Create<ISpinnerAdapter>(Activity, ctlSpinnerCountry, () => ctlSpinnerCountry.Adapter, typeof(CustomFontBindingAdapterSpinner), null, false));
            BindManager.Bind<string>(ctlSpinnerCountry, ViewModel, () => this.ViewModel.Country, BindingAdapterBase.Create<Java.Lang.Object>(Activity, ctlSpinnerCountry, () => ctlSpinnerCountry.SelectedItem, typeof(CustomFontBindingAdapterSpinner), null, true));
            // The spinner position indexes SpinnerCountryList, and the entry is turned into a code
            // before being stored. For example, picking position 2 stores
            // GetCodeCityFromDictionary(SpinnerCountryList[2]) in Country, which OnModelChange
            // later maps back to an index with GetIndexFromCodeCity.
            ctlSpinnerCountry.ItemSelected += async (object sender, AdapterView.ItemSelectedEventArgs e) => {
                this.ViewModel.Country = this.ViewModel.GetCodeCityFromDictionary(ViewModel.SpinnerCountryList[e.Position]);
            };
            BindManager.Bind(null, ViewModel, () => this.ViewModel.IsEditableCountry, BindingAdapterBase.OneWay<bool>(Activity, v => { ctlSpinnerCountry.Enabled = v; }));
            //REGION END: CONFIGURE SPINNER            

            //REGION START: ACTION BINDING
            bindings.BindClick(Resource.Id.loginsignup_signup_button, ViewModel.SignupUser);

            // Preloader            
            Bindings.BindVisibilityOn(loaderView, ViewModel, "LoaderVisibility", v => {
                if ((bool)v)
                {
                    containerData.Visibility = ViewStates.Invisible;
                    containerProgeress.Visibility = ViewStates.Visible;
                    loaderView.StartAnimation(waitAnimation);
                }
                else
                {
                    containerData.Visibility = ViewStates.Visible;
                    containerProgeress.Visibility = ViewStates.Gone;
                    loaderView.ClearAnimation();
                }
                return (bool)v;
            });

            // Password
            bindings.BindVisibilityOn(password, ViewModel, "PasswordVisible", v => {
                var isVisibile = (bool)v;
                password.Visibility = isVisibile ? ViewStates.Visible : ViewStates.Gone;
                line_password_separator.Visibility = isVisibile ? ViewStates.Visible : ViewStates.Gone;
                confirmPassword.Visibility = isVisibile ? ViewStates.Visible : ViewStates.Gone;
                line_confirm_password_separator.Visibility = isVisibile ? ViewStates.Visible : ViewStates.Gone;
                return (bool)v;
            });

            // Email
            bindings.BindVisibilityOn(email, ViewModel, "MailVisible", v => {
                var isVisibile = (bool)v;
                email.Visibility = isVisibile ? ViewStates.Visible : ViewStates.Gone;
                line_mail_separator.Visibility = isVisibile ? ViewStates.Visible : ViewStates.Gone;
                return (bool)v;
            });

            // Serialnumber info button            
            Bindings.BindClick(Resource.Id.loginsignup_serial_info, ViewModel.ShowSerialInfo);

            // Terms and info document
            labelInfo.TextFormatted = Html.FromHtml(BravedorResources.GetString("login_signup_info"));
            labelTermsA.TextFormatted = Html.FromHtml(BravedorResources.GetString("login_signup_term_a"));
            labelTermsB.TextFormatted = Html.FromHtml(BravedorResources.GetString("login_signup_term_b"));
                      
            // All three buttons route to ShowTermsAndConditions.
            bindings.BindClick(Resource.Id.ctlButtonInfo,new Action<object>(v=> ShowTermsAndConditions(true)));
            bindings.BindClick(Resource.Id.ctlButtonTermsA, new Action<object>(v => ShowTermsAndConditions(false)));
            bindings.BindClick(Resource.Id.ctlButtonTermsB, new Action<object>(v => ShowTermsAndConditions(false)));
            //REGION END: ACTION BINDING
        }
        /// <summary>
        /// Opens the Signup_PrivacyLink URL with ACTION_VIEW, normally in a browser; if no
        /// installed app handles the link, StartActivity throws ActivityNotFoundException.
        /// </summary>
        void ShowTermsAndConditions(bool showPrivacy)
        {
            Android.Net.Uri uri = Android.Net.Uri.Parse(BravedorResources.GetString("Signup_PrivacyLink"));
            Intent intent = new Intent(Intent.ActionView, uri);
            StartActivity(intent);
        }

        /// <summary>
        /// Runs the base cleanup first, then detaches bindings by control and view-model property.
        /// </summary>
        protected override void RemoveBindings()
        {
            base.RemoveBindings();
            BindManager.UnBind(email, () => this.ViewModel.Mail);
            BindManager.UnBind(password, () => this.ViewModel.Password);
            BindManager.UnBind(confirmPassword, () => this.ViewModel.ConfirmPassword);

            BindManager.UnBind(name, () => this.ViewModel.Name);
            BindManager.UnBind(surname, () => this.ViewModel.Surname);
            BindManager.UnBind(ctlSpinnerCountry, () => this.ViewModel.Country);
            BindManager.UnBind(ctlSpinnerCountry, () => this.ViewModel.SpinnerCountryList);

            BindManager.UnBind(checkTermA, () => this.ViewModel.AcceptTermOfService);
            BindManager.UnBind(ctlSpinnerCountry, () => this.ViewModel.SubscribeNewsletter);
        }



        /// <summary>
        /// Adds nothing to the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region SPINNER CUSTOM ADAPTIER
        /// <summary>
        /// Binding adapter used for the country spinner; on each reported model change it builds a
        /// fresh adapter from the bound list.
        /// </summary>
        class CustomFontBindingAdapterSpinner : BindingAdapterSpinner
        {
            /// <summary>
            /// Keeps its own copy of the item array, the view model and the context so rows can
            /// show display names and take their colour from the current editability.
            /// </summary>
            class CustomFontArrayAdapter<T> : ArrayAdapter<T>
            {
                private T[] arrayString;
                private LoginSignupViewModel vm;
                private Context cont;

                public CustomFontArrayAdapter(Context ctx, int layoutId, T[] values, LoginSignupViewModel viewModel) : base(ctx, layoutId, values)
                {
                    arrayString = values;
                    this.vm = viewModel;
                    this.cont = ctx;
                }

                /// <summary>
                /// Draws the collapsed spinner row, reusing convertView when one is given and
                /// otherwise inflating SpinnerItemCountry. The item is shown by its dictionary
                /// name, not its raw value, and the tag marks the view as the non-dropdown kind.
                /// </summary>
                public override View GetView(int position, View convertView, ViewGroup parent)
                {
                    if (convertView == null)
                    {
                        // The inflater comes from the application context, not from the Activity
                        // passed to the constructor.
                        convertView = (Android.App.Application.Context.GetSystemService(Context.LayoutInflaterService) as Android.Views.LayoutInflater).Inflate(Resource.Layout.SpinnerItemCountry, parent, false);
                    }
                        
                    var textView = convertView.FindViewById<TextView>(Resource.Id.label);
                    var value = arrayString[position].ToString();

                    textView.Text = vm.GetNameCityFromDictionary(value);
                    convertView.ApplyFont(Resource.Id.label, 300);
                    convertView.Tag = "NON_DROPDOWN";
                    // IsEditableCountry is read when the row is drawn, so the grey colour matches
                    // the flag as it was at that moment.
                    textView.SetTextColor(vm.IsEditableCountry ? Android.Graphics.Color.Black : this.cont.Resources.GetColor(Resource.Color.grayTextColorDisabled));
                    return convertView;
                }

                /// <summary>
                /// Dropdown rows inflate SpinnerCountryDropdown and show the dictionary name, but
                /// their colour does not depend on editability.
                /// </summary>
                public override View GetDropDownView(int position, View convertView, ViewGroup parent)
                {                
                    if (convertView == null)
                        convertView = (Android.App.Application.Context.GetSystemService(Context.LayoutInflaterService) as Android.Views.LayoutInflater).Inflate(Resource.Layout.SpinnerCountryDropdown, parent, false);

                    var textView = convertView.FindViewById<TextView>(Resource.Id.label);
                    var value = arrayString[position].ToString();

                    textView.Text = vm.GetNameCityFromDictionary(value);
                    convertView.ApplyFont(Resource.Id.label, 300);
                    convertView.Tag = "DROPDOWN";
                    return convertView;
                }
            }

            /// <summary>
            /// Property changes can arrive off the UI thread, so the spinner update is posted to
            /// it. The value of the changed property is read as a list of strings; a null list
            /// leaves the current adapter in place. Any exception in the block is caught and
            /// discarded, so it does not escape to the caller.
            /// </summary>
            protected override void OnModelChange(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                activity.RunOnUiThread(() => {
                    try {
                        Spinner spinner = GetTargetView<Spinner>();
                        List<string> data = this.GetViewModelPropertyValue<List<string>>(e.PropertyName);
                        LoginSignupViewModel vm = (LoginSignupViewModel)viewModel;

                        if (data != null)
                        {
                            // SimpleSpinnerItem only satisfies the base ArrayAdapter; GetView and
                            // GetDropDownView inflate their own layouts.
                            CustomFontArrayAdapter<string> adapter = new CustomFontArrayAdapter<string>(activity, Android.Resource.Layout.SimpleSpinnerItem, data.ToArray(), vm);
                            //Attach the adapter to the spinner
                            spinner.Adapter = adapter;
                            // A new adapter puts the spinner back on its first entry, so the
                            // stored country code is mapped to its index and reselected.
                            spinner.SetSelection(vm.GetIndexFromCodeCity(vm.Country));
                        }
                    }
                    catch (Exception) { }
                });                
            }
        }
        #endregion
    }
}

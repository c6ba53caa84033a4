/*
 * Runs an Android login screen with a login tab and a sign-up tab, bound to a LoginViewModel.
 * ApplyBindings looks up the widgets and pushes the user, password and sign-up email fields into
 * the view model on every edit. It binds the social, sign-in, skip and sign-up-continue containers
 * to view-model commands. The two tab buttons swap the visible container, marker, button colours
 * and info message, and the screen starts on the login tab. The loader and the sign-up
 * continue/cancel pair show or hide from view-model properties, through converters that also set
 * sibling views directly.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Input;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Text;
using Android.Views;
using Android.Views.Animations;
using Android.Views.InputMethods;
using Android.Widget;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.MobileFramework.MVVM;

namespace com.bravedor.tallato
{ 
    public class LoginView : BaseView<LoginViewModel>
    {
        private ImageView markerTabLogin;
        private ImageView markerTabSignUp;
        private View tab_login_container;
        private View tab_signup_container;
        private Button button_tab_login;
        private Button button_tab_signup;
        private TextView label_info_login;
        private ImageView continue_image;
        private TextView label_continue;
        private EditText username;
        private EditText password;
        private ImageView loaderView;
        private View container_loader;
        private View cancel_container;
        private View container_continue_signup;
        /// <summary>
        /// Loaded in ApplyBindings before the LoaderVisibility binding, because that binding's
        /// converter may start it on loaderView straight away.
        /// </summary>
        private Animation waitAnimation;
        private EditText email_signUp;

        public LoginView() : base(Resource.Layout.view_login)
        {
        }

        /// <summary>
        /// Constructor for the runtime's native handle; it ignores both arguments and uses the same
        /// layout as the default constructor.
        /// </summary>
        public LoginView(IntPtr javaReference, JniHandleOwnership transfer) : base(Resource.Layout.view_login)
        {
        }

        protected override void ApplyBindings()
        {
            // Every lookup below reads View, so the layout must already be inflated by the time
            // this method runs.
            base.ApplyBindings();

            ApplyFont(Resource.Id.button_tab_login, TypefaceStyle.Bold);
            ApplyFont(Resource.Id.button_tab_signup, TypefaceStyle.Bold);
            ApplyFont(Resource.Id.label_info_login, TypefaceStyle.Light);
            ApplyFont(Resource.Id.label_sign_in, TypefaceStyle.Light);
            ApplyFont(Resource.Id.label_continue, TypefaceStyle.Light);
            ApplyFont(Resource.Id.username, TypefaceStyle.Light);
            ApplyFont(Resource.Id.password, TypefaceStyle.Light);
            ApplyFont(Resource.Id.email_signup, TypefaceStyle.Light);

            waitAnimation = AnimationUtils.LoadAnimation(Activity,Resource.Animation.wait_rotate );

            container_loader = View.FindViewById<View>(Resource.Id.container_loader);
            loaderView = View.FindViewById<ImageView>(Resource.Id.loaderViewLogin);

            markerTabLogin = View.FindViewById<ImageView>(Resource.Id.markerTabLogin);
            markerTabSignUp = View.FindViewById<ImageView>(Resource.Id.markerTabSignUp);

            tab_login_container = View.FindViewById<View>(Resource.Id.tab_login_container);
            tab_signup_container = View.FindViewById<View>(Resource.Id.tab_signup_container);

            button_tab_login = View.FindViewById<Button>(Resource.Id.button_tab_login);
            button_tab_signup = View.FindViewById<Button>(Resource.Id.button_tab_signup);
            label_info_login = View.FindViewById<TextView>(Resource.Id.label_info_login);

            continue_image = View.FindViewById<ImageView>(Resource.Id.continue_image);
            label_continue = View.FindViewById<TextView>(Resource.Id.label_continue);
            password = View.FindViewById<EditText>(Resource.Id.password);
            username = View.FindViewById<EditText>(Resource.Id.username);

            cancel_container = View.FindViewById<View>(Resource.Id.cancel_container);
            container_continue_signup = View.FindViewById<View>(Resource.Id.container_continue_signup);

            email_signUp= View.FindViewById<EditText>(Resource.Id.email_signup);


            // Each edit copies the whole current text into the view model, so the view model
            // matches the field after every keystroke; nothing here copies view-model values back
            // into these fields.
            username.TextChanged += (sender, e) => { ViewModel.User = e.Text.ToString(); };
            password.TextChanged += (sender, e) => { ViewModel.Password = e.Text.ToString(); };
            email_signUp.TextChanged += (sender, e) => { ViewModel.EmailSignUp = e.Text.ToString(); };

            // All four containers share the LoginSocial command, and each passes its own Social
            // value as the command argument.
            Bindings.BindClick(Resource.Id.login_fb_container, ViewModel.LoginSocial, Social.Facebook);
            Bindings.BindClick(Resource.Id.login_twitter_container, ViewModel.LoginSocial, Social.Twitter);
            Bindings.BindClick(Resource.Id.login_google_container, ViewModel.LoginSocial, Social.Google);
            Bindings.BindClick(Resource.Id.login_yahoo_container, ViewModel.LoginSocial, Social.Yahoo);

            // Label visibility and text follow ContinueVisible and ContinueText, while the image
            // follows the separate ContinueImageVisible property.
            Bindings.BindVisibilityOn(label_continue, ViewModel, () => ViewModel.ContinueVisible);
            Bindings.BindVisibilityOn(continue_image, ViewModel, () => ViewModel.ContinueImageVisible);
            Bindings.BindText(Resource.Id.label_continue, ViewModel, () => ViewModel.ContinueText);

            Bindings.BindClick(Resource.Id.container_sign_in, v =>
            {
                // Forzamos el cierre del Keyboard
                InputMethodManager imm = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
                // Closes the soft keyboard through the password field's window token before Login
                // runs with a null parameter.
                imm.HideSoftInputFromWindow(password.WindowToken, 0);

                //Disparar accion de login
                ViewModel.Login.Execute(null);
            });

            Bindings.BindClick(Resource.Id.container_skip, ViewModel.Skip);
            Bindings.BindClick(Resource.Id.container_continue_signup, ViewModel.LoginSignUp);

            //Forzamos visualización de Keyboard
            Activity.Window.SetSoftInputMode(SoftInput.StateAlwaysVisible | SoftInput.AdjustResize);

            // Sets the initial tab state; it must run after the lookups above because showTabLogin
            // writes to those fields.
            showTabLogin();

            button_tab_login.Click += (sender, e) => { showTabLogin(); };
            button_tab_signup.Click += (sender, e) => { showSignUp(); };

            // The converter receives LoaderVisibility as an object and casts it to bool. True
            // shows the loader container and starts the spin; false collapses the container with
            // Gone and clears the animation. The returned bool drives loaderView's own visibility.
            Bindings.BindVisibilityOn(loaderView, ViewModel, "LoaderVisibility", v =>
            {
                if ((bool) v)
                {
                    container_loader.Visibility = ViewStates.Visible;
                    loaderView.StartAnimation(waitAnimation);
                }
                else
                {
                    container_loader.Visibility = ViewStates.Gone;
                    loaderView.ClearAnimation();
                }
                return (bool) v;
            });

            // Clears the email in both places. Setting the field's Text also raises TextChanged,
            // which writes the empty string to EmailSignUp a second time.
            cancel_container.Click += (sender, e) =>
            {
                ViewModel.EmailSignUp = "";
                email_signUp.Text = "";
            };

            // ContinueSignUpVisibility controls the cancel and continue containers as a pair. The
            // converter sets container_continue_signup itself because no binding is attached to it
            // directly.
            Bindings.BindVisibilityOn(cancel_container, ViewModel, "ContinueSignUpVisibility", v =>
            {
                bool visible = (bool) v;
                cancel_container.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
                container_continue_signup.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
                return visible;
            });
        }

        /// <summary>
        /// Shows the login container and marker, hides the sign-up ones, and highlights the login
        /// button in white. It also loads the LoginMessage text. showSignUp below is its exact
        /// mirror.
        /// </summary>
        private void showTabLogin()
        {
            tab_login_container.Visibility = ViewStates.Visible;
            tab_signup_container.Visibility = ViewStates.Gone;
            markerTabSignUp.Visibility = ViewStates.Gone;
            markerTabLogin.Visibility = ViewStates.Visible;
            button_tab_login.SetTextColor(Color.White);
            button_tab_signup.SetTextColor(Color.LightGray);
            label_info_login.Text = BravedorResources.GetString ("LoginMessage");
        }

        private void showSignUp()
        {
            tab_login_container.Visibility = ViewStates.Gone;
            tab_signup_container.Visibility = ViewStates.Visible;
            markerTabSignUp.Visibility = ViewStates.Visible;
            markerTabLogin.Visibility = ViewStates.Gone;
            button_tab_login.SetTextColor(Color.LightGray);
            button_tab_signup.SetTextColor(Color.White);
            label_info_login.Text = BravedorResources.GetString ("SignUpMessage");
        }

        /// <summary>
        /// Tears down bindings: the base clean-up runs first, then one extra unbind on
        /// continue_image keyed by the ContinueVisible expression.
        /// </summary>
        protected override void RemoveBindings()
        {
            base.RemoveBindings();
            
            BindManager.UnBind(continue_image,() => ViewModel.ContinueVisible);
        }
    }

}

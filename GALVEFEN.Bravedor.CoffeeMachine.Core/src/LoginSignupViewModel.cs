/*
 * Drives a sign-up and sign-in form: text inputs, editability flags and a country picker bound
 * from the view, with the submit button's enabled state recomputed by CheckEnabledSignUp whenever
 * an input setter changes a value. Three public constructors set up the form for a social-account
 * registration, for a prefilled sign-in with locked identity fields, or for an e-mail
 * registration; each wires the SignupUser and ShowSerialInfo commands and fills the picker from a
 * table built by InizializeStateList. SignupUser either navigates straight to the terms or
 * machine-status page, or calls the login service's Register, stores the returned user in the
 * local database as the logged-in user and then navigates. Errors are shown in a warning dialog,
 * with LoginError as the fallback when that dialog cannot open.
 */
using GALVEFEN.Bravedor.Common;
using static GALVEFEN.Bravedor.Common.SSO;
using GALVEFEN.MobileFramework;
using GALVEFEN.MobileFramework.Bindings;
using GALVEFEN.MobileFramework.Data;
using GALVEFEN.MobileFramework.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    /// <summary>
    /// The text-input setters store the value and recompute EnableSignUp but raise no change
    /// notification themselves; the flag, list and label properties notify by their own name. Every
    /// setter returns early on an equal value, so rewriting the same content does nothing.
    /// </summary>
    public class LoginSignupViewModel : BaseViewModel
    {
        private string mail;
        public string Mail
        {
            get { return mail; }
            set
            {
                // An unchanged string returns here, so neither the field nor EnableSignUp is
                // touched.
                if (mail == value)
                    return;
                mail = value;

                // EnableSignUp is recomputed only when one of these inputs or the terms and
                // newsletter flags changes; assigning loginMode on its own does not re-run the
                // check.
                CheckEnabledSignUp();
            }
        }

        private string password;
        /// <summary>
        /// Password is sent to Register as typed and, while IsEditablePassword is true, must equal
        /// ConfirmPassword before OnAddUser calls the service.
        /// </summary>
        public string Password
        {
            get { return password; }
            set
            {
                if (password == value)
                    return;
                password = value;

                CheckEnabledSignUp();
            }
        }

        private string confirmPassword;
        /// <summary>
        /// ConfirmPassword is never sent to the service; it is only required non-empty in
        /// ToRegister mode and compared with Password in OnAddUser.
        /// </summary>
        public string ConfirmPassword
        {
            get { return confirmPassword; }
            set
            {
                if (confirmPassword == value)
                    return;
                confirmPassword = value;

                CheckEnabledSignUp();
            }
        }

        private string name;
        /// <summary>
        /// Name and Surname are both required by CheckEnabledSignUp in every mode and are joined
        /// into the nickname passed to Register.
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                if (name == value)
                    return;
                name = value;

                CheckEnabledSignUp();
            }
        }

        private string surname;
        public string Surname
        {
            get { return surname; }
            set
            {
                if (surname == value)
                    return;
                surname = value;

                CheckEnabledSignUp();
            }
        }

        private string country;
        /// <summary>
        /// Country is passed to Register unchanged; a value of exactly "XX" makes OnAddUser show an
        /// info dialog and stop before any service call.
        /// </summary>
        public string Country
        {
            get { return country; }
            set
            {
                if (country == value)
                    return;
                country = value;

                CheckEnabledSignUp();
            }
        }


        private string serialNumber;
        public string SerialNumber
        {
            get { return serialNumber; }
            set
            {
                if (serialNumber == value)
                    return;
                serialNumber = value;

                // CheckEnabledSignUp does not test SerialNumber, so changing it only re-runs the
                // check with the other current inputs.
                CheckEnabledSignUp();
            }
        }

        private string socialId;
        public string SocialId
        {
            get { return socialId; }
            set
            {
                if (socialId == value)
                    return;
                // SocialId neither notifies nor recomputes EnableSignUp; it is handed unchanged to
                // Register together with SocialType.
                socialId = value;

            }
        }

        /// <summary>
        /// The field acceptMail backs AcceptTermOfService; in both modes of CheckEnabledSignUp the
        /// button can be enabled only while this flag is true.
        /// </summary>
        private bool acceptMail;
        public bool AcceptTermOfService
        {
            get { return acceptMail; }
            set
            {
                if (acceptMail == value)
                    return;
                acceptMail = value;
                NotifyPropertyChanged("AcceptTermOfService");

                CheckEnabledSignUp();
            }
        }

        /// <summary>
        /// The field acceptMail2 backs SubscribeNewsletter; it is forwarded to Register but never
        /// tested by CheckEnabledSignUp, so toggling it only re-runs the check.
        /// </summary>
        private bool acceptMail2;
        public bool SubscribeNewsletter
        {
            get { return acceptMail2; }
            set
            {
                if (acceptMail2 == value)
                    return;
                acceptMail2 = value;
                NotifyPropertyChanged("SubscribeNewsletter");

                CheckEnabledSignUp();
            }
        }

        /// <summary>
        /// Besides CheckEnabledSignUp, OnAddUser forces this false while Register runs and sets it
        /// true again after success or failure.
        /// </summary>
        private bool enableSignup;
        public bool EnableSignUp
        {
            get { return enableSignup; }
            set
            {
                if (enableSignup == value)
                    return;
                enableSignup = value;
                NotifyPropertyChanged("EnableSignUp");
            }
        }

        private string email;

        /// <summary>
        /// Backing store for the SocialType property declared further down.
        /// </summary>
        private string socialType;

        /// <summary>
        /// The IsEditable flags and the two visibility flags are written only by DisableFields,
        /// EnableFields and EnableSignUpFields; among them only IsEditablePassword is read by logic
        /// here, deciding whether OnAddUser compares the two passwords.
        /// </summary>
        private bool isEditableUsername;
        public bool IsEditableUsername
        {
            get { return isEditableUsername;}
            set
            {
                if (isEditableUsername == value)
                    return;
                isEditableUsername = value;
                NotifyPropertyChanged("IsEditableUsername");
            }
        }

        private bool isEditableName;
         public bool IsEditableName
         {
             get { return isEditableName;}
             set
             {
                if (isEditableName == value)
                    return;
                 isEditableName = value;
                 NotifyPropertyChanged("IsEditableName");
             }
         }

        private bool isEditableSurname;
        public bool IsEditableSurname
        {
            get { return isEditableName; }
            set
            {
                if (isEditableSurname == value)
                    return;
                isEditableSurname = value;
                NotifyPropertyChanged("IsEditableSurname");
            }
        }


        private bool isEditableCountry;
        public bool IsEditableCountry
        {
            get { return isEditableCountry;}
            set
            {
                if (isEditableCountry == value)
                    return;
                isEditableCountry = value;
                NotifyPropertyChanged("IsEditableCountry");
            }
        }

        private bool isEditablePassword;
        public bool IsEditablePassword
        {
            get { return isEditablePassword;}
            set
            {
                if (isEditablePassword == value)
                    return;
                isEditablePassword = value;
                NotifyPropertyChanged("IsEditablePassword");
            }
        }

        private bool isEditableSerial;
        public bool IsEditableSerial
        {
            get { return isEditableSerial;}
            set
            {
                if (isEditableSerial == value)
                    return;
                isEditableSerial = value;
                NotifyPropertyChanged("IsEditableSerial");
            }
        }

        
        /// <summary>
        /// Filled from stateList.Keys, so positions follow the dictionary's enumeration order;
        /// GetIndexFromCodeCity relies on stateList.Values enumerating in that same order.
        /// </summary>
        private List<string> spinnerCountryList;


        public List<string> SpinnerCountryList
        {
            get { return spinnerCountryList;}
            set
            {
                // Compared by reference: assigning a new list with the same contents still
                // notifies.
                if (spinnerCountryList == value)
                    return;
                spinnerCountryList = value;
                NotifyPropertyChanged("SpinnerCountryList");
            }
        }

        private string labelSignUpButton;
        /// <summary>
        /// Set from resources by each public constructor: the sign-up text in both registration
        /// constructors and the login text in the sign-in constructor.
        /// </summary>
        public string LabelSignUpButton
        {
            get { return labelSignUpButton;}
            set 
            {
                if (labelSignUpButton == value)
                    return;
                labelSignUpButton = value;
                NotifyPropertyChanged("LabelSignUpButton");
            }
        }

        /// <summary>
        /// Selects which inputs CheckEnabledSignUp requires; ToRegister also demands Password and
        /// ConfirmPassword, any other value does not. The SignupUser command takes its mode from
        /// its own lambda, not from this field.
        /// </summary>
        private LoginSignupMode loginMode;

        private bool passwordVisible;
        public bool PasswordVisible
        {
            get { return passwordVisible; }
            set
            {
                if (passwordVisible == value)
                    return;
                passwordVisible = value;
                NotifyPropertyChanged("PasswordVisible");
            }
        }


        private bool mailVisible;
        public bool MailVisible
        {
            get { return mailVisible;}
            set
            {
                if (mailVisible == value)
                    return;
                mailVisible = value;
                NotifyPropertyChanged("MailVisible");
            }
        }

        public string SocialType
        {
            get { return socialType; }
            set
            {
                if (socialType == value)
                    return;
                socialType = value;
                NotifyPropertyChanged("SocialType");
            }
        }

        private bool loaderVisibility;

        /// <summary>
        /// Shown while Register is awaited in OnAddUser and hidden again on both the failure and
        /// the success path.
        /// </summary>
        public bool LoaderVisibility
        {
            get { return loaderVisibility;}
            set 
            {
                if (loaderVisibility == value)
                    return;
                loaderVisibility = value;
                NotifyPropertyChanged("LoaderVisibility");
            }
        }

        /// <summary>
        /// Maps each picker label, such as "IT-ITALIA", to its number from InizializeStateList;
        /// each public constructor builds a fresh instance, and the lookup helpers at the end query
        /// it.
        /// </summary>
        private Dictionary<string, int> stateList;

        /// <summary>
        /// Local store for the User record; OnAddUser reads it to choose between update and insert.
        /// </summary>
        private IDatabase Database;

        /// <summary>
        /// Submit command; the lambda ignores its parameter and calls OnSignupUser with the mode
        /// chosen by the constructor.
        /// </summary>
        public ICommand SignupUser { get; private set; }

        public ICommand ShowSerialInfo { get; private set; }

        private string loginError;
        /// <summary>
        /// Cleared at the start of OnAddUser and set only when the warning dialog cannot be opened,
        /// so it holds the last message that could not be shown as a dialog.
        /// </summary>
        public string LoginError
        {
            get { return loginError; }
            set
            {
                if (loginError == value)
                    return;
                loginError = value;
                NotifyPropertyChanged(nameof(LoginError));
            }
        }

        /// <summary>
        /// Shared base setup that every public constructor chains to: it passes the title and the
        /// "back" image and page to the base, turns the navigation menu off and caches the
        /// database.
        /// </summary>
        protected LoginSignupViewModel(string title, string image, string page)
            : base(title, image, page)
        {
            NavigationBar.IsMenuEnabled = false;
            Database = AppContext.Instance.Database;
        }

        /// <summary>
        /// Social registration: every field is editable, loginMode is ToRegister, and the social
        /// type and id are kept so Register can link the new account to them.
        /// </summary>
        public LoginSignupViewModel(string socialType, string socialId, LoginSignupMode registerMode = LoginSignupMode.ToRegister)
            : this(BravedorResources.GetString("NavBar_SignUp"), "back", "back")
        {
            // Runs before any input is assigned; the flag setters notify only when a value
            // actually changes.
            EnableFields();
            NavigationBar.IsMenuEnabled = false;
            Database = AppContext.Instance.Database;
            LabelSignUpButton = BravedorResources.GetString("Login_SignupButton");

            SocialType = socialType;
            SocialId = socialId;

            this.loginMode = LoginSignupMode.ToRegister;
            // The mode is fixed inside the lambda, so executing the command always runs the
            // registration path through OnAddUser.
            SignupUser = Command<object>.of(p => OnSignupUser(LoginSignupMode.ToRegister));
            ShowSerialInfo = Command<object>.of(p=> OnShowSerialInfo());

            // The table is rebuilt for each instance and its keys become the picker entries.
            stateList = new Dictionary<string, int>();
            InizializeStateList(stateList);
            SpinnerCountryList = stateList.Keys.ToList();
        }

        /// <summary>
        /// Sign-in with data already known: identity fields are locked, the password is hidden, and
        /// submitting only navigates onward without calling any service.
        /// </summary>
        public LoginSignupViewModel(string email, string password, string socialNumber, string socialType, string name, string surname, string country, LoginSignupMode registerMode = LoginSignupMode.AlreadyRegister)
            : this(BravedorResources.GetString("NavBar_SignIn"), "back", "back")
        {
            // Leaves country and serial editable while username, name, surname and password are
            // locked.
            DisableFields();
            NavigationBar.IsMenuEnabled = false;
            Database = AppContext.Instance.Database;

            LabelSignUpButton = BravedorResources.GetString("Login_LoginButton");

            // Null arguments become empty strings, so these properties never hold null after this
            // constructor; SocialId keeps whatever was passed, including null.
            Mail = email == null ? "" : email;
            SocialId = socialNumber;
            Name = name == null ? "" : name;
            Surname = surname == null ? "" : surname;
            Country = country == null ? "" : country;
            Password = password == null ? "" : password;

            this.loginMode = LoginSignupMode.AlreadyRegister;
            // AlreadyRegister makes OnSignupUser go straight to the terms or machine-status page.
            SignupUser = Command<object>.of(p => OnSignupUser(LoginSignupMode.AlreadyRegister));
            ShowSerialInfo = Command<object>.of(p=> OnShowSerialInfo());

            stateList = new Dictionary<string, int>();
            InizializeStateList(stateList);
            SpinnerCountryList = stateList.Keys.ToList();

        }

        /// <summary>
        /// E-mail registration: Mail is assigned before EnableSignUpFields because that method
        /// locks the username field exactly when Mail is non-empty.
        /// </summary>
        public LoginSignupViewModel(string email)
            : this(BravedorResources.GetString("NavBar_SignUp"), "back", "back")
        {
            NavigationBar.IsMenuEnabled = false;
            Database = AppContext.Instance.Database;
            // A null e-mail becomes "", which EnableSignUpFields treats as no e-mail and keeps the
            // username editable.
            Mail = email == null ? "" : email;
            EnableSignUpFields();
            LabelSignUpButton = BravedorResources.GetString("Login_SignupButton");

            SocialType = socialType;
            SocialId = socialId;

            // loginMode AlreadyRegister makes CheckEnabledSignUp skip the password fields, while
            // the command below still submits through OnAddUser.
            this.loginMode = LoginSignupMode.AlreadyRegister;
            SignupUser = Command<object>.of(p => OnSignupUser(LoginSignupMode.ToRegister));
            ShowSerialInfo = Command<object>.of(p=> OnShowSerialInfo());

            stateList = new Dictionary<string, int>();
            InizializeStateList(stateList);
            SpinnerCountryList = stateList.Keys.ToList();

        }


        #region Command implementation

        /// <summary>
        /// Shows a static title and text from resources; the command lambda does not await the
        /// returned task.
        /// </summary>
        async Task OnShowSerialInfo()
        {
            await AppContext.Instance.ShowMessageAsync(BravedorResources.GetString("SignupSerialInfoTitle"),
                BravedorResources.GetString("SignupSerialInfoText"));
        }

        /// <summary>
        /// Opens the warning dialog after a 1000 ms delay; if opening it throws, the message goes
        /// into LoginError instead, so it is shown one way or the other.
        /// </summary>
        async Task ShowLoginWarningAsync(string message)
        {
            await Task.Delay(1000);
            try
            {
                await AppContext.Instance.NavigationManager.OpenDialog<LoginWarningViewModel>("LoginWarning", new LoginWarningViewModel(message));
            }
            catch (Exception)
            {
                this.LoginError = message;
            }
        }


        /// <summary>
        /// Takes the first comma-separated segment, strips square brackets at its ends, splits on
        /// ':' and returns the URL-decoded second piece without surrounding quotes. Example:
        /// "[message:'Mail+in+use'],[code:1]" gives segment "[message:'Mail+in+use']", pieces
        /// "message" and "'Mail+in+use'", then "Mail in use". Text after a further ':' or ',' is
        /// dropped; with fewer than two pieces the input is returned unchanged, and a null input
        /// throws.
        /// </summary>
        string DecodeSSOErrorMessage(string ssoError)
        {
            string[] params1 = ssoError.Split(',')[0].Trim(new char[] { '[', ']' }).Split(':');
            if (params1.Length < 2)
                return ssoError;

            return WebUtility.UrlDecode(params1[1].Replace('+', ' ').Trim(new char[] { '\'' }));
        }

        /// <summary>
        /// async void, so the command lambdas cannot await it; the two branches are exclusive
        /// because regMode takes one value.
        /// </summary>
        public async void OnSignupUser(LoginSignupMode regMode)
        {
            if (regMode == LoginSignupMode.AlreadyRegister)
            {
                // Reads the "terms_accepted" preference: true goes to "MachineStatus", false to
                // "Terms". No input is validated on this path.
                await AppContext.Instance.NavigationManager.NavigateTo(ServiceManager.GetService<ISharedPrefsService>().GetBool("terms_accepted") ? "MachineStatus" : "Terms");
            }

            if (regMode == LoginSignupMode.ToRegister)
            {
                await OnAddUser();
            }
        }

        /// <summary>
        /// Registration flow: password check, country check, service call, then on success the
        /// local user record is written, the app is told a user is logged in, and navigation
        /// follows. Each early exit leaves the form for another attempt.
        /// </summary>
        public async Task OnAddUser()
        {
            this.LoginError = "";
            // The comparison runs only when the password is editable; with IsEditablePassword
            // false any Password and ConfirmPassword pass.
            if (IsEditablePassword && Password != ConfirmPassword)
            {
                await ShowLoginWarningAsync(BravedorResources.GetString("PasswordMismatchError"));
                return;
            }

            // No loader or button change happens on this path, so the form stays as the user left
            // it.
            if (Country == "XX")
                {
                    await AppContext.Instance.ShowDialogInfoAsync(BravedorResources.GetString("SignUp_Country_DlgTitle"), BravedorResources.GetString("SignUp_Country_DlgMessage"));
                }
            else
            {
                ILoginService service = ServiceManager.GetService<ILoginService>();
                LoaderVisibility = true;
                EnableSignUp = false;
                // Built without separators, e.g. Name "Ada" and Surname "Lo" give "AdaLo1"; null
                // parts format as empty strings.
                string nick = String.Format("{0}{1}1", Name, Surname);
                // All form values are passed as they are, with the current resource culture as the
                // last argument.
                RegisterResponse signupUser = await service.Register(Name, Surname, Mail, nick, Password, Country, AcceptTermOfService, SubscribeNewsletter, SocialType, SocialId, BravedorResources.GetCulture());

                // A null response and any status code other than 200 are both failures; the loader
                // and button are restored before the warning is awaited.
                if (signupUser == null || signupUser.Status.Code != 200)
                {
                    LoaderVisibility = false;
                    EnableSignUp = true;
                    // A null response has no status, so an empty message is shown.
                    string message = signupUser == null ? "" : DecodeSSOErrorMessage(signupUser.Status.Message);
                    await ShowLoginWarningAsync(message);
                }
                else
                {
                    // Whether a User row already exists picks update or insert; both branches
                    // write the same values taken from the response, with UserID 0 and IsLogged
                    // true.
                    var dbUser = await User.GetAsync(this.Database);
                    if (dbUser != null)
                    {
                        await Database.UpdateAsync(new User
                        {
                            UserID = 0,
                            BravedorUserID = signupUser.User.ID,
                            GivenName = signupUser.User.GivenName,
                            FamilyName = signupUser.User.FamilyName,
                            FullName = signupUser.User.FullName,
                            BravedorNickname = signupUser.User.BravedorNickname,
                            Mail = signupUser.User.Mail,
                            Country = signupUser.User.Country,
                            IsLogged = true,
                        });
                    }
                    else
                    {
                        await Database.InsertAsync(new User
                        {
                            UserID = 0,
                            BravedorUserID = signupUser.User.ID,
                            GivenName = signupUser.User.GivenName,
                            FamilyName = signupUser.User.FamilyName,
                            FullName = signupUser.User.FullName,
                            BravedorNickname = signupUser.User.BravedorNickname,
                            Mail = signupUser.User.Mail,
                            Country = signupUser.User.Country,
                            IsLogged = true,
                        });
                    }

                    // LoggedUser is read back from the database after the write, not built from
                    // the response, so it holds what was stored.
                    AppContext.Instance.LoggedUser = await User.GetAsync(AppContext.Instance.Database);
                    AppContext.Instance.DispatchUserLogged(true);

                    // Same rule as the sign-in path: the "terms_accepted" preference picks
                    // "MachineStatus" or "Terms".
                    await AppContext.Instance.NavigationManager.NavigateTo(ServiceManager.GetService<ISharedPrefsService>().GetBool("terms_accepted") ? "MachineStatus" : "Terms");

                    // The loader and button are restored here after navigation has completed,
                    // and on the failure path above before the warning.
                    LoaderVisibility = false;
                    EnableSignUp = true;
                }
            }
        }

        #endregion


        private void CheckEnabledSignUp()
        {
            if(loginMode == LoginSignupMode.ToRegister)
            {
                if(Mail != null && Mail.Length > 0 && Mail != "" &&
                    Password != null && Password.Length > 0 && Password != "" &&
                    ConfirmPassword != null && ConfirmPassword.Length > 0 && Password != "" &&
                    Name != null && Name.Length > 0 && Name != "" && Surname != null &&
                    Surname.Length > 0 && Surname != "" && Country != null && Country.Length > 0 && Country != "")
                {
                    // Terms acceptance is checked last; with all inputs present it alone decides
                    // the result.
                    if(AcceptTermOfService)
                    {
                        EnableSignUp = true;
                    }
                    else
                    {
                        EnableSignUp = false;
                    }
                }
                else
                {
                    EnableSignUp = false;
                }
            }
            else
            {
                // Password fields are ignored outside ToRegister, matching the sign-in layout
                // where the password is hidden.
                if(Mail != null && Mail.Length > 0 && Mail != "" &&
                    Name != null && Name.Length > 0 && Name != "" && Surname != null &&
                    Surname.Length > 0 && Surname != "" && Country != null && Country.Length > 0 && Country != "")
                {
                    if(AcceptTermOfService)
                    {
                        EnableSignUp = true;
                    }
                    else
                    {
                        EnableSignUp = false;
                    }
                }
                else
                {
                    EnableSignUp = false;
                }
            }
        }

        /// <summary>
        /// Sign-in layout: identity fields are locked and the password hidden, while country and
        /// serial stay editable and the mail stays visible.
        /// </summary>
        private void DisableFields()
        {
           
            IsEditableUsername = false;
            IsEditableName = false;
            IsEditableSurname = false;
            IsEditablePassword = false;
            IsEditableCountry = true;
            IsEditableSerial = true;
            PasswordVisible = false;
            MailVisible = true;
        }

        /// <summary>
        /// Full registration layout: every field editable and both mail and password visible.
        /// </summary>
        private void EnableFields()
        {
            IsEditableUsername = true;
            IsEditableName = true;
            IsEditableSurname = true;
            IsEditablePassword = true;
            IsEditableCountry = true;
            IsEditableSerial = true;
            PasswordVisible = true;
            MailVisible = true;
        }

        /// <summary>
        /// E-mail registration layout; unlike EnableFields it decides username editability from
        /// Mail, so it must run after Mail is assigned.
        /// </summary>
        private void EnableSignUpFields()
        {
            
            IsEditableName = true;
            IsEditablePassword = true;
            IsEditableCountry = true;
            IsEditableSerial = true;
            MailVisible = true;
            PasswordVisible = true;
            if(Mail != null && Mail != "" && Mail.Length > 0)
            {
                IsEditableUsername = false;
            }
            else
            {
                IsEditableUsername = true; 
            }
        }

        /// <summary>
        /// Fills the table: one localized placeholder, then labels made of a code, a hyphen and an
        /// upper-case name, each paired with a number. Dictionary.Add throws on a repeated key, so
        /// every label added here must be distinct.
        /// </summary>
        private void InizializeStateList(Dictionary<string, int> dictionary)
        {
            // Mapped to 0 and added first; GetIndexFromCodeCity also returns 0 when nothing
            // matches.
            dictionary.Add("XX-" + BravedorResources.GetString("SignUp_Country_ComboDefault"), 0);
            dictionary.Add("AD-ANDORRA", 133);
            dictionary.Add("AE-UNITED ARAB EMIRATES", 134);
            dictionary.Add("AF-AFGHANISTAN", 157);
            dictionary.Add("AG-ANTIGUA AND BARBUDA", 135);
            dictionary.Add("AI-ANGUILLA", 136);
            dictionary.Add("AL-ALBANIA", 137);
            dictionary.Add("AN-NETHERLANDS ANTILLES", 140);
            dictionary.Add("AQ-ANTARCTICA", 141);
            dictionary.Add("AR-ARGENTINA", 142);
            dictionary.Add("AS-AMERICAN SAMOA", 143);
            dictionary.Add("AT-AUSTRIA", 144);
            dictionary.Add("AU-AUSTRALIA", 145);
            dictionary.Add("AW-ARUBA", 146);
            dictionary.Add("AX-ALAND ISLANDS", 147);
            dictionary.Add("AZ-AZERBAIJAN", 148);
            dictionary.Add("BA-BOSNIA AND HERZEGOVINA", 149);
            dictionary.Add("BB-BARBADOS", 150);
            dictionary.Add("BD-BANGLADESH", 151);
            dictionary.Add("BE-BELGIQUE", 152);
            dictionary.Add("BF-BURKINA FASO", 153);
            dictionary.Add("BG-BULGARIA", 154);
            dictionary.Add("BH-BAHRAIN", 155);
            dictionary.Add("BI-BURUNDI", 156);
            dictionary.Add("BJ-BENIN", 159);
            dictionary.Add("BL-SAINT BARTHÉLEMY", 160);
            dictionary.Add("BM-BERMUDA", 161);
            dictionary.Add("BN-BRUNEI DARUSSALAM", 162);
            dictionary.Add("BO-BOLIVIA", 163);
            dictionary.Add("BR-BRAZIL", 164);
            dictionary.Add("BS-BAHAMAS", 165);
            dictionary.Add("BT-BHUTAN", 166);
            dictionary.Add("BV-BOUVET ISLAND", 167);
            dictionary.Add("BW-BOTSWANA", 168);
            dictionary.Add("BY-BELARUS", 169);
            dictionary.Add("BZ-BELIZE", 170);
            dictionary.Add("CA-CANADA", 171);
            dictionary.Add("CC-COCOS (KEELING) ISLANDS", 172);
            dictionary.Add("CD-CONGO, THE DEMOCRATIC REPUBLIC", 173);
            dictionary.Add("CF-CENTRAL AFRICAN REPUBLIC", 174);
            dictionary.Add("CG-CONGO", 175);
            dictionary.Add("CH-SWITZERLAND", 176);
            dictionary.Add("CI-CÔTE D'IVOIRE", 177);
            dictionary.Add("CK-COOK ISLANDS", 178);
            dictionary.Add("CL-CHILE", 179);
            dictionary.Add("CM-CAMEROON", 180);
            dictionary.Add("CN-CINA", 181);
            dictionary.Add("CO-COLOMBIA", 182);
            dictionary.Add("CR-COSTA RICA", 183);
            dictionary.Add("CU-CUBA", 185);
            dictionary.Add("CV-CAPE VERDE", 186);
            dictionary.Add("CX-CHRISTMAS ISLAND", 187);
            dictionary.Add("CY-CYPRUS", 188);
            dictionary.Add("CZ-CZECH REPUBLIC", 189);
            dictionary.Add("DE-DEUTSCHLAND", 190);
            dictionary.Add("DJ-DJIBOUTI", 191);
            dictionary.Add("DK-DENMARK", 192);
            dictionary.Add("DM-DOMINICA", 193);
            dictionary.Add("DO-DOMINICAN REPUBLIC", 194);
            dictionary.Add("DZ-ALGERIA", 195);
            dictionary.Add("EC-ECUADOR", 196);
            dictionary.Add("EE-ESTONIA", 197);
            dictionary.Add("EG-EGYPT", 198);
            dictionary.Add("EH-WESTERN SAHARA", 199);
            dictionary.Add("ER-ERITREA", 200);
            dictionary.Add("ES-SPAIN", 201);
            dictionary.Add("ET-ETHIOPIA", 202);
            dictionary.Add("FI-FINLAND", 203);
            dictionary.Add("FJ-FIJI", 204);
            dictionary.Add("FK-FALKLAND ISLANDS (MALVINAS)", 205);
            dictionary.Add("FM-MICRONESIA, FEDERATED STATES O", 206);
            dictionary.Add("FO-FAROE ISLANDS", 207);
            dictionary.Add("FR-FRANCE", 208);
            dictionary.Add("GA-GABON", 209);
            dictionary.Add("GB-UNITED KINGDOM", 210);
            dictionary.Add("GD-GRENADA", 211);
            dictionary.Add("GE-GEORGIA", 212);
            dictionary.Add("GF-FRENCH GUIANA", 213);
            dictionary.Add("GG-GUERNSEY", 214);
            dictionary.Add("GH-GHANA", 215);
            dictionary.Add("GI-GIBRALTAR", 216);
            dictionary.Add("GL-GREENLAND", 217);
            dictionary.Add("GM-GAMBIA", 218);
            dictionary.Add("GN-GUINEA", 219);
            dictionary.Add("GP-GUADELOUPE", 220);
            dictionary.Add("GQ-EQUATORIAL GUINEA", 221);
            dictionary.Add("GR-GREECE", 222);
            dictionary.Add("GS-SOUTH GEORGIA AND THE SOUTH SA", 223);
            dictionary.Add("GT-GUATEMALA", 224);
            dictionary.Add("GU-GUAM", 225);
            dictionary.Add("GW-GUINEA-BISSAU", 226);
            dictionary.Add("GY-GUYANA", 227);
            dictionary.Add("HK-HONG KONG", 228);
            dictionary.Add("HM-HEARD ISLAND AND MCDONALD ISLA", 229);
            dictionary.Add("HN-HONDURAS", 230);
            dictionary.Add("HR-CROATIA", 232);
            dictionary.Add("HT-HAITI", 233);
            dictionary.Add("HU-HUNGARY", 234);
            dictionary.Add("ID-INDONESIA", 235);
            dictionary.Add("IE-IRELAND", 236);
            dictionary.Add("IL-ISRAEL", 237);
            dictionary.Add("IM-ISLE OF MAN", 238);
            dictionary.Add("IN-INDIA", 239);
            dictionary.Add("IO-BRITISH INDIAN OCEAN TERRITORY", 240);
            dictionary.Add("IQ-IRAQ", 241);
            dictionary.Add("IR-IRAN, ISLAMIC REPUBLIC OF", 242);
            dictionary.Add("IS-ICELAND", 243);
            dictionary.Add("IT-ITALIA", 244);
            dictionary.Add("JE-JERSEY", 245);
            dictionary.Add("JM-JAMAICA", 246);
            dictionary.Add("JO-JORDAN", 247);
            dictionary.Add("JP-JAPAN", 248);
            dictionary.Add("KE-KENYA", 249);
            dictionary.Add("KG-KYRGYZSTAN", 250);
            dictionary.Add("KH-CAMBODIA", 251);
            dictionary.Add("KI-KIRIBATI", 252);
            dictionary.Add("KM-COMOROS", 253);
            dictionary.Add("KN-SAINT KITTS AND NEVIS", 254);
            dictionary.Add("KP-KOREA, DEMOCRATIC PEOPLE'S REP", 255);
            dictionary.Add("KR-KOREA, REPUBLIC OF", 256);
            dictionary.Add("KS-KOSOVO", 257);
            dictionary.Add("KW-KUWAIT", 258);
            dictionary.Add("KY-CAYMAN ISLANDS", 259);
            dictionary.Add("KZ-KAZAKHSTAN", 260);
            dictionary.Add("LA-LAO PEOPLE'S DEMOCRATIC REPUBL", 261);
            dictionary.Add("LB-LEBANON", 262);
            dictionary.Add("LC-SAINT LUCIA", 263);
            dictionary.Add("LI-LIECHTENSTEIN", 264);
            dictionary.Add("LK-SRI LANKA", 265);
            dictionary.Add("LR-LIBERIA", 266);
            dictionary.Add("LS-LESOTHO", 267);
            dictionary.Add("LT-LITHUANIA", 268);
            dictionary.Add("LU-LUXEMBOURG", 269);
            dictionary.Add("LV-LATVIA", 270);
            dictionary.Add("LY-LIBYA", 271);
            dictionary.Add("MA-MOROCCO", 272);
            dictionary.Add("MC-MONACO", 273);
            dictionary.Add("MD-MOLDOVA, REPUBLIC OF", 274);
            dictionary.Add("ME-MONTENEGRO", 275);
            dictionary.Add("MF-SAINT MARTIN", 276);
            dictionary.Add("MG-MADAGASCAR", 277);
            dictionary.Add("MH-MARSHALL ISLANDS", 278);
            dictionary.Add("MK-REPUBLIC OF MACEDONIA", 279);
            dictionary.Add("ML-MALI", 280);
            dictionary.Add("MM-MYANMAR", 281);
            dictionary.Add("MN-MONGOLIA", 282);
            dictionary.Add("MO-MACAU", 283);
            dictionary.Add("MP-NORTHERN MARIANA ISLANDS", 284);
            dictionary.Add("MQ-MARTINIQUE", 285);
            dictionary.Add("MR-MAURITANIA", 286);
            dictionary.Add("MS-MONTSERRAT", 287);
            dictionary.Add("MT-MALTA", 288);
            dictionary.Add("MU-MAURITIUS", 289);
            dictionary.Add("MV-REPUBLIC OF MALDIVES", 290);
            dictionary.Add("MW-MALAWI", 291);
            dictionary.Add("MX-MEXICO", 292);
            dictionary.Add("MY-MALAYSIA", 293);
            dictionary.Add("MZ-MOZAMBIQUE", 294);
            dictionary.Add("NA-NAMIBIA", 295);
            dictionary.Add("NC-NEW CALEDONIA", 296);
            dictionary.Add("NE-NIGER", 297);
            dictionary.Add("NF-NORFOLK ISLAND", 298);
            dictionary.Add("NG-NIGERIA", 299);
            dictionary.Add("NI-NICARAGUA", 300);
            dictionary.Add("NL-NEDERLAND", 301);
            dictionary.Add("NO-NORWAY", 302);
            dictionary.Add("NP-NEPAL", 303);
            dictionary.Add("NR-NAURU", 304);
            dictionary.Add("NU-NIUE", 305);
            dictionary.Add("NZ-NEW ZEALAND", 306);
            dictionary.Add("OL-NON USARE", 307);
            dictionary.Add("OM-OMAN", 308);
            dictionary.Add("PA-PANAMA", 309);
            dictionary.Add("PE-PERU", 310);
            dictionary.Add("PF-FRENCH POLYNESIA", 311);
            dictionary.Add("PG-PAPUA NEW GUINEA", 312);
            dictionary.Add("PH-PHILIPPINES", 313);
            dictionary.Add("PK-PAKISTAN", 314);
            dictionary.Add("PL-POLAND", 315);
            dictionary.Add("PM-SAINT PIERRE AND MIQUELON", 316);
            dictionary.Add("PN-PITCAIRN", 317);
            dictionary.Add("PP-PAPUA NUOVA GUINEA", 318);
            dictionary.Add("PR-PUERTO RICO", 319);
            dictionary.Add("PS-PALESTINIAN TERRITORY, OCCUPIE", 320);
            dictionary.Add("PT-PORTUGAL", 321);
            dictionary.Add("PW-PALAU", 322);
            dictionary.Add("PY-PARAGUAY", 323);
            dictionary.Add("QA-QATAR", 324);
            dictionary.Add("RE-RÉUNION", 325);
            dictionary.Add("RO-ROMANIA", 326);
            dictionary.Add("RS-SERBIA", 327);
            dictionary.Add("RU-RUSSIAN FEDERATION", 328);
            dictionary.Add("RW-RWANDA", 329);
            dictionary.Add("S1-SIRIA", 330);
            dictionary.Add("SA-SAUDI ARABIA", 331);
            dictionary.Add("SB-SOLOMON ISLANDS", 332);
            dictionary.Add("SC-SEYCHELLES", 333);
            dictionary.Add("SD-SUDAN", 334);
            dictionary.Add("SE-SWEDEN", 335);
            dictionary.Add("SG-SINGAPORE", 336);
            dictionary.Add("SH-SAINT HELENA", 337);
            dictionary.Add("SI-SLOVENIA", 338);
            dictionary.Add("SJ-SVALBARD AND JAN MAYEN", 339);
            dictionary.Add("SK-SLOVAKIA", 340);
            dictionary.Add("SL-SIERRA LEONE", 341);
            dictionary.Add("SM-SAN MARINO", 342);
            dictionary.Add("SN-SENEGAL", 343);
            dictionary.Add("SO-SOMALIA", 344);
            dictionary.Add("SR-SURINAME", 345);
            dictionary.Add("SSD-SUD SUDAN", 346);
            dictionary.Add("ST-SÃO TOMÉ AND PRÍNCIPE", 347);
            dictionary.Add("SV-EL SALVADOR", 348);
            dictionary.Add("SY-SYRIAN ARAB REPUBLIC", 349);
            dictionary.Add("SZ-SWAZILAND", 350);
            // This label has a single character before the hyphen, so GetCodeCityFromDictionary
            // returns "C-" for it.
            dictionary.Add("C-TURKS AND CAICOS ISLANDS", 352);
            dictionary.Add("TD-CHAD", 353);
            dictionary.Add("TF-FRENCH SOUTHERN TERRITORIES", 354);
            dictionary.Add("TG-TOGO", 355);
            dictionary.Add("TH-THAILAND", 356);
            dictionary.Add("TJ-TAJIKISTAN", 357);
            dictionary.Add("TK-TOKELAU", 358);
            dictionary.Add("TM-TURKMENISTAN", 359);
            dictionary.Add("TN-TUNISIA", 360);
            dictionary.Add("TO-TONGA", 361);
            dictionary.Add("TP-EAST TIMOR", 362);
            dictionary.Add("TR-TURKEY", 363);
            dictionary.Add("TT-TRINIDAD AND TOBAGO", 364);
            dictionary.Add("TV-TUVALU", 365);
            dictionary.Add("TW-TAIWAN", 366);
            dictionary.Add("TZ-TANZANIA, UNITED REPUBLIC OF", 367);
            dictionary.Add("UA-UKRAINE", 368);
            dictionary.Add("UG-UGANDA", 369);
            dictionary.Add("UM-UNITED STATES MINOR OUTLYING I", 370);
            dictionary.Add("US-UNITED STATES", 371);
            dictionary.Add("UY-URUGUAY", 372);
            dictionary.Add("UZ-UZBEKISTAN", 373);
            dictionary.Add("VA-HOLY SEE (VATICAN CITY STATE)", 374);
            dictionary.Add("VC-SAINT VINCENT AND THE GRENADIN", 375);
            dictionary.Add("VE-VENEZUELA", 376);
            dictionary.Add("VG-VIRGIN ISLANDS, BRITISH", 377);
            dictionary.Add("VI-VIRGIN ISLANDS, U.S.", 378);
            dictionary.Add("VN-VIET NAM", 379);
            dictionary.Add("VU-VANUATU", 380);
            dictionary.Add("WF-WALLIS AND FUTUNA", 381);
            dictionary.Add("WS-SAMOA", 382);
            dictionary.Add("YE-YEMEN", 383);
            dictionary.Add("YT-MAYOTTE", 384);
            dictionary.Add("ZA-SOUTH AFRICA", 385);
            dictionary.Add("ZC-SOUTH AMERICA", 387);
            dictionary.Add("ZM-ZAMBIA", 388);
            dictionary.Add("ZW-ZIMBABWE", 389);
        }

        /// <summary>
        /// Splits on every '-' and returns the second piece: "IT-ITALIA" gives "ITALIA", while
        /// "GW-GUINEA-BISSAU" gives "GUINEA". A string without '-' yields one piece, and indexing
        /// parts[1] then throws IndexOutOfRangeException.
        /// </summary>
        public string GetNameCityFromDictionary(string fullCity)
        {
            char[] delimiters = { '-' };
            string[] parts = fullCity.Split(delimiters);
            if (parts[1] == null)
                return "";

            return parts[1];
        }

        /// <summary>
        /// Returns the first two characters: "IT-ITALIA" gives "IT" and "SSD-SUD SUDAN" gives "SS";
        /// a string shorter than two characters throws ArgumentOutOfRangeException.
        /// </summary>
        public string GetCodeCityFromDictionary(string keyCity)
        {
            return keyCity.Substring(0, 2);
        }

        /// <summary>
        /// Parses the code as an integer, takes the first table entry with that number and returns
        /// its name part: "244" gives "ITALIA". int.Parse throws FormatException on non-numeric
        /// text and First throws InvalidOperationException when no entry matches.
        /// </summary>
        public string GetCityFromCodeCity(string code)
        {
            int codeInt = int.Parse(code);
            return GetNameCityFromDictionary(stateList.Select(x => x).Where(elem => elem.Value == codeInt).First().Key);
        }

        /// <summary>
        /// Compares each number's decimal text with codeCity and returns its position in the value
        /// order: "133" gives 1 because the placeholder is at 0. An unmatched code also returns 0,
        /// the same result as "0".
        /// </summary>
        public int GetIndexFromCodeCity(string codeCity)
        {
            var keys = stateList.Values.ToList();
            for (int i = 0; i < stateList.Values.ToList().Count; i++)
            {
                if (keys[i].ToString() == codeCity)
                    return i;
            }

            return 0;
        }

        /// <summary>
        /// Empty override: disposing does no work here and does not call the base implementation.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

        }

    }
}

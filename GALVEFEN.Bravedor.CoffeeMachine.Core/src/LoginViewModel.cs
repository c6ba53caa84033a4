/*
 * Drives a login screen that supports password login, a password reset when the password is blank,
 * skipping login, and sign-in through four social networks. Editing User or Password re-runs
 * VisibilityContinue to switch buttons and labels, and editing EmailSignUp toggles the sign-up
 * continue button. Both login paths copy profile fields from the LoginResponse into this view
 * model first. UpdateLoggedUser then stores a User row with local ID 0 and publishes it on
 * AppContext, and NavigateAfterLogin picks MachineStatus or Terms from a shared preference. In the
 * social flows, a callback fills the user, socialId and socialType fields before DoLoginSocial
 * runs, and failure codes send the user to one of two sign-up screens.
 */
using System;
using GALVEFEN.MobileFramework.Bindings;
using GALVEFEN.MobileFramework.Navigation;
using GALVEFEN.MobileFramework.Services;
using GALVEFEN.Bravedor.Common;
using static GALVEFEN.Bravedor.Common.SSO;
using GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels;
using GALVEFEN.MobileFramework.Data;
using System.Threading.Tasks;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public class LoginViewModel : BaseViewModel
	{
		/// <summary>
		/// OnLoginSocial casts its command parameter to this enum. A value outside 0 to 3 matches
		/// no case, so no sign-in starts.
		/// </summary>
		public enum SocialNetwork
		{
			Facebook = 0,
			Twitter = 1,
			Google = 2,
			Yahoo = 3
		}
		
		
		private bool loginVisible, forgotVisible, continueVisible, passwordVisible, progressVisible;
		private bool tabMarkLoginVisible, tabMarkSignupVisible;
		private string user, password;
		private string socialId, socialType;
		private string name, surname, country, mail;
		private bool loaderVisibility;
		private bool continueSignUpVisibility;
		private string emailSignUp;
		private bool continueImageVisible;
		private string continueText,loginText;
		private string loginError;

		/// <summary>
		/// Taken from AppContext in the constructor and read only by UpdateLoggedUser, which looks
		/// up and writes the stored User row here.
		/// </summary>
		private IDatabase Database;
		

		/// <summary>
		/// Any real change to the text recomputes button visibility and labels through
		/// VisibilityContinue. This setter raises no change notification for User itself.
		/// </summary>
		public string User
		{
			get
			{
				return user;
			}
			set
			{
				if (user != value)
				{
					user = value;
					VisibilityContinue ();
				}
			}
		}

		/// <summary>
		/// Works like User: a changed value re-runs VisibilityContinue, which chooses between the
		/// forgot-password and login states.
		/// </summary>
		public string Password
		{
			get
			{
				return password;
			}
			set
			{
				if (password != value)
				{
					password = value;
					VisibilityContinue ();
				}
			}
		}

		/// <summary>
		/// Written only by VisibilityContinue, and true whenever User holds non-whitespace text.
		/// </summary>
		public bool LoginVisible
		{
			get
			{
				return loginVisible;
			}
			private set
			{
				ChangeProperty (ref loginVisible, value);
			}
		}

		public bool ForgotVisible
		{
			get
			{
				return forgotVisible;
			}
			private set
			{
				ChangeProperty (ref forgotVisible, value);
			}
		}

		public bool PasswordVisible
		{
			get
			{
				return passwordVisible;
			}
			private set
			{
				ChangeProperty (ref passwordVisible, value);
			}
		}

		public bool ProgressVisible
		{
			get
			{
				return progressVisible;
			}
			private set
			{
				ChangeProperty (ref progressVisible, value);
			}
		}

		public bool TabMarkLoginVisible
		{
			get
			{
				return tabMarkLoginVisible;
			}
			private set
			{
				ChangeProperty (ref tabMarkLoginVisible, value);
			}
		}

		public bool TabMarkSignupVisible
		{
			get
			{
				return tabMarkSignupVisible;
			}
			private set
			{
				ChangeProperty (ref tabMarkSignupVisible, value);
			}
		}	

		/// <summary>
		/// Filled from the login response and read by UpdateLoggedUser and GotoUserSignup. This
		/// setter stores the value without raising a change notification.
		/// </summary>
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				if (name != value)
				{
					name = value;
				}
			}
		}
		public string Surname
		{
			get
			{
				return surname;
			}
			set
			{
				if (surname != value)
				{
					surname = value;
					NotifyPropertyChanged (nameof(Surname));
				}
			}
		}
		public string Country
		{
			get
			{
				return country;
			}
			set
			{
				if (country != value)
				{
					country = value;
					NotifyPropertyChanged (nameof(Country));
				}
			}
		}

		/// <summary>
		/// The social auth callbacks write the socialId backing field directly and skip this
		/// setter, so those writes raise no notification.
		/// </summary>
		public string SocialId
		{
			get
			{
				return socialId;
			}
			set
			{
				if (socialId != value)
				{
					socialId = value;
					NotifyPropertyChanged (nameof(SocialId));

				}
			}
		}

		public string SocialType
		{
			get
			{
				return socialType;
			}
			set
			{
				if (socialType != value)
				{
					socialType = value;
					NotifyPropertyChanged (nameof(SocialType));

				}
			}
		}
		public string Mail
		{
			get
			{
				return mail;
			}
			set
			{
				if (mail != value)
				{
					mail = value;
					NotifyPropertyChanged (nameof(Mail));
				}
			}
		}

		public bool LoaderVisibility
		{
			get
			{
				return loaderVisibility;
			}
			set
			{
				if (loaderVisibility != value)
				{
					loaderVisibility = value;
					NotifyPropertyChanged (nameof(LoaderVisibility));
				}
			}
		}

		public bool ContinueVisible
		{
			get
			{
				return continueVisible;
			}
			set
			{
				if (continueVisible != value)
				{
					continueVisible = value;
					NotifyPropertyChanged (nameof (ContinueVisible));
				}
			}
		}
		public bool ContinueImageVisible
		{
			get
			{
				return continueImageVisible;
			}
			set
			{
				if (continueImageVisible != value)
				{
					continueImageVisible = value;
					NotifyPropertyChanged (nameof (ContinueImageVisible));
				}
			}
		}

		public string ContinueText
		{
			get
			{
				return continueText;
			}
			set
			{
				if (continueText != value)
				{
					continueText = value;
					NotifyPropertyChanged (nameof(ContinueText));
				}
			}
		}

		public string LoginText
		{
			get
			{
				return loginText;
			}
			set
			{
				if (loginText != value)
				{
					loginText = value;
					NotifyPropertyChanged (nameof(LoginText));
				}
			}
		}
		/// <summary>
		/// Each change re-evaluates ContinueSignUpVisibility. DoLoginSocial sets this just before
		/// it opens the sign-up screen.
		/// </summary>
		public string EmailSignUp
		{
			get
			{
				return emailSignUp;
			}
			set
			{
				if (emailSignUp != value)
				{
					emailSignUp = value;
					EnableContinueSignUp ();
				}
			}
		}
		public bool ContinueSignUpVisibility
		{
			get
			{
				return continueSignUpVisibility;
			}
			set
			{
				if (continueSignUpVisibility != value)
				{
					continueSignUpVisibility = value;
					NotifyPropertyChanged (nameof (ContinueSignUpVisibility));
				}
			}
		}
		/// <summary>
		/// Cleared at the start of OnLogin. It is set only when ShowLoginWarningAsync cannot open
		/// its dialog, so the view can show the message inline instead.
		/// </summary>
		public string LoginError
		{
			get { return loginError; }
			set
			{
				if (loginError != value)
				{
					loginError = value;
					NotifyPropertyChanged(nameof(LoginError));
				}
			}
		}
		#region Commands

		/// <summary>
		/// The constructor assigns Skip, Login, LoginSocial, LoginSignUp and NavigateToSignup.
		/// </summary>
		public System.Windows.Input.ICommand Skip { get; private set; }
		public System.Windows.Input.ICommand Login { get; private set; }
		public System.Windows.Input.ICommand LoginSocial { get; private set; }
		public System.Windows.Input.ICommand LoginSignUp { get; private set; }
		public System.Windows.Input.ICommand RenewToken { get; private set; }
		public System.Windows.Input.ICommand BarActivateLogin { get; private set; }
		public System.Windows.Input.ICommand BarActivateSignup { get; private set; }
			
		public System.Windows.Input.ICommand NavigateToSignup { get; private set; }

		#endregion

		/// <summary>
		/// The login page hides the navigation bar and collapses its height to zero, and it
		/// disables the menu.
		/// </summary>
		public LoginViewModel() : base("Login", "menu", "menu", null, true)
		{
			Database = AppContext.Instance.Database;
			NavigationBar.IsVisible = false;
			NavigationBar.IsMenuEnabled = false;
			NavigationBar.Height = 0;

			// OnSkip returns a Task, so it is wrapped in an async lambda for the command.
			this.Skip = Command<object>.of(async p => await OnSkip(p));
			this.Login = Command<object>.of(OnLogin);
			this.LoginSocial = Command<object>.of(OnLoginSocial);
			this.LoginSignUp = Command<object>.of(OnLoginSignUp);
			this.NavigateToSignup = Command<object>.of((p) => GotoUserSignup(p));
		}

		/// <summary>
		/// The parameter must be a boxed LoginSignupMode, or the cast throws. AlreadyRegister
		/// passes the full profile plus the typed password. Every other mode passes only the social
		/// type and ID, which are given in the reverse order of the other constructor.
		/// </summary>
		private void GotoUserSignup(object registerMode)
		{
			var nm = ServiceManager.GetService<INavigationManager>();
			if ((LoginSignupMode)registerMode == LoginSignupMode.AlreadyRegister)
			{
				nm.NavigateModalTo<LoginSignupViewModel>("LoginSignup", new LoginSignupViewModel(Mail,Password, SocialId, SocialType, Name,Surname,Country,LoginSignupMode.AlreadyRegister));
			}
			else
			{
				nm.NavigateModalTo<LoginSignupViewModel>("LoginSignup", new LoginSignupViewModel(SocialType, SocialId, LoginSignupMode.ToRegister));
			}
		}
		/// <summary>
		/// Opens the sign-up modal prefilled with EmailSignUp, and the object initializer copies
		/// the current social type and ID onto the new view model.
		/// </summary>
		private void OnLoginSignUp(object parameter)
		{
			var nm = ServiceManager.GetService<INavigationManager>();
			nm.NavigateModalTo<LoginSignupViewModel>("LoginSignup", new LoginSignupViewModel(EmailSignUp) { SocialType = SocialType, SocialId = SocialId });
		}

		/// <summary>
		/// On success the provider supplies an email and a user ID. These go straight into the
		/// backing fields, and DoLoginSocial reads those fields. On failure only an error is shown
		/// and no login is attempted.
		/// </summary>
		private void FacebookAuth(ILoginService loginService, ISocialLoginService socialLoginService)
		{
			socialLoginService.FacebookLogin(
					async (email, userId) =>
					{
						this.user = email;
						this.socialId = userId;
						this.socialType = "facebook";
						await DoLoginSocial(loginService);
					},
					async () => { await AppContext.Instance.ShowErrorAsync("Facebook authentication error", true); }
			);
		}

		/// <summary>
		/// The Twitter callback provides no email, so user is set to an empty string. After a 404,
		/// the sign-up screen therefore opens with an empty email.
		/// </summary>
		private void TwitterAuth(ILoginService loginService, ISocialLoginService socialLoginService)
		{

			socialLoginService.TwitterLogin(
					async (userId) =>
					{
						this.user = "";
						this.socialId = userId;
						this.socialType = "twitter";
						await DoLoginSocial(loginService);
					},
					async () => { await AppContext.Instance.ShowErrorAsync("Twitter authentication error", true); }
			);
		}

		/// <summary>
		/// Follows the same steps as FacebookAuth with the "google" type. Both the email and the ID
		/// come from the provider.
		/// </summary>
		private void GoogleAuth(ILoginService loginService, ISocialLoginService socialLoginService)
		{

			socialLoginService.GoogleLogin(
					async (email, userId) =>
					{
						this.user = email;
						this.socialId = userId;
						this.socialType = "google";
						await DoLoginSocial(loginService);
					},
					async () => { await AppContext.Instance.ShowErrorAsync("Google authentication error", true); }
			);
		}

		/// <summary>
		/// Like Twitter, Yahoo yields only a user ID, so user is emptied before the social login.
		/// </summary>
		private void YahooAuth(ILoginService loginService, ISocialLoginService socialLoginService)
		{

			socialLoginService.YahooLogin(
					async (userId) =>
					{
						this.user = "";
						this.socialId = userId;
						this.socialType = "yahoo";
						await DoLoginSocial(loginService);
					},
					async () => { await AppContext.Instance.ShowErrorAsync("Yahoo authentication error", true); }
			);
		}
	
		/// <summary>
		/// Waits one second before opening the warning dialog. If the dialog cannot be opened, the
		/// message falls back into LoginError rather than being lost.
		/// </summary>
		async Task ShowLoginWarningAsync(string message)
		{
			try
			{
				await Task.Delay(1000);
				await AppContext.Instance.NavigationManager.OpenDialog<LoginWarningViewModel>("LoginWarning", new LoginWarningViewModel(message));
			}
			catch (Exception e)
			{
				LoginError = message;
			}
		}

		/// <summary>
		/// Asks for confirmation with "now" and "later" buttons. Only an OK result navigates to
		/// Inspiring, and any other answer leaves the user on the login page.
		/// </summary>
		public async Task OnSkip(object param)
		{
			var loginSkipResult = await AppContext.Instance.ShowDialogConfirmAsync(BravedorResources.GetString("MessageAreYouSure"),
				BravedorResources.GetString("SKIP_LoginMessage"),
				BravedorResources.GetString("SKIP_LoginButtonNow"),
				BravedorResources.GetString("SKIP_LoginButtonLater"));

			if (loginSkipResult.IsOk)
			{
				await AppContext.Instance.NavigationManager.NavigateTo("Inspiring");
			}
		}
		
		/// <summary>
		/// terms_accepted defaults to false, so a device that has never stored it goes to Terms.
		/// </summary>
		async Task NavigateAfterLogin()
		{
			await AppContext.Instance.NavigationManager.NavigateTo(ServiceManager.GetService<ISharedPrefsService>().GetBool("terms_accepted", false) ? "MachineStatus" : "Terms");
		}

		/// <summary>
		/// The local UserID is fixed at 0, so one stored row represents the logged user. Given
		/// name, family name, mail and country come from this view model, so callers must copy them
		/// from the response before calling. Full name and nickname come from the response
		/// directly.
		/// </summary>
		async Task UpdateLoggedUser(LoginResponse loginRes)
		{
			var user = new User()
			{
				UserID = 0,
				BravedorUserID = loginRes.User.ID,
				GivenName = this.Name,
				FamilyName = this.Surname,
				FullName = loginRes.User.FullName,
				BravedorNickname = loginRes.User.BravedorNickname,
				Mail = this.Mail,
				Country = this.Country,
				IsLogged = true
			};

			try
			{
				// If row 0 does not exist the user is inserted, otherwise it is updated. Database
				// exceptions are caught and dropped, so LoggedUser is still set and the logged
				// event still dispatched.
				var existingUser = await GALVEFEN.Bravedor.CoffeeMachine.Core.User.GetAsync(Database, 0);
				if (existingUser == null)
				{
					/// first time
					await this.Database.InsertAsync(user);
				}
				else
				{
					// update
					await this.Database.UpdateAsync(user);
				}
			}
			catch (Exception)
			{
			}
			

			AppContext.Instance.LoggedUser = user;
			AppContext.Instance.DispatchUserLogged(true);
		}

		public async void OnLogin(object param)
		{
			LoginError = "";
			ILoginService loginService = ServiceManager.GetService<ILoginService>();
			this.LoaderVisibility = true;

			if (string.IsNullOrWhiteSpace(this.Password))
			{
				ResetPasswordResponse resetPasswordOut = await loginService.ResetPassword(this.User, BravedorResources.GetCulture());
				// The loader is hidden before the reset result is examined, so each outcome below
				// shows its message without the spinner.
				this.LoaderVisibility = false;
				if (resetPasswordOut == null)
				{
					await ShowLoginWarningAsync(string.Format("{0}", BravedorResources.GetString("Error_StreamData")));
				}
				else
				{
					// Only status 200 counts as a sent reset. Any other code shows the localized
					// error followed by the server's message in parentheses.
					if (resetPasswordOut.Status.Code == 200)
					{
						await AppContext.Instance.ShowMessageAsync(BravedorResources.GetString("LoginRecoverPwdTitle"),
							BravedorResources.GetString("LoginRecoverPwdText"), BravedorResources.GetString("LoginRecoverPwdClose"));
					}
					else
					{
						await ShowLoginWarningAsync(string.Format("{0}\n({1})", BravedorResources.GetString("LoginRecoverPwdError"),
							resetPasswordOut.Status.Message));
					}
				}
			}
			else
			{
				LoginResponse loginOut = await loginService.Login(this.User, this.Password);
				// A null response is treated as a server error. The error is shown and the app
				// navigates to Login again.
				if (loginOut == null)
				{
					await AppContext.Instance.ShowErrorAsync(BravedorResources.GetString("server_error"), true);
					await ServiceManager.GetService<INavigationManager>().NavigateTo("Login");
				}
				else
				{
					if (loginOut.Status.Code == 200)
					{
						// These fields must be set before UpdateLoggedUser, which reads them to
						// build the stored User.
						this.Mail = loginOut.User.Mail;
						this.Name = loginOut.User.GivenName;
						this.Surname = loginOut.User.FamilyName;
						this.Country = loginOut.User.Country;
						this.LoaderVisibility = false;

						await UpdateLoggedUser(loginOut);
						await NavigateAfterLogin();
					}
					else
					{
						this.LoaderVisibility = false;
						await this.ShowLoginWarningAsync(BravedorResources.GetString("LoginError"));
					}
				}
			}
		}


		/// <summary>
		/// Reads the backing fields filled by the provider callback. Status 200 logs in like
		/// OnLogin. Status 500 opens sign-up with an empty email, and 404 opens it with the
		/// provider email. Any other code opens the ToRegister signup.
		/// </summary>
		private async Task DoLoginSocial(ILoginService loginService)
		{
			this.LoaderVisibility = true;
			LoginResponse loginOut =
					await loginService.LoginSocial(this.user, this.socialId, this.socialType);

			if (loginOut == null)
			{
				await AppContext.Instance.ShowErrorAsync(BravedorResources.GetString("server_error"), true);
				await ServiceManager.GetService<INavigationManager>().NavigateTo("Login");
			}
			else
			{
				if (loginOut.Status.Code == 200)
				{
					this.Mail = loginOut.User.Mail;
					this.Name = loginOut.User.GivenName;
					this.Surname = loginOut.User.FamilyName;
					this.Country = loginOut.User.Country;
					this.LoaderVisibility = false;

					await UpdateLoggedUser(loginOut);
					await NavigateAfterLogin();
				}
				else
				{
					// For example, a Google login that returns 404 sets EmailSignUp to the Google
					// email. That text is non-empty, so ContinueSignUpVisibility becomes true
					// before the modal opens.
					if (loginOut.Status.Code == 500)
					{
						this.LoaderVisibility = false;
						this.EmailSignUp = "";
						LoginSignUp.Execute(null);
					}
					else if (loginOut.Status.Code == 404)
					{
						this.LoaderVisibility = false;
						this.EmailSignUp = this.user;
						LoginSignUp.Execute(null);
					}
					else
					{
						this.LoaderVisibility = false;
						// The mode is passed boxed, which matches the cast that GotoUserSignup
						// performs on its parameter.
						NavigateToSignup.Execute(LoginSignupMode.ToRegister);
					}
				}
			}
		}

		public async void OnLoginSocial(object param)
		{
			ILoginService loginService = ServiceManager.GetService<ILoginService>();
			var socialService = ServiceManager.GetService<ISocialLoginService>();

			// Each provider method only registers callbacks and returns. The login itself
			// continues later inside the success callback.
			switch ((SocialNetwork)param)
			{
				case SocialNetwork.Facebook:
					FacebookAuth(loginService, socialService);
					break;
				case SocialNetwork.Twitter:
					TwitterAuth(loginService, socialService);
					break;
				case SocialNetwork.Google:
					GoogleAuth(loginService, socialService);
					break;
				case SocialNetwork.Yahoo:
					YahooAuth(loginService, socialService);
					break;
			}
		}

		/// <summary>
		/// Blank User hides all three controls. A non-blank User with a blank password shows
		/// Continue without its image, and both labels read ForgotLabel. With both filled, the
		/// image shows and the labels switch to Continue and Login. This matches the reset-or-login
		/// branch in OnLogin.
		/// </summary>
		private void VisibilityContinue()
		{
			if (string.IsNullOrWhiteSpace(this.User))
			{
				this.ContinueVisible = false;
				this.ContinueImageVisible = false;
				this.LoginVisible = false;
			}
			else
			{
				this.LoginVisible = true;
				this.ContinueVisible = true;
				if (string.IsNullOrWhiteSpace(this.Password))
				{
					this.ContinueImageVisible = false;
					ContinueText = BravedorResources.GetString("ForgotLabel");
					LoginText = BravedorResources.GetString("ForgotLabel");
				}
				else
				{
					this.ContinueImageVisible = true;
					ContinueText = BravedorResources.GetString("ContinueLabel");
					LoginText = BravedorResources.GetString("LoginLabel");
				}
					
			}
		}

		/// <summary>
		/// True for any non-null, non-empty text. Whitespace such as " " counts as content here,
		/// unlike the IsNullOrWhiteSpace checks in VisibilityContinue.
		/// </summary>
		private void EnableContinueSignUp()
		{
			this.ContinueSignUpVisibility = this.EmailSignUp != null && this.EmailSignUp != "" && this.EmailSignUp.Length > 0 ;
		}

		/// <summary>
		/// No cleanup runs on disposal. The Database reference was taken from AppContext in the
		/// constructor.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			
		}
	}
}

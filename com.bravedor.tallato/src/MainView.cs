/*
 * Sets up and runs the app's single portrait activity. On creation it starts crash reporting and
 * Firebase, registers the platform services with ServiceManager, builds the shared AppContext
 * around a Bluetooth adapter chosen by SDK level, maps page names to fragment views, and then
 * picks the first page. The order in InitializeToys matters: services must be registered before
 * AppContext, InitializeViewModels and InitializeNavigation read them back. Start chooses the
 * first page by checking, in turn, an alarm blob in the launch intent, the login state, a push
 * payload, the terms flag, autoconnect and the saved last page. The activity also hosts Google
 * sign-in, holding the callbacks given to DoGoogleSignIn until OnActivityResult delivers the
 * result.
 */
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.MobileFramework.Common;
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.MobileFramework.Services;
using GALVEFEN.MobileFramework.Navigation;
using GALVEFEN.MobileFramework.Bluetooth;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using com.bravedor.tallato.Navigation;
using com.bravedor.tallato.Services;
using com.bravedor.tallato.Views;
using BravedorAndroid = GALVEFEN.Bravedor.Common.Android;
using GALVEFEN.Bravedor.Common.Android;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using HockeyApp.Android;
using Android.Support.V4.App;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Android.Runtime;
using GALVEFEN.MobileFramework;
using Android.OS.Health;
using Android.Content;
using GALVEFEN.Bravedor.CoffeeMachine;
using GALVEFEN.Bravedor.Common;
using Android.Gms.Auth.Api;
using Android.Gms.Common.Apis;
using Android.Gms.Common;
using Android.Gms.Auth.Api.SignIn;
using Firebase;
using Firebase.Iid;
using GALVEFEN.Bravedor.Common.DRS;
using GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels;
using Android.Content.Res;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace com.bravedor.tallato
{
	/// <summary>
	/// SingleTask keeps one instance per task and AdjustResize shrinks the layout when the soft
	/// keyboard opens. Start reads only the Intent the activity was created with, because
	/// OnNewIntent is not overridden.
	/// </summary>
	[Activity(Label = "my bravedor machine", MainLauncher = false, Icon = "@drawable/icon", WindowSoftInputMode=SoftInput.AdjustResize, LaunchMode=LaunchMode.SingleTask, ScreenOrientation = ScreenOrientation.Portrait)]
	public class MainView : FragmentActivity, IAndroidApplicationUtils, IGoogleSignInActivity, Android.Gms.Common.Apis.GoogleApiClient.IOnConnectionFailedListener
	{
		/// <summary>
		/// Set once in OnCreate. Start and OnUserLogged read it before they touch the Firebase
		/// instance token, and only this class can change it.
		/// </summary>
		public static bool FirebaseInitialized { get; private set; }
		private const string HOCKEY_APP_ID = "YOUR_HOCKEYAPP_APP_ID";


		/// <summary>
		/// Assigned only when the device is on SDK 18 or later. GetMacAddress reads its MACAddress.
		/// On older devices the field stays unset because the fake adapter class is used instead.
		/// </summary>
		private AndroidBleAdapter androidBleAdapter;

		/// <summary>
		/// Remembered by WaitAnimation(true) so that a later WaitAnimation(false) can stop the same
		/// view.
		/// </summary>
		ImageView waitAnimation;

		/// <summary>
		/// Created in InitializeAppContext and used by Start for tracing. It must exist before
		/// Start runs.
		/// </summary>
		AndroidLogService logService;

		/// <summary>
		/// Bound to the main looper, so anything posted to it runs on the UI thread.
		/// </summary>
		private static Handler handler = new Handler(Looper.MainLooper);

		/// <summary>
		/// Each service is registered with this activity as owner, which lets OnDestroy remove them
		/// as a group. InitGoogleApi runs first so that googleApiClient exists before
		/// SocialLoginService can ask for a Google sign-in.
		/// </summary>
		protected void InitializeServices()
		{
			InitGoogleApi();

			ServiceManager.RegisterService<IApplicationUtils>(this, this);
			ServiceManager.RegisterService<IAndroidApplicationUtils>(this, this);
			ServiceManager.RegisterService<ILogService>(this, new LogService());
			ServiceManager.RegisterService<GALVEFEN.MobileFramework.Navigation.IViewModelLocator>(this, new ViewModelLocator());
			// The manager gets the main page container, the menu container and five scheduler
			// containers. Pages and dialogs are placed into these layout ids.
			var navigationManager = new FragmentNavigationManager(this, Resource.Id.container, Resource.Id.menu, 
			                                                      Resource.Id.drsscheduler_container_first_empty, 
			                                                      Resource.Id.drsscheduler_container_first, 
			                                                      Resource.Id.drsscheduler_container_second_empty, 
			                                                      Resource.Id.drsscheduler_container_second, 
			                                                      Resource.Id.drsscheduler_third_machine_container);
			ServiceManager.RegisterService<INavigationManager>(this, navigationManager);
			ServiceManager.RegisterService<ISharedPrefsService>(this, new SharedPrefsService(this));
            ServiceManager.RegisterService<ISystemSettingsService>(this, new AndroidSystemSettingsService());
			ServiceManager.RegisterService<IDatabaseFactoryService>(this, new AndroidDatabaseFactoryService());
			ServiceManager.RegisterService<ILoginService>(this, new LoginService());
			ServiceManager.RegisterService<ISocialLoginService>(this, new SocialLoginService(this, this));
			ServiceManager.RegisterService<IAlarmManagerService>(this, new AlarmManagerService(this));
			ServiceManager.RegisterService<GALVEFEN.MobileFramework.ITranslatorService>(this, new TranslatorService(this));
			ServiceManager.RegisterService<IFontManagerService>(this, new FontManagerService(this, "fonts/"));
            // This service is built on the application context rather than the activity.
            ServiceManager.RegisterService<IAssetManagerService>(this, new Services.AssetManagerService(Application.Context));
        }

		/// <summary>
		/// Any exception in adapter, context or database setup is traced and swallowed.
		/// InitializeToys therefore carries on to navigation even when initialization failed.
		/// </summary>
		protected async Task InitializeAppContext(bool initDB)
		{
			try
			{
				// Created before anything that can throw, so the catch block below has a logger.
				logService = new AndroidLogService();

				IBleAdapter bleAdapter = null;
				// Android added the Bluetooth Low Energy API at SDK level 18. Below it the fake
				// adapter class is passed to AppContext, and androidBleAdapter stays unset.
				if ((int)Android.OS.Build.VERSION.SdkInt >= 18)
				{
					bleAdapter = androidBleAdapter = new AndroidBleAdapter(Android.App.Application.Context);
				}
				else
				{
					bleAdapter = new AndroidBleAdapterFake();
				}

				// AppContext receives the adapter, the console logger and this activity as
				// application utils.
				await AppContext.Instance.Init(bleAdapter, logService, this);

                // The database is opened only on request. InitializeToys passes true, so Recipes
                // and LastPageVisited are readable by the time Start runs.
                if (initDB)
                    await AppContext.Instance.InitDatabase();
            }
			catch (Exception ex)
			{
				logService.Trace("InitializeAppContext: exception [" + ex.Message + "]");
			}
		}

		/// <summary>
		/// Registers one shared NavigationBarViewModel through a SingletonProvider, so every page
		/// that resolves it gets the same instance. Its back command opens the menu instead of
		/// going back. It needs the locator registered in InitializeServices.
		/// </summary>
		protected void InitializeViewModels()
		{
			var locator = ServiceManager.GetService<GALVEFEN.MobileFramework.Navigation.IViewModelLocator>(this);
			locator.RegisterProvider(new SingletonProvider<NavigationBarViewModel>(new NavigationBarViewModel
			{
				Style = NavigationBarStyle.Base,
				BackIsVisible = true,
				BackTapped = GALVEFEN.MobileFramework.Bindings.Command<object>.of((p) =>
				{
					ServiceManager.GetService<GALVEFEN.MobileFramework.Navigation.INavigationManager>(this).OpenMenu();
				})
			}));
		}

		/// <summary>
		/// Maps page names to view/view-model pairs; these names are the strings passed to
		/// NavigateTo, NavigationMenu and NavigationBar, and compared in DisableBackPressed. It
		/// reads AppContext.Instance.NavigationManager, so the assignment in InitializeToys must
		/// run first.
		/// </summary>
		protected void InitializeNavigation()
		{
			var navigationManager = AppContext.Instance.NavigationManager;

			navigationManager.RegisterPage("AutoConnectMachine", new BravedorAndroid.FragmentNavigationPageProvider<AutoConnectMachineView, AutoConnectMachineViewModel>());
			navigationManager.RegisterPage("BluetoothWarning", new BravedorAndroid.FragmentNavigationPageProvider<BluetoothWarningView, BluetoothWarningViewModel>());
			navigationManager.RegisterPage("Brew", new BravedorAndroid.FragmentNavigationPageProvider<BrewView, BrewViewModel>());
			navigationManager.RegisterPage("Capsule", new BravedorAndroid.FragmentNavigationPageProvider<CapsuleView, CapsuleViewModel>());
			// Shares CapsuleViewModel with the "Capsule" page but shows it through a different
			// view. "Question" and "MilkSpoutQuestion" likewise share QuestionViewModel.
			navigationManager.RegisterPage("CapsuleRadar", new BravedorAndroid.FragmentNavigationPageProvider<CapsuleRadarView, CapsuleViewModel>());
			navigationManager.RegisterPage("Decalcify", new BravedorAndroid.FragmentNavigationPageProvider<DecalcifyView, DecalcifyViewModel>());
			navigationManager.RegisterPage("Descaling", new BravedorAndroid.FragmentNavigationPageProvider<DescalingView, DescalingViewModel>());
			navigationManager.RegisterPage("Edit", new BravedorAndroid.FragmentNavigationPageProvider<EditView, EditViewModel>());
			navigationManager.RegisterPage("DialogBrew", new BravedorAndroid.FragmentNavigationPageProvider<DialogBrewing, DialogBrewingViewModel>()); 
			navigationManager.RegisterPage("ErrorOverlay", new BravedorAndroid.FragmentNavigationPageProvider<ErrorOverlayView, ErrorOverlayViewModel>());
			navigationManager.RegisterPage("Login", new BravedorAndroid.FragmentNavigationPageProvider<LoginView, LoginViewModel>());
			navigationManager.RegisterPage("LoginSignup", new BravedorAndroid.FragmentNavigationPageProvider<LoginSignupView, LoginSignupViewModel>());
			navigationManager.RegisterPage("LoginWarning", new BravedorAndroid.FragmentNavigationPageProvider<LoginWarningView, LoginWarningViewModel>());
			navigationManager.RegisterPage("MachinePairing", new BravedorAndroid.FragmentNavigationPageProvider<MachinePairingView, MachinePairingViewModel>());
			navigationManager.RegisterPage("MachineSearching", new BravedorAndroid.FragmentNavigationPageProvider<MachineSearchingView, MachineSearchingViewModel>());
			navigationManager.RegisterPage("MachineSelection", new BravedorAndroid.FragmentNavigationPageProvider<MachineSelectionView, MachineSelectionViewModel>());
			navigationManager.RegisterPage("MachineStatus", new BravedorAndroid.FragmentNavigationPageProvider<MachineStatusView, MachineStatusViewModel>());
			navigationManager.RegisterPage("MilkSpout", new BravedorAndroid.FragmentNavigationPageProvider<MilkSpoutView, MilkSpoutViewModel>());
			navigationManager.RegisterPage("MilkSpoutQuestion", new BravedorAndroid.FragmentNavigationPageProvider<MilkSpoutQuestionView, QuestionViewModel>());
			navigationManager.RegisterPage("MeContextMenu", new BravedorAndroid.FragmentNavigationPageProvider<MeContextMenuView, MeContextMenuViewModel>());
			navigationManager.RegisterPage("MeMachine", new BravedorAndroid.FragmentNavigationPageProvider<MeMachineView, MeMachineViewModel>());
			navigationManager.RegisterPage("MeMyCups", new BravedorAndroid.FragmentNavigationPageProvider<MeMyCupsView, MeMyCupsViewModel>());
			navigationManager.RegisterPage("Menu", new BravedorAndroid.FragmentNavigationPageProvider<MenuDrawerView, MenuDrawerViewModel>());
			navigationManager.RegisterPage("MeProfile", new BravedorAndroid.FragmentNavigationPageProvider<MeProfileView, MeProfileViewModel>());
			navigationManager.RegisterPage("Message", new BravedorAndroid.FragmentNavigationPageProvider<MessageView, MessageViewModel>());
			navigationManager.RegisterPage("NavigationBar", new BravedorAndroid.FragmentNavigationPageProvider<NavigationBarFragment, NavigationBarViewModel>());
			navigationManager.RegisterPage("Question", new BravedorAndroid.FragmentNavigationPageProvider<QuestionView, QuestionViewModel>());
			navigationManager.RegisterPage("QuickBrew", new BravedorAndroid.FragmentNavigationPageProvider<QuickBrewView, QuickBrewViewModel>());
			navigationManager.RegisterPage("Recipe", new BravedorAndroid.FragmentNavigationPageProvider<RecipeView, RecipeGeneralViewModel>());
			navigationManager.RegisterPage("RecipeEditText", new BravedorAndroid.FragmentNavigationPageProvider<RecipeEditTextView, RecipeEditTextViewModel>());
			navigationManager.RegisterPage("Recipes", new BravedorAndroid.FragmentNavigationPageProvider<TabRecipesView, TabRecipesViewModel>());
			navigationManager.RegisterPage("RecipeFeed", new BravedorAndroid.FragmentNavigationPageProvider<RecipeFeedView, RecipeFeedViewModel>());
			navigationManager.RegisterPage("RecipeFeedDetail", new BravedorAndroid.FragmentNavigationPageProvider<RecipeFeedDetailView, RecipeFeedDetailViewModel>());
			navigationManager.RegisterPage("RecipeFeedMoreDetail", new BravedorAndroid.FragmentNavigationPageProvider<RecipeFeedMoreDetailView, RecipeFeedMoreDetailViewModel>());
			navigationManager.RegisterPage("RecipeFeedListDetail", new BravedorAndroid.FragmentNavigationPageProvider<RecipeFeedListDetailView, RecipeFeedListDetailViewModel>());
			navigationManager.RegisterPage("RecipeSearch", new BravedorAndroid.FragmentNavigationPageProvider<RecipeSearchView, RecipeSearchViewModel>());
			navigationManager.RegisterPage("RecipesContextMenu", new BravedorAndroid.FragmentNavigationPageProvider<RecipesContextMenuView, RecipesContextMenuViewModel>());
			navigationManager.RegisterPage("RecipesScheduled", new BravedorAndroid.FragmentNavigationPageProvider<RecipesScheduledView, RecipesScheduledViewModel>());
			navigationManager.RegisterPage("RecipeScheduledAlarm", new BravedorAndroid.FragmentNavigationPageProvider<RecipeScheduledAlarmView, RecipesScheduledAlarmViewModel>());
			navigationManager.RegisterPage("TroubleShooting", new BravedorAndroid.FragmentNavigationPageProvider<TroubleShootingView, TroubleShootingViewModel>());
			navigationManager.RegisterPage("TroubleShootingDetail", new BravedorAndroid.FragmentNavigationPageProvider<TroubleshootingQuestionDetailsView, TroubleShootingQuestionDetailsViewModel>());
			navigationManager.RegisterPage("WebBrowserShop", new BravedorAndroid.FragmentNavigationPageProvider<WebBrowserShopView, URLShopViewModel>());
			navigationManager.RegisterPage("WebBrowserInspiring", new BravedorAndroid.FragmentNavigationPageProvider<WebBrowserInspiringView, URLInspiringViewModel>());
			navigationManager.RegisterPage("WebBrowserVideo", new BravedorAndroid.FragmentNavigationPageProvider<WebBrowserVideoView, UrlVideoViewModel>());
			navigationManager.RegisterPage("WebViewRegisterMachine", new BravedorAndroid.FragmentNavigationPageProvider<WebViewRegister, WebViewRegisterViewModel>());
			navigationManager.RegisterPage("DialogDescaling", new BravedorAndroid.FragmentNavigationPageProvider<DialogDescaling, DialogDescalingViewModel>());
			navigationManager.RegisterPage("RecipeDetailFromFeed", new BravedorAndroid.FragmentNavigationPageProvider<RecipeDetailFromFeedView, RecipeDetailFromFeedViewModel>());
			navigationManager.RegisterPage("Walkthrough", new BravedorAndroid.FragmentNavigationPageProvider<WalkthroughView, WalkthroughViewModel>());
			navigationManager.RegisterPage("Inspiring", new BravedorAndroid.FragmentNavigationPageProvider<InspiringView, InspiringViewModel>());
			// The unqualified provider resolves to the same type as
			// BravedorAndroid.FragmentNavigationPageProvider, because the aliased namespace is
			// also imported plainly.
			navigationManager.RegisterPage("DialogWarningMoreMilk", new FragmentNavigationPageProvider<DialogWarningMoreMilkView, DialogWarningMoreMilkViewModel>());
			navigationManager.RegisterPage("DRSReplenishment", new FragmentNavigationPageProvider<Views.DRSReplenishmentView, DRSReplenishmentViewModel>());
			navigationManager.RegisterPage("DRSMachineTriggeredNoLocation", new FragmentNavigationPageProvider<Views.DRSMachineTriggeredNoLocationView, DRSMachineTriggeredNoLocationViewModel>());
			navigationManager.RegisterPage("DRSCreateLocation", new FragmentNavigationPageProvider<Views.DRSCreateLocationView, DRSCreateLocationViewModel>());
			navigationManager.RegisterPage("DRSCreateLocationWithHints", new FragmentNavigationPageProvider<Views.DRSCreateLocationWithHintsView, DRSCreateLocationWithHintsViewModel>());
			navigationManager.RegisterPage("DRSDialogSelectLocation", new FragmentNavigationPageProvider<Views.DRSDialogSelectLocation, DRSDialogSelectLocationViewModel>());
			navigationManager.RegisterPage("DialogInfo", new FragmentNavigationPageProvider<Views.DialogInfo, DialogInfoViewModel>());
			navigationManager.RegisterPage("DialogConfirm", new FragmentNavigationPageProvider<Views.DialogConfirm, DialogConfirmViewModel>());
			navigationManager.RegisterPage("DRSSelectDRS", new FragmentNavigationPageProvider<Views.DRSSelectDRSView, DRSSelectDRSViewModel>());
			navigationManager.RegisterPage("DRSReplenishmentWeb", new FragmentNavigationPageProvider<Views.DRSReplenishmentWebView, DRSReplenishmentWebViewModel>());
			navigationManager.RegisterPage("DRSStock", new FragmentNavigationPageProvider<Views.DRSStockView, DRSStockViewModel>());
			navigationManager.RegisterPage("DRSSetStock", new FragmentNavigationPageProvider<Views.DRSSetStockView, DRSSetStockViewModel>());
			navigationManager.RegisterPage("DRSLocationDashboard", new FragmentNavigationPageProvider<Views.DRSLocationDashboardView, DRSLocationDashboardViewModel>());
			navigationManager.RegisterPage("DRSLastOrderDeleted", new FragmentNavigationPageProvider<Views.DRSLastOrderDeletedView, DRSLastOrderDeletedViewModel>());
			navigationManager.RegisterPage("Terms", new FragmentNavigationPageProvider<Views.TermsAndConditionsView, TermsAndConditionsViewModel>());
            navigationManager.RegisterPage("TestView", new FragmentNavigationPageProvider<Views.TestView, TestViewModel>());
			navigationManager.RegisterPage("PrivacyView", new FragmentNavigationPageProvider<PrivacyView, WebPrivacyViewModel>());
			navigationManager.RegisterPage("DRSPreregisteredRenameLocation", new FragmentNavigationPageProvider<Views.DRSPreregisteredRenameLocationView, DRSPreregisteredRenameLocationViewModel>());
			navigationManager.RegisterPage("DRSPreregisteredSecondMachineLocation", new FragmentNavigationPageProvider<Views.DRSPreregisteredSecondMachineLocationView, DRSPreregisteredSecondMachineLocationViewModel>());
        }

		/// <summary>
		/// The resource culture is set from the two-letter code of the UI culture. For example, a
		/// device set to it-IT passes "it".
		/// </summary>
		protected void InitializeLanguage()
		{
			var lang = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            BravedorResources.SetCulture(lang);
		}

		/// <summary>
		/// Picks the first page and returns true on every path. The alarm path is tried first and
		/// returns early, so the login, terms and autoconnect checks below run only when there is
		/// no usable alarm. The bundle argument is not read.
		/// </summary>
		protected async Task<bool> Start(Bundle bundle)
		{
			var navigationManager = ServiceManager.GetService<INavigationManager>(this);

			//try if the app has been called by an alarm
			string blob = Intent.Extras != null ? Intent.Extras.GetString("blob", "") : "";
            // When simulation is on, a fixed schedule for RecipeID 1 replaces whatever the intent
            // carried, so the alarm page opens on every start if that recipe exists.
            if (AppContext.SIMULATE_SCHEDULING)
            {
				// create a recipe scheduled
				blob = @"{
							""RecipeID"":1,
							""Name"":""Espresso"",
							""Time"":""14:03"",
							""Active"":true,
							""Repeat"":true,
							""ActiveMon"":true,
							""ActiveTue"":true,
							""ActiveWed"":true,
							""ActiveThu"":true,
							""ActiveFri"":true,
							""ActiveSat"":true,
							""ActiveSun"":true}";
            }

			if (!string.IsNullOrWhiteSpace(blob))
			{
				logService.Trace("Start: loading cache image");
				// The image cache is filled and waited for before the alarm page is opened.
				Task.Run(async () => await Utils.InitializeImageCache(this.Resources)).Wait();
				logService.Trace("Start: recipe scheduled json " + blob);
				
				// If Deserialize returns null, the code traces it and falls through to the normal
				// startup below.
				var rsi = RecipeScheduledItem.Deserialize(blob);
				if (rsi != null)
				{
					logService.Trace("Start: recipe scheduled json " + blob);

					//find the recipe
					{
						var now = DateTime.Now;
						var nowDayOfWeek = now.DayOfWeek;
						// The lookup relies on the database loaded by InitializeAppContext(true).
						// If no recipe has this ID, the code traces it and falls through to normal
						// startup.
						var recipe = AppContext.Instance.Recipes.FirstOrDefault(r => r.RecipeID == rsi.RecipeID);

						// The menu and bar are attached before the alarm page, as on the normal
						// path. The method returns true even if navigation threw, so a failed
						// alarm page never falls back to the normal start.
						if (recipe != null)
						{
                            try {
							    navigationManager.NavigationMenu("Menu");
							    navigationManager.NavigationBar("NavigationBar");
                                RecipesScheduledAlarmViewModel rsavm = new RecipesScheduledAlarmViewModel(rsi.Time, rsi.Name, recipe);                                
							    await navigationManager.NavigateTo<RecipesScheduledAlarmViewModel>
                                (
									"RecipeScheduledAlarm"
									, rsavm
								);
						    }
						    catch(Exception ex)
						    {
							    logService.Trace("Start: exception in scheduling recipe : " + ex);
						    }
							return true;
						} else
							logService.Trace("Start: recipe not found on DB");
					}
				} else
				{
					logService.Trace("Start: cannot deserialize json recipe scheduled");
				}

			}

			// The menu and navigation bar must be attached before the first NavigateTo on this
			// path.
			navigationManager.NavigationMenu("Menu");
			navigationManager.NavigationBar("NavigationBar");

			var db = AppContext.Instance.Database;

			// User row 0 is the stored user. A missing row or an IsLogged of false sends the app
			// to Login and skips every check below.
			if (AppContext.USE_LOGIN)
			{
				var user = await User.GetAsync(db, 0);

				if (user == null || !user.IsLogged)
				{
					await navigationManager.NavigateTo("Login");
				}
				else
				{
					// The DRS list is requested and the push token is uploaded only when Firebase
					// started in OnCreate and a token is already available. Otherwise OnUserLogged
					// may do it later.
					if (FirebaseInitialized && FirebaseInstanceId.Instance.Token != null)
					{
						System.Console.WriteLine("FIREBASE_TOKEN: " + FirebaseInstanceId.Instance.Token);
						DRS.GetAvailableDRSByUserCountry(AppContext.Instance.LoggedUser.BravedorUserID);
						DRS.PutToken(AppContext.Instance.LoggedUser.BravedorUserID, FirebaseInstanceId.Instance.Token, DRS.DRSDeviceType.Android);
					}

					//check if app has been called by a PUSH NOTIFICATION
					string push_data = Intent?.Extras?.GetString("push_data");
					if(!String.IsNullOrWhiteSpace(push_data))
					{
						var pushNotificationData = DRSPushNotificationExtension.ParsePushNotificationPayload(push_data);
						if(pushNotificationData != null)
						{
							if(pushNotificationData.NotificationType == "ILLYCLOUD_NOTIFICATION_SECOND_CANCELLATION")
							{
								Task.Run(async () => await Utils.InitializeImageCache(this.Resources)).Wait();
								var vm = new DRSLastOrderDeletedViewModel(
									pushNotificationData.LocationName,
									pushNotificationData.LocationUUID,
									pushNotificationData.CapsuleType,
									pushNotificationData.OrderID
								);
								await navigationManager.NavigateTo<DRSLastOrderDeletedViewModel>("DRSLastOrderDeleted", vm);
								return true;
							}
						}
					}

					// The flag defaults to false, so a fresh install always lands on Terms until
					// something stores terms_accepted as true.
					if (!ServiceManager.GetService<ISharedPrefsService>(null).GetBool("terms_accepted", false)) {
						await navigationManager.NavigateTo("Terms");
						return true;
					}

					// If autoconnect is on, the app opens AutoConnectMachine. Otherwise it opens
					// MachineStatus when no LastPageVisited row 0 exists, as on a first run, and
					// Recipes when one does.
					if (AppContext.USE_AUTOCONNECT)
						await navigationManager.NavigateTo("AutoConnectMachine");
					else if (await LastPageVisited.GetAsync(db, 0) == null)
                        await navigationManager.NavigateTo("MachineStatus");
					else
						await navigationManager.NavigateTo("Recipes");
				}
			} else
			{
				// Without login, the same terms check and landing-page choice apply, but the
				// Firebase token and push-notification steps are skipped.
				if (!ServiceManager.GetService<ISharedPrefsService>(null).GetBool("terms_accepted", false))
				{
					await navigationManager.NavigateTo("Terms");
					return true;
				}
                
				if (AppContext.USE_AUTOCONNECT)
					await navigationManager.NavigateTo("AutoConnectMachine");
				else if (await LastPageVisited.GetAsync(db, 0) == null)
						await navigationManager.NavigateTo("MachineStatus");
				else
					await navigationManager.NavigateTo("Recipes");			
			}
			return true;
		}
		/// <summary>
		/// Opens the database and returns the recipe whose ID matches the scheduled item. It
		/// returns null when InitDatabase reports false or when anything throws, since exceptions
		/// are swallowed.
		/// </summary>
		protected async Task<Recipe> CheckAlarmNotification(RecipeScheduledItem rsi)
		{
			try
			{
				if (await AppContext.Instance.InitDatabase())
				{
					return AppContext.Instance.Recipes.Where(r => r.RecipeID == rsi.RecipeID).FirstOrDefault();
				}
			}
			catch { }
			return null;
		}

		/// <summary>
		/// Showing looks up wait_animation and starts the rotate_wait animation on it. Hiding
		/// clears the animation and sets the view to Gone, and does nothing if it was never shown.
		/// </summary>
		protected void WaitAnimation(bool show)
		{
			if (show)
			{
				waitAnimation = FindViewById<ImageView>(Resource.Id.wait_animation);
				if (waitAnimation != null)
				{
					var anim = Android.Views.Animations.AnimationUtils.LoadAnimation(this, Resource.Animation.rotate_wait);
					waitAnimation.StartAnimation(anim);
				}
			}
			else
			{
				if (waitAnimation != null)
				{
					waitAnimation.ClearAnimation();
					waitAnimation.Visibility = Android.Views.ViewStates.Gone;
				}
			}
		}


		/// <summary>
		/// Base is not called, so no view or fragment state is written to outState. A recreated
		/// activity goes through the full OnCreate setup again.
		/// </summary>
		protected override void OnSaveInstanceState(Bundle outState)
		{
			//visto che questa activity non viene uccisa dal sistema è inutile salvare lo stato
			//I riferimenti sono comunque persi e bisogna ripercorrere la pagina di splash
		}

		void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
		}

		/// <summary>
		/// Starts analytics and crash reporting, clears old service registrations, initializes
		/// Firebase and sets up the window. It then hands off to InitializeToys, which returns at
		/// its first await, so OnCreate finishes before setup completes.
		/// </summary>
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

            // Init Microsoft app center
            AppCenter.Start("YOUR_APPCENTER_APP_SECRET",
                           typeof(Analytics), typeof(Crashes));

            // Clears registrations made by an earlier instance before InitializeServices registers
            // this one's.
            ServiceManager.RemoveAllServices(null);
			try
			{
				// The flag is true only when Firebase returns an app and an instance id exists.
				// Any exception leaves it false, which turns off every token upload in Start and
				// OnUserLogged.
				FirebaseInitialized = FirebaseApp.InitializeApp(ApplicationContext) != null && FirebaseInstanceId.Instance != null;
			}
			catch
			{
				FirebaseInitialized = false;
			}

			int workerThreads, asyncThreads;
			System.Threading.ThreadPool.GetMinThreads(out workerThreads, out asyncThreads);

			int x, y;
			System.Threading.ThreadPool.GetMaxThreads(out x, out y);


			// Android requires window features to be requested before SetContentView.
			RequestWindowFeature(WindowFeatures.NoTitle);

			SetContentView(Resource.Layout.FullscreenLayout);

			HockeyApp.Android.CrashManager.Register(this, HOCKEY_APP_ID);
			// A translucent status bar lets the fullscreen layout draw underneath it.
			Window.SetFlags(Android.Views.WindowManagerFlags.TranslucentStatus, Android.Views.WindowManagerFlags.TranslucentStatus);

			InitializeToys(bundle);

		}
		/// <summary>
		/// The order of steps is what the later steps need. Services come first for AppContext, and
		/// AppContext is filled with them before view models and pages are registered. OnUserLogged
		/// is subscribed before Start so that a login on the first pages triggers the token upload.
		/// </summary>
		protected async void InitializeToys(Bundle bundle)
		{
			if (!AppContext.SIMULATE_SCHEDULING)
			{
				var blob = Intent.Extras;
			}

            InitializeLanguage();
			InitializeServices();
			await InitializeAppContext(true);

			// Copies the activity-owned services into AppContext, which InitializeNavigation and
			// Start read through AppContext.Instance.
			AppContext.Instance.NavigationManager = ServiceManager.GetService<INavigationManager>(this);
			AppContext.Instance.LogService = ServiceManager.GetService<ILogService>(this);
			AppContext.Instance.TranslatorService = ServiceManager.GetService<GALVEFEN.MobileFramework.ITranslatorService>(this);
            AppContext.Instance.AssetService = ServiceManager.GetService<IAssetManagerService>(this);
            AppContext.Instance.ApplicationUtils = ServiceManager.GetService<IApplicationUtils>(this);

			if (AppContext.Instance.LoggedUser != null)
				Console.WriteLine("LOGGED_USER: " + AppContext.Instance.LoggedUser.BravedorUserID);

			InitializeViewModels();
			// The handler removes itself on its first call, so it fires at most once for each
			// subscription made here.
			AppContext.Instance.OnUserLogged += OnUserLogged;

			InitializeNavigation();
			
			await Start(bundle);
        }

        /// <summary>
        /// Unsubscribes before doing anything else, even when isLogged is false. The DRS list
        /// request and the token upload are awaited in order, and each needs LoggedUser to be set.
        /// </summary>
        private async void OnUserLogged (object sender, bool isLogged)
		{
			AppContext.Instance.OnUserLogged -= OnUserLogged;

			if (FirebaseInitialized && isLogged)
			{
				if (FirebaseInstanceId.Instance.Token != null)
				{
					Console.WriteLine("FIREBASE_TOKEN: " + FirebaseInstanceId.Instance.Token);
					await DRS.GetAvailableDRSByUserCountry(AppContext.Instance.LoggedUser.BravedorUserID);
					await DRS.PutToken(AppContext.Instance.LoggedUser.BravedorUserID, FirebaseInstanceId.Instance.Token, DRS.DRSDeviceType.Android);
				}
            }
		}

		/// <summary>
		/// Disconnects the machine if it is connected, then removes only the services registered
		/// with this activity as owner.
		/// </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();

			var machineManager = AppContext.Instance.MachineManager;
			if (machineManager.IsConnected)
				machineManager.DisconnectAsync();

			ServiceManager.RemoveAllServices(this);
		}

		/// <summary>
		/// A subscriber can set CallDefault to false to stop the activity being moved to the
		/// background after it handles back.
		/// </summary>
		public event EventHandler<BackPressedEventArgs> BackPressed;
		/// <summary>
		/// Trace on "Recipes" with no subscriber and no dialog open: the block flag is false, the
		/// app navigates to a fresh Recipes page, and then the task is moved to the back. On
		/// "MachineStatus", the block flag is true, so the same navigation happens but the activity
		/// stays in front.
		/// </summary>
		public override void OnBackPressed()
		{
			var navigationManager = AppContext.Instance.NavigationManager;

			// blocco back button per pagine come login e lista machine
			var blockBackbutton = DisableBackPressed().Result;

			// permetto al chiamante di gestire il comportamento del back
			var callDefaultHandler = true;
			var eventHandler = BackPressed;
			if (eventHandler != null && !blockBackbutton)
			{
				var e = new BackPressedEventArgs();
				eventHandler(this, e);
				callDefaultHandler = e.CallDefault;
			}
			else if (navigationManager.IsSomeDialogsOpen())//base original implementation
			{
				navigationManager.CloseAllDialogs();
			}
			else
			{
				// non ritorniamo alla rootpage. 
				navigationManager.NavigateTo<TabRecipesViewModel>("Recipes", new TabRecipesViewModel());
			}

			if (callDefaultHandler && !blockBackbutton)
			{
				MoveTaskToBack(false);
			}
		}

		/// <summary>
		/// Reads the name of the page currently shown. It returns false for the five listed names
		/// and true for any other page.
		/// </summary>
		private async Task<bool> DisableBackPressed()
		{
			var currentPageFragment = AppContext.Instance.NavigationManager.PresentPage.Name;

			if (currentPageFragment == "Login" || currentPageFragment == "LoginSignup" || currentPageFragment == "Recipes" || currentPageFragment == "Terms" || currentPageFragment == "Recipe")
				return false;
			else
				return true;
		}

		/// <summary>
		/// Starts an ActionView intent for the parsed URI. Whichever installed app handles that
		/// scheme opens it.
		/// </summary>
		public void NavigateToURL(string url)
		{
			var uri = Android.Net.Uri.Parse(url);
			var intent = new Android.Content.Intent(Android.Content.Intent.ActionView, uri);

			this.StartActivity(intent);
		}

		public void Exit()
		{
		}

		public System.Threading.Tasks.TaskScheduler UiThreadScheduler { get { return null; }}

		/// <summary>
		/// When the fake-address flag is on, it returns a fixed value without touching Bluetooth.
		/// Otherwise it returns the address reported by the SDK-18+ adapter.
		/// </summary>
		public string GetMacAddress()
		{
			if (AppContext.USE_FAKEMACADDRESS) return "BE:EF:BE:EF:BE:42";
			return androidBleAdapter.MACAddress;
		}

		/// <summary>
		/// The request code tags the sign-in activity, so OnActivityResult can tell its result
		/// apart from others.
		/// </summary>
		private const int RC_SIGN_IN = 9000;
		private GoogleApiClient googleApiClient;
		/// <summary>
		/// Stored by DoGoogleSignIn for the result handler and for OnConnectionFailed. A second
		/// sign-in request overwrites the first one's callbacks.
		/// </summary>
		private Action<string, string> authComplete;
		private Action authFailed;

		public FragmentActivity GetFragmentActivity()
		{
			return this;
		}

		public AppPlatform GetPlatform()
		{
			return AppPlatform.Android;
		}
        /// <summary>
        /// Depends on googleApiClient, built by InitGoogleApi during InitializeServices. The result
        /// comes back through OnActivityResult with RC_SIGN_IN.
        /// </summary>
        public void DoGoogleSignIn(Action<string, string> authComplete, Action authFailed)
        {
            this.authComplete = authComplete;
            this.authFailed = authFailed;
            Android.Content.Intent signInIntent = Android.Gms.Auth.Api.Auth.GoogleSignInApi.GetSignInIntent(googleApiClient);
            StartActivityForResult(signInIntent, RC_SIGN_IN);
        }

        /// <summary>
        /// A failure reported before any sign-in request finds authFailed null and does nothing.
        /// </summary>
        public void OnConnectionFailed(ConnectionResult result)
        {
            authFailed?.Invoke();
        }

        /// <summary>
        /// Requests the account email along with the default sign-in. EnableAutoManage connects and
        /// disconnects the client with the activity's lifecycle and sends connection failures it
        /// cannot resolve to this listener.
        /// </summary>
        void InitGoogleApi()
        {
            GoogleSignInOptions gso = new GoogleSignInOptions.Builder(GoogleSignInOptions.DefaultSignIn)
                .RequestEmail()
                .Build();

            googleApiClient = new GoogleApiClient.Builder(this)
                .EnableAutoManage(this, this)
                .AddApi(Auth.GOOGLE_SIGN_IN_API, gso)
                .Build();
        }

        /// <summary>
        /// Only results carrying RC_SIGN_IN are read as Google sign-in results. All others are left
        /// to the base class.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Android.App.Result resultCode,
            Android.Content.Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == RC_SIGN_IN)
            {
                GoogleSignInResult result = Android.Gms.Auth.Api.Auth.GoogleSignInApi.GetSignInResultFromIntent(data);
                handleSignInResult(result);
            }
        }

        /// <summary>
        /// On success, the account email and account id are passed to authComplete. Any other
        /// outcome calls authFailed.
        /// </summary>
        private void handleSignInResult(GoogleSignInResult result)
        {
            if (result.IsSuccess)
            {
                GoogleSignInAccount account = result.SignInAccount;
                authComplete(account.Email, account.Id);
            }
            else
            {
                authFailed();
            }
        }

        /// <summary>
        /// Writes every trace line straight to the console. It keeps no history, so GetTrace always
        /// returns an empty list and LogFullPath is an empty string.
        /// </summary>
        public class AndroidLogService : ILogService
		{
			private bool enableTrace = true;

			public AndroidLogService()
			{}

			public virtual void Dispose()
			{}

			public virtual async Task<bool> Trace(string content)
			{
				Console.WriteLine(content);
                return true;
			}

			/// <summary>
			/// Formats first and then delegates to the single-string overload. For example,
			/// Trace("id {0}", "7") writes "id 7".
			/// </summary>
			public virtual async Task<bool> Trace(string fmt, params string[] args)
			{
				Trace(string.Format(fmt, args));
				return true;
			}

			public virtual async Task<List<string>> GetTrace(DateTime? dateFrom = null, DateTime? dateTo = null)
			{
				return new List<string>();
			}

			public virtual void Clear()
			{}

			public bool EnableTrace
			{
				get { return enableTrace; }
				set { enableTrace = value; }
			}

			public virtual string LogFullPath
			{
				get {
					return "";
				}
			}

		}
	}
}

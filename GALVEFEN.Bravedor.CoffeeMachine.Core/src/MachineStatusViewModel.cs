/*
 * Backs a machine status screen. It exposes connection, Bluetooth and last-coffee state, read live
 * from AppContext.Instance and its MachineManager, along with commands that navigate elsewhere or
 * call the manager. The constructor subscribes to property changes on AppContext, the current
 * DataMachine and the manager, and relays them as change notifications for the bound properties
 * that depend on them. Dispose removes those same handlers. Construction also wires the navigation
 * bar's third right button to the on/off toggle and starts a Bluetooth check that it does not
 * await.
 */
using System;
using System.Windows.Input;
using GALVEFEN.MobileFramework.Services;
using System.Threading.Tasks;

using GALVEFEN.MobileFramework;
using GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public class MachineStatusViewModel : BaseViewModel
	{
		/// <summary>
		/// The IsConnected getter overwrites this field from MachineManager on every read, so the
		/// stored value matters mainly as the backing field handed to ChangeProperty.
		/// </summary>
		bool _IsConnected;
		bool _VisibilityCapsuleError;

		/// <summary>
		/// Read only by CheckBluetooth, and only when Bluetooth is not in the
		/// available-but-disabled state.
		/// </summary>
		bool showPairWarning;

        public Machine Machine
        {
            get
            {
                return AppContext.Instance.DataMachine;
            }
        }

        public string MachineName
        {
            get
            {
                return AppContext.Instance.DataMachine.Name;
            }
        }


        public CoffeeMachineManager MachineManager
		{
			get
			{
                return AppContext.Instance.MachineManager;
			}
		}

        // WARNING use this properties only to update the bindings
		public bool IsConnected
		{
            get
            {
                // Reading refreshes the cached field but raises no notification; bindings learn of
                // changes only through the setter.
                _IsConnected = MachineManager.IsConnected;
                return _IsConnected;
            }
            set
            {
                ChangeProperty(ref _IsConnected, value);
            }
		}

        public bool IsBluetoothEnabled
        {
            get
            {
                // Short-circuit order matters: a null adapter yields false before IsAvailable or
                // IsEnabled is touched.
                return AppContext.Instance.BluetoothAdapter != null && AppContext.Instance.BluetoothAdapter.IsAvailable && AppContext.Instance.BluetoothAdapter.IsEnabled;
            }
        }

        public string LastCoffeeDateText
        {
            get
            {
                return GetLastCoffeeDateText();
            }
        }

        public bool CanSkip
        {
            get
            {
                // Offered only before the first connection has completed: for example,
                // disconnected with IsFirstConnection true gives true, while connected or
                // IsFirstConnection false gives false.
                return (!IsConnected && AppContext.Instance.IsFirstConnection);
            }
        }

        public bool CanRinse
        {
            get
            {
                // True only while connected and the manager reports DecalcificazioneFine;
                // MachineManagerPropertyChanged re-raises it when either of those inputs changes.
                return (IsConnected && AppContext.Instance.MachineManager.Status == MachineState.DecalcificazioneFine);
            }
        }

		/// <summary>
		/// Within this class the flag is only ever cleared, by HideError through
		/// HidePanelErrorCapsule.
		/// </summary>
		public bool VisibilityCapsuleError
		{
			get
			{
				return _VisibilityCapsuleError;
			}
			set
			{
				ChangeProperty(ref _VisibilityCapsuleError, value);
			}
		}

		public ICommand CommandConnect { get; set; }

		public ICommand CommandDecalcify { get; set; }

        public ICommand CommandRinse { get; set; }

        public ICommand CommandQuickBrew { get; set; }

		public ICommand CommandSkip { get; set; }

		public ICommand CommandDisconnect { get; set; }

		public ICommand HidePanelErrorCapsule { get; set; }

		public ICommand CommandToggleOnOff { get; set; }

		public ICommand GoToTroubleshooting { get; set; }

		public ICommand CommandShowManual { get; set; }

		public ICommand CommandWalkthrough { get; set; }

        /// <summary>
        /// Same as the main constructor with showPairWarning false, so CheckBluetooth never shows
        /// the pairing message.
        /// </summary>
        public MachineStatusViewModel() : this(false) { }

        public MachineStatusViewModel(bool showPairWarning) : base(BravedorResources.GetString("NavBar_MachineStatus"), "menu", "menu", new RightButtonsConfig { RightButton3Image = "power_button" }, true)
		{
			_VisibilityCapsuleError = false;

            this.showPairWarning = showPairWarning;

			CommandConnect = CreateCommand(() =>
			{
				Connect();
			});

			CommandDecalcify = CreateCommand(() =>
			{
				Decalcify();
			});

			CommandSkip = CreateCommand(() =>
			{
				Skip();
			});

            CommandQuickBrew = CreateCommand(async () =>
            {
                await QuickBrewAsync();
            });
            
            CommandRinse = CreateCommand(() =>
            {
                Rinse();
            });

			CommandDisconnect = CreateCommand(async () =>
			{
				await Disconnect();
			});

			HidePanelErrorCapsule = CreateCommand(() =>
			{
				HideError();
			});

			CommandToggleOnOff = CreateCommand(async () =>
			{
				await ToggleOnOff();
			});

			GoToTroubleshooting = CreateCommand(async () =>
			{
				await goToTroubleshooting();
			});

			CommandShowManual = CreateCommand(() =>
			{
				ShowManual();
			});

			CommandWalkthrough = CreateCommand(async () =>
			{
				await ShowWalkthrough();
			});

            // Each subscription here holds this view model in the publisher's handler list;
            // Dispose must unsubscribe the same handlers to release it.
            AppContext.Instance.PropertyChanged += AppContextPropertyChanged;

            // DataMachine may be null at this point, in which case no last-coffee updates are
            // relayed from this constructor.
            if (AppContext.Instance.DataMachine != null)
            {
                AppContext.Instance.DataMachine.PropertyChanged += DataMachinePropertyChanged;
            }

            // The power button's visibility is taken from the connection state at construction
            // time.
            NavigationBar.RightButton3Visible = MachineManager.IsConnected;
            NavigationBar.RightButton3Tapped = CommandToggleOnOff;

            MachineManager.PropertyChanged += MachineManagerPropertyChanged;

            // Not awaited: the constructor returns before any dialog appears, and the returned
            // task is discarded.
            CheckBluetooth();
		}

		async Task CheckBluetooth()
        {
            // The two branches are exclusive, so the pairing warning is shown only when Bluetooth
            // is not available-but-disabled.
            if (AppContext.Instance.BluetoothAdapter.IsAvailable && !AppContext.Instance.BluetoothAdapter.IsEnabled)
            {
                await ShowBluetoothWarningAsync();
            }
            else if (showPairWarning)
            {
                await AppContext.Instance.ShowMessageAsync(BravedorResources.GetString("AppleBTDisconnectWarnTitle"), BravedorResources.GetString("AppleBTDisconnectWarnMsg"), "OK");
            }
		}

        private void AppContextPropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A change of Machine makes bindings re-read IsConnected and CanSkip; a change of
            // DataMachine refreshes Machine and MachineName.
            if(e.PropertyName == nameof(AppContext.Instance.Machine))
            {
                NotifyPropertyChanged(nameof(IsConnected));
                NotifyPropertyChanged(nameof(CanSkip));
            }
            else
            if (e.PropertyName == nameof(AppContext.Instance.DataMachine))
            {
                NotifyPropertyChanged(nameof(Machine));
                NotifyPropertyChanged(nameof(MachineName));
            }
        }

        void MachineManagerPropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(MachineManager.IsConnected))
            {
                // Assigning through the setter raises the change notification; CanSkip, which
                // also depends on IsConnected, is not notified here.
                IsConnected = MachineManager.IsConnected;
            }
            // Both the connection state and the status feed CanRinse, so either change re-raises
            // it.
            if (e.PropertyName == nameof(MachineManager.IsConnected) || e.PropertyName == nameof(MachineManager.Status))
                NotifyPropertyChanged(nameof(CanRinse));
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Mirrors the constructor's subscriptions; the DataMachine handler is removed from
            // whichever DataMachine is current when Dispose runs.
            AppContext.Instance.PropertyChanged -= AppContextPropertyChanged;

            if (AppContext.Instance.DataMachine != null)
            {
                AppContext.Instance.DataMachine.PropertyChanged -= DataMachinePropertyChanged;
            }

            MachineManager.PropertyChanged -= MachineManagerPropertyChanged;
        }

		private void DataMachinePropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
		{
            // Only LastCoffeeDate changes are relayed; other machine properties are ignored.
            if (e.PropertyName == nameof(Machine.LastCoffeeDate))
            {
                NotifyPropertyChanged(nameof(LastCoffeeDateText));
            }
		}

        /// <summary>
        /// Returns an empty string when there is no machine or the date is DateTime.MinValue.
        /// Otherwise it picks a resource by age, truncating rather than rounding: 45 s gives the
        /// "now" text, 125 s gives minutes with 2, and 3 h 20 min gives hours with 3. A date in the
        /// future gives a negative span, which is under one minute and so selects "now".
        /// </summary>
        private string GetLastCoffeeDateText()
        {
            var result = "";

            if (Machine != null && Machine.LastCoffeeDate != DateTime.MinValue)
            {
                var diff = DateTime.Now - Machine.LastCoffeeDate;
                if (diff < TimeSpan.FromMinutes(1))
                {
                    result = string.Format(BravedorResources.GetString("Status_LastCoffeNow"));
                }
                else if (diff < TimeSpan.FromHours(1))
                {
                    result = string.Format(BravedorResources.GetString("Status_LastCoffeMinutes"), (int)diff.TotalMinutes);
                }
                else
                {
                    result = string.Format(BravedorResources.GetString("Status_LastCoffeHours"), (int)diff.TotalHours);
                }
            }

            return result;
        }

		private async Task ToggleOnOff()
		{
            // The direction is decided from IsTurnedOn at the moment of the tap.
            if (MachineManager.IsTurnedOn)
            {
                await MachineManager.TurnOffAsync();
            }
            else
            {
                await MachineManager.TurnOnAsync();
            }
		}

		void Connect()
		{
            // Opens the searching flow as machine-triggered with a null second argument; the
            // navigation call is not awaited here.
            var vm = new MachineSearchingViewModel(DRSWorkflowViewModel.WorkflowType.MachineTriggered, null);

			AppContext.Instance.NavigationManager.NavigateModalTo<MachineSearchingViewModel>("MachineSearching", vm);
		}

		void Decalcify()
        {
            AppContext.Instance.NavigationManager.NavigateModalTo("Decalcify");
		}

        void Rinse()
        {
            // Reuses the descaling screen in Rinse mode, passing "MachineStatus" as its third
            // argument.
            var vm = new DescalingViewModel(BravedorResources.GetString("RinsingWarningTitle"), DescalingMode.Rinse, "MachineStatus");
            AppContext.Instance.NavigationManager.NavigateModalTo<DescalingViewModel>("Descaling", vm);
        }

		async Task Disconnect()
		{
            await AppContext.Instance.MachineManager.DisconnectAsync();
		}

		void Skip()
		{
			// The flag is cleared before navigating, so later reads of CanSkip evaluate to false.
			AppContext.Instance.IsFirstConnection = false;
			AppContext.Instance.NavigationManager.NavigateTo("RecipeFeedDetail");
		}

		async Task ShowWalkthrough()
		{
            await AppContext.Instance.NavigationManager.NavigateModalTo<WalkthroughViewModel>("Walkthrough", new WalkthroughViewModel(true));
		}

		void ShowManual()
		{
            var url = BravedorResources.GetString("ManualURL");
            // The service is resolved at call time, and the URL comes from the localized
            // resources.
            ServiceManager.GetService<IApplicationUtils>().NavigateToURL(url);
        }

        void HideError()
		{
			VisibilityCapsuleError = false;
        }

        async Task QuickBrewAsync()
        {
            await AppContext.Instance.NavigationManager.OpenDialog<QuickBrewViewModel>("QuickBrew", new QuickBrewViewModel());
        }

        private async Task ShowBluetoothWarningAsync()
        {
            // The dialog opens one second after the check starts. Any exception while opening it
            // is swallowed, so a failure shows nothing and never reaches the unawaited
            // CheckBluetooth task.
            await Task.Delay(1000);
            
            try
            {
                await AppContext.Instance.NavigationManager.OpenDialog<BluetoothWarningViewModel>("BluetoothWarning", new BluetoothWarningViewModel());
            } 
            catch { }
        }

        /// <summary>
        /// Nothing is awaited here: navigation is started and the method's task completes
        /// immediately.
        /// </summary>
        private async Task goToTroubleshooting()
		{
            AppContext.Instance.NavigationManager.NavigateModalTo("TroubleShooting");
		}
	}
}

/*
 * Holds the app-wide state behind a lazily created singleton: framework services, the Bluetooth
 * adapter, the discovered machines and their stored records, recipes, scheduled recipes and daily
 * cup statistics. Init must run first, because it sets up the services, creates the database
 * object and the machine manager, and builds the standard capsule and recipe-type lists.
 * InitDatabase then uses those lists to load and link the stored tables. Discovery fills Machines
 * through the ecosystem's event, and FindMachine, SelectMachineAsync and the access methods only
 * find machines already in that list. A successful pairing, or SelectMachineAsync, hands a
 * connection to MachineManager, which BrewAsync, the maintenance calls and the pre-brew checks in
 * NavigateModalToBrewAsync all go through. The dialog helpers wrap NavigationManager.OpenDialog
 * with view models built from localized strings.
 */
using GALVEFEN.MobileFramework;
using GALVEFEN.Bravedor.Common;
using GALVEFEN.MobileFramework.Bluetooth;
using GALVEFEN.MobileFramework.Data;
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.MobileFramework.Navigation;
using GALVEFEN.MobileFramework.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    /// <summary>
    /// Derives from BaseObject. Only the properties whose setters call ChangeProperty (Machine,
    /// DataMachine, MachineManager, TodayCupsCount) go through that helper; the others are plain
    /// auto-properties or fields.
    /// </summary>
    public class AppContext : BaseObject
    {
        public bool IsFirstConnection = true;

        #region events

        /// <summary>
        /// Raised only from DispatchUserLogged; Logout raises it with false after the user is
        /// cleared and before the stored user rows are deleted.
        /// </summary>
        public event EventHandler<bool> OnUserLogged;
		#endregion

		#region Singleton
		private static AppContext staticInstance;

		public static AppContext Instance
		{
			get
			{
				// First check skips the lock once the instance exists, so later reads cost only a
				// null test.
				if (staticInstance == null)
				{
					lock (staticLocker)
					{
						// Second check inside the lock stops two threads that both passed the
						// first check from each creating an instance.
						if (staticInstance == null)
						{
							staticInstance = new AppContext();
						}
					}
				}
				return staticInstance;
			}
		}

        private static object staticLocker = new object();

        #endregion

        public const string SampleText = "Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua.";

        #region Debug

        public static bool USE_FAKEMACADDRESS = false;
        public static bool USE_LOGIN = true;
        public static bool USE_AUTOCONNECT = true;
        public static bool SIMULATE_SCHEDULING = false;
        public static bool USE_TEST_VIEW = false;

		#endregion

        #region Props

        private int tabToShow;

        public int TabToShow {
            get => tabToShow;
            set
            {
                // An equal value returns early; unlike Machine or TodayCupsCount, this setter does
                // not call ChangeProperty.
                if (tabToShow == value) return;
                tabToShow = value;
            }
        }

        /// <summary>
        /// Evaluated on every read: the current local time formatted with the current culture.
        /// </summary>
        public string Time => DateTime.Now.ToString();

		public User LoggedUser { get; set; }

		public IBleAdapter BluetoothAdapter { get; set; }

		public CoffeeMachineEcosystem EcoSystem { get; set; }

        public List<ICoffeeMachine> Machines { get; set; }

        /// <summary>
        /// Filled from the localized resources when the object is built, and read again in Init so
        /// the values match the resource lookup at that time.
        /// </summary>
        public string CapsuleInfoText = BravedorResources.GetString( "CapsuleInfoText");
        public string CoffeeInfoText = BravedorResources.GetString("CoffeeInfoText");
        public string MilkInfoText = BravedorResources.GetString("MilkInfoText");
        public string WaterInfoText = BravedorResources.GetString("WaterInfoText");
        public string TemperatureInfoText = BravedorResources.GetString("TemperatureInfoText");
        public string PairingFailureInfoText = BravedorResources.GetString("PairingFailureInfoText");

        /// <summary>
        /// The backing field is static, so every AppContext object shares the selected machine,
        /// while _DataMachine is per object.
        /// </summary>
        static ICoffeeMachine _Machine;
		/// <summary>
		/// Null means no machine is selected; SelectMachineAsync(null) sets it so, and Init checks
		/// it to decide whether to build a manager.
		/// </summary>
		public ICoffeeMachine Machine
		{
			get => _Machine;
			set => ChangeProperty(ref _Machine, value);
		}

		Machine _DataMachine;
		/// <summary>
		/// The stored record of the selected machine; after SelectMachineAsync(null) it is a new,
		/// unsaved Machine named from a resource string.
		/// </summary>
		public Machine DataMachine
		{
			get => _DataMachine;
			set => ChangeProperty(ref _DataMachine, value);
		}

		static CoffeeMachineManager _MachineManager;
		/// <summary>
		/// Created in Init only when Machine is null; also a static backing field shared by all
		/// AppContext objects.
		/// </summary>
		public CoffeeMachineManager MachineManager
		{
			get => _MachineManager;
			set => ChangeProperty(ref _MachineManager, value);
		}

		public INavigationManager NavigationManager { get; set; }

        public List<Machine> DataMachines { get; set; }

		public ILogService LogService { get; set; }

		public ITranslatorService TranslatorService { get; set; }

		public IAssetManagerService AssetService { get; set; }

		public Stream TableQuestionTroubleShooting { get; set; }

		/// <summary>
		/// Taken from the source created in Init and passed to the CoffeeMachineManager built
		/// there.
		/// </summary>
		public CancellationToken CancellationToken { get; set; }

        public IDatabase Database { get; set; }

        public List<RecipeType> RecipeTypes { get; set; }

        public List<Capsule> Capsules { get; set; }

        public List<Recipe> Recipes { get; set; }

        public List<RecipeScheduled> RecipesScheduled { get; set; }

        public List<DialogShow> ListDialogShow { get; set; }

        /// <summary>
        /// Built in Init from a troubleshooting CSV chosen by the current culture.
        /// </summary>
        public List<TroubleShootingViewModelItem> ListQuestionCsv { get; set; }

        /// <summary>
        /// Sum of CupsCoffee and CupsBrewed for today's UTC date, loaded by SetTodayCupsCount and
        /// raised by IncreaseUserStats.
        /// </summary>
        private int _TodayCupsCount = 0;

        public int TodayCupsCount
        {
            get => _TodayCupsCount;
            set => ChangeProperty(ref _TodayCupsCount, value);
        }

        public IApplicationUtils ApplicationUtils { get; set; }

		private CancellationTokenSource cancellationTokenSource { get; set; }

        #endregion
        
        #region Public methods

        public void DispatchUserLogged(Boolean isLogged)
		{
			OnUserLogged?.Invoke(this, isLogged);
		}

		/// <summary>
		/// Order matters: services first, then the question list (which needs AssetService), then
		/// the adapter, ecosystem and manager, and finally the placeholder machine selection, which
		/// needs MachineManager.
		/// </summary>
		public async Task Init(IBleAdapter adapter, ILogService logService, IApplicationUtils appUtils)
		{
            NavigationManager = ServiceManager.GetService<INavigationManager>();
            TranslatorService = ServiceManager.GetService<ITranslatorService>();
            var factory = ServiceManager.GetService<IDatabaseFactoryService>();
            Database = factory.CreateInstance();
            AssetService = ServiceManager.GetService<IAssetManagerService>();

            // AssetService must already be set on the line above, because the question file is
            // read through it.
            ListQuestionCsv = initListGeneralQuestionCsv();
            
            BluetoothAdapter = adapter;
			LogService = logService;
            ApplicationUtils = appUtils;

            //soo make it reloadable
            CapsuleInfoText = BravedorResources.GetString("CapsuleInfoText");
            CoffeeInfoText = BravedorResources.GetString("CoffeeInfoText");
            MilkInfoText = BravedorResources.GetString("MilkInfoText");
            WaterInfoText = BravedorResources.GetString("WaterInfoText");
            TemperatureInfoText = BravedorResources.GetString("TemperatureInfoText");
            PairingFailureInfoText = BravedorResources.GetString("PairingFailureInfoText");

            // A new source is created on each Init; its token reaches the manager only when a new
            // manager is built below.
            cancellationTokenSource = new CancellationTokenSource();
            CancellationToken = cancellationTokenSource.Token;

			// The adapter is initialised before the ecosystem is built on top of it.
			BluetoothAdapter.Init(logService);

            EcoSystem = new CoffeeMachineEcosystem(BluetoothAdapter, logService);

            Machines = new List<ICoffeeMachine>();

			// A new manager is built only when no machine is selected; otherwise the existing
			// MachineManager is kept.
			if( Machine == null )
				MachineManager = new CoffeeMachineManager(CancellationToken);

			// On every disconnect the handler falls back to the placeholder machine through
			// SelectMachineAsync(null).
			MachineManager.Disconnected += MachineManagerDisconnected;

			DataMachines = new List<Machine>();

			// Capsules must exist before the recipe types, which are built from them; InitDatabase
			// later links recipes to both lists.
			Capsules = Capsule.GetStandardCapsules();
			RecipeTypes = RecipeType.GetStandardRecipeTypes(Capsules);

            // Sets a placeholder DataMachine and clears the manager's connection, so views have a
            // machine record before any discovery.
            if( Machine == null )
				await SelectMachineAsync(null);
		}

        /// <summary>
        /// The file name comes from the culture's string form: a culture text of it gives
        /// troubleshooting-it.csv. The stream is handed to Utils.getTroubleshootingQuestions to
        /// build the list.
        /// </summary>
        public List<TroubleShootingViewModelItem> initListGeneralQuestionCsv()
        {
            var culture = BravedorResources.GetCulture();
            var namecsv = String.Format("troubleshooting-{0}.csv", culture );
            var stream = AssetService.AssetFileFromName(namecsv);
            return Utils.getTroubleshootingQuestions(stream);
        }

		/// <summary>
		/// Needs Init to have run, since it uses Database, LogService, RecipeTypes and Capsules.
		/// Any exception is logged with its message and false is returned, so the collections after
		/// the failing step keep their earlier values.
		/// </summary>
		public async Task<Boolean> InitDatabase()
		{
			try
			{
				// 1. Create tables.
				await Database.OpenAsync("BravedorCoffeeMachine");
				// Every table is created before any is read; the later TableAsync calls and
				// SetTodayCupsCount depend on it.
				await UpdateDatabaseSchema(Database);

				Recipes = (await Database.TableAsync<Recipe>()).ToList();
				// Links each loaded recipe to the type and capsule objects built in Init.
				Recipe.SetRelatedObjects(Recipes, RecipeTypes, Capsules);
				// An empty table is seeded with the standard recipes, which SaveRecipesAsync then
				// writes out.
				if (!Recipes.Any())
				{
					Recipes = Recipe.GetStandardRecipes(RecipeTypes, Capsules);
					await SaveRecipesAsync();
				}
				// Raised whether the recipes were loaded or seeded.
				OnRecipesChanged();

				// Replaces the empty list from Init; AddMachine and FindDataMachine match
				// discovered machines against it by address.
				DataMachines = (await Database.TableAsync<Machine>()).ToList();

				RecipesScheduled = (await Database.TableAsync<RecipeScheduled>()).ToList();

				LoggedUser = await User.GetAsync(Database);
                // Reads today's DayStats row, so it must come after the schema step.
                await SetTodayCupsCount();

                ListDialogShow = (await Database.TableAsync<DialogShow>()).ToList();

                return true;
			}
			catch (Exception x)
			{
				LogService.Trace("AppContext: exception [{0}]", x.Message);
			}
			return false;
		}

		/// <summary>
		/// Clears the user, disconnects only if connected, notifies listeners, removes all stored
		/// User rows and then navigates to the Login page, in that order.
		/// </summary>
		public async Task Logout()
		{
			LoggedUser = null;
			if (MachineManager.IsConnected)
				await MachineManager.DisconnectAsync();

			DispatchUserLogged(false);
			await DataObject<User>.DeleteAllAsync(Database);
			await NavigationManager.NavigateTo("Login");
		}

		#endregion

		#region Private methods
		private User GetFakeLoggedUser()
		{
			return new User()
			{
				UserID = 0,
				BravedorUserID = "00000000000-00000000-0000-0000-0000-000000000000",
				GivenName = "test",
				FamilyName = "user",
				FullName = "test user",
				BravedorNickname = "test user8",
				Mail = "test.user@mail.example",
				Country = "IT",
				IsLogged = true,
			};
		}

        private void loadQuestionSTroubleShooting()
        {
        }

        /// <summary>
        /// Must return void to match the event signature; the null path only resets the selection
        /// and opens no connection.
        /// </summary>
        private async void MachineManagerDisconnected(object sender, EventArgs e)
		{
			await SelectMachineAsync(null);
		}

		/// <summary>
		/// Runs on every InitDatabase call, one CreateTableAsync per stored type, before any table
		/// is read.
		/// </summary>
		async Task UpdateDatabaseSchema(IDatabase db)
		{
			await DataObject<Machine>.CreateTableAsync(db);
            await DataObject<KnownMachine>.CreateTableAsync(db);
			await DataObject<Recipe>.CreateTableAsync(db);
			await DataObject<User>.CreateTableAsync(db);
			await DataObject<DayStats>.CreateTableAsync(db);
			await DataObject<RecipeScheduled>.CreateTableAsync(db);
			await DataObject<DialogShow>.CreateTableAsync(db);
            await DataObject<AppSettings>.CreateTableAsync(db);
            await DataObject<Registration>.CreateTableAsync(db);
            await DataObject<LastPageVisited>.CreateTableAsync(db);

        }

		/// <summary>
		/// A null record resets to the placeholder and detaches the manager. Otherwise the machine
		/// must already be in Machines, matched by MachineID against its address, and a new
		/// connection is then opened through the manager.
		/// </summary>
		public async Task SelectMachineAsync(Machine dataMachine)
		{
			if (dataMachine == null)
			{
				DataMachine = new Machine()
				{
					Name = BravedorResources.GetString("BravedorMachineName")
				};
				Machine = null;
				MachineManager.SetConnection(null);
				return;
			}
			// Machine is assigned before the check, so a miss leaves Machine null while
			// DataMachine keeps its previous value.
			Machine = FindMachine(dataMachine.MachineID);
			if (Machine == null)
				throw new Exception(BravedorResources.GetString("Error_MachineNotAvailable"));

			DataMachine = dataMachine;

			// A new connection is made on each call and handed to the manager before ConnectAsync.
			var connection = Machine.CreateConnection();

            MachineManager.SetConnection(connection);
			await MachineManager.ConnectAsync();
		}

		/// <summary>
		/// Resolves the stored record to a discovered machine by MachineID and throws the localized
		/// not-available error when none matches.
		/// </summary>
		public async Task<Boolean> CheckAccessMachineAsync(Machine dataMachine, CancellationToken token, TimeSpan timeout)
		{
			var cm = FindMachine(dataMachine.MachineID);
			if (cm == null)
				throw new Exception(BravedorResources.GetString("Error_MachineNotAvailable"));
			return await CheckAccessMachineAsync(cm, token, timeout);
		}

		/// <summary>
		/// Opens a separate connection only to ask whether this phone's MAC address is authorised.
		/// The connection is closed afterwards whether the result is true or false, and also on an
		/// exception, which is rethrown.
		/// </summary>
		public async Task<Boolean> CheckAccessMachineAsync(ICoffeeMachine machine, CancellationToken token, TimeSpan timeout)
		{
			var macAddress = ApplicationUtils.GetMacAddress();
			var connection = machine.CreateConnection();

			Boolean res;
			try
			{
				res = await connection.CheckAuthorizeConnectionAsync(token, timeout, macAddress);
			}
			catch (Exception)
			{
				await connection.DisconnectAsync();
				throw;
			}
			await connection.DisconnectAsync();
			return res;
		}

		/// <summary>
		/// Same lookup as CheckAccessMachineAsync, then delegates to the overload that pairs.
		/// </summary>
		public async Task<Boolean> AccessMachineAsync(Machine dataMachine, CancellationToken token, TimeSpan timeout)
		{
			var cm = FindMachine(dataMachine.MachineID);
			if (cm == null)
				throw new Exception(BravedorResources.GetString("Error_MachineNotAvailable"));
			return await AccessMachineAsync(cm, token, timeout);
		}


		/// <summary>
		/// Returns true only if pairing and the data update both succeed, and only then does the
		/// connection stay open. A failed pairing or a failed update disconnects and returns false.
		/// An exception while pairing disconnects and rethrows.
		/// </summary>
		public async Task<Boolean> AccessMachineAsync(ICoffeeMachine machine, CancellationToken token, TimeSpan timeout)
		{
			var macAddress = ApplicationUtils.GetMacAddress();
			var connection = machine.CreateConnection();
			try
			{
				if (await connection.PairAsync(token, timeout, macAddress))
				{
					try
					{
						// On success this connection becomes MachineManager's active one, which is
						// why the true path returns without disconnecting; an exception here is
						// caught and ends in the disconnect and false below.
						await UpdataDataMachine(machine, connection);
						return true;
					}
					catch (Exception)
					{
					}
				}
			}
			catch (Exception)
			{
				//lo lascio disconnesso perche'
                //non riesce a connettersi nemmeno per un secondo tentativo
                await connection.DisconnectAsync();
				throw;
			}
			await connection.DisconnectAsync();
			return false;
		}

		/// <summary>
		/// Finds or creates the record, reads the firmware and serial parameters one at a time over
		/// the given connection, saves the record and only then makes this machine the selected
		/// one.
		/// </summary>
		async Task UpdataDataMachine(ICoffeeMachine machine, ICoffeeMachineConnection connection)
		{
			var dataMachine = await FindDataMachine(machine);

			var p200 = await connection.ReadParameterAsync(ProtocolParameter.P200);
			var p201 = await connection.ReadParameterAsync(ProtocolParameter.P201);
			var p202 = await connection.ReadParameterAsync(ProtocolParameter.P202);
			var p203 = await connection.ReadParameterAsync(ProtocolParameter.P203);
			var p204 = await connection.ReadParameterAsync(ProtocolParameter.P204);

			// Example: P200 = 1, P204 = 2, P201 = 3, P202 = 4, P203 = 5 gives "1.2 - 3/4/5".
			dataMachine.FirmwareInfo = p200 + "." + p204 + " - " + p201 + "/" + p202 + "/" + p203;

			var p210 = await connection.ReadParameterAsync(ProtocolParameter.P210);
			var p211 = await connection.ReadParameterAsync(ProtocolParameter.P211);
			var p212 = await connection.ReadParameterAsync(ProtocolParameter.P212);
			var p213 = await connection.ReadParameterAsync(ProtocolParameter.P213);

            // MOCK SERIAL NUMBER
            if (p210 == 0 && p211 == 0 && p212 == 0 && p213 == 0)
            {
                p210 = 0x41424C45u; // ABLE
                p211 = 0x5641494Cu; // VAIL
                p212 = 0x4F542041u; // OT A
                p213 = 0x534E204Eu; // SN N
            }
            
            // Each 32-bit word is split into four bytes, most significant first: c3..c0 from P210,
            // c7..c4 from P211, cb..c8 from P212 and cf..cc from P213. Example: P210 = 0x00000031
            // gives c3 = c2 = c1 = 0 and c0 = 0x31.
            var c3 = (Byte)((p210 >> 24) & 0xFF);
            var c2 = (Byte)((p210 >> 16) & 0xFF);
            var c1 = (Byte)((p210 >> 8) & 0xFF);
            var c0 = (Byte)((p210 >> 0) & 0xFF);
            var c7 = (Byte)((p211 >> 24) & 0xFF);
            var c6 = (Byte)((p211 >> 16) & 0xFF);
            var c5 = (Byte)((p211 >> 8) & 0xFF);
            var c4 = (Byte)((p211 >> 0) & 0xFF);
            var cb = (Byte)((p212 >> 24) & 0xFF);
            var ca = (Byte)((p212 >> 16) & 0xFF);
            var c9 = (Byte)((p212 >> 8) & 0xFF);
            var c8 = (Byte)((p212 >> 0) & 0xFF);
            var cf = (Byte)((p213 >> 24) & 0xFF);
            var ce = (Byte)((p213 >> 16) & 0xFF);
            var cd = (Byte)((p213 >> 8) & 0xFF);
            var cc = (Byte)((p213 >> 0) & 0xFF);

            // A zero byte becomes the character '0', so in the example above c3, c2 and c1 turn
            // into '0' and the last four characters read "0001".
            if (c3 == 0) c3 = (Byte) '0';
            if (c2 == 0) c2 = (Byte) '0';
            if (c1 == 0) c1 = (Byte) '0';
            if (c0 == 0) c0 = (Byte) '0';
            if (cb == 0) cb = (Byte) '0';
            if (ca == 0) ca = (Byte) '0';
            if (c9 == 0) c9 = (Byte) '0';
            if (c8 == 0) c8 = (Byte) '0';
            if (c7 == 0) c7 = (Byte) '0';
            if (c6 == 0) c6 = (Byte) '0';
            if (c5 == 0) c5 = (Byte) '0';
            if (c4 == 0) c4 = (Byte) '0';
            if (cf == 0) cf = (Byte) '0';
            if (ce == 0) ce = (Byte) '0';
            if (cd == 0) cd = (Byte) '0';
            if (cc == 0) cc = (Byte) '0';

            // Sixteen characters, each byte taken as a character code. P213 comes first and P210
            // last, each word most significant byte first.
            dataMachine.SerialNumber = $"{(Char)cf}{(Char)ce}{(Char)cd}{(Char)cc}{(Char)cb}{(Char)ca}{(Char)c9}{(Char)c8}{(Char)c7}{(Char)c6}{(Char)c5}{(Char)c4}{(Char)c3}{(Char)c2}{(Char)c1}{(Char)c0}";

            // Saved before the selection changes, so a failed write leaves the previous Machine
            // and DataMachine in place.
            await dataMachine.UpdateAsync(Database);

            // The connection becomes the manager's active one directly; ConnectAsync is not called
            // on this path.
            Machine = machine;
            DataMachine = dataMachine;
            MachineManager.SetActiveConnection(connection);
		}

		/// <summary>
		/// Clearing Machines means FindMachine finds nothing until machines are rediscovered. The
		/// handler is attached before StartDiscover so early events are not lost. Each call should
		/// be paired with StopDiscover, which detaches it.
		/// </summary>
		public async Task StartDiscoverAsync()
		{
			Machines.Clear();
			if (EcoSystem.IsAvailable)
			{
				await EcoSystem.OpenAsync();
			}

			EcoSystem.CoffeeMachineDiscovered += HandleCoffeeMachineDiscovered;
			if (EcoSystem.IsAvailable)
			{
				EcoSystem.StartDiscover();
			}
			else
			{
				// Without an available ecosystem, a simulator machine is added instead of
				// scanning.
				EcoSystem.AddSimulatorMachine();
			}
		}

		/// <summary>
		/// Machines.Add runs before the first await, so the caller's duplicate check sees the new
		/// entry at once. A stored record is created and inserted only when no record has this
		/// address.
		/// </summary>
		async Task AddMachine(ICoffeeMachine machine)
		{
			Machines.Add(machine);
			var dataMachine = DataMachines.FirstOrDefault(x => x.MachineID == machine.Address);
			if (dataMachine == null)
			{
				dataMachine = new Machine()
				{
					MachineID = machine.Address,
					Name = machine.Name,
					OriginalName = machine.Name,
				};
				DataMachines.Add(dataMachine);
				await dataMachine.InsertAsync(Database);
			}
		}

		/// <summary>
		/// Events for an address already in Machines are dropped, so each machine is listed once
		/// per discovery run.
		/// </summary>
		async void HandleCoffeeMachineDiscovered(Object sender, CoffeeMachineDiscoveredEventArgs e)
		{
			if (Machines.All(x => x.Address != e.CoffeeMachine.Address))
			{
				await AddMachine(e.CoffeeMachine);
			}
		}

		public void StopDiscover()
		{
			if (EcoSystem.IsAvailable)
			{
				EcoSystem.StopDiscover();
			}
			// Detached even when the ecosystem is unavailable, matching the unconditional attach
			// in StartDiscoverAsync.
			EcoSystem.CoffeeMachineDiscovered -= HandleCoffeeMachineDiscovered;
		}

		/// <summary>
		/// Exact, case-sensitive address match; returns null when the machine has not been
		/// discovered.
		/// </summary>
		public ICoffeeMachine FindMachine(string address)
		{
			return Machines.FirstOrDefault(x => x.Address == address);
		}

		/// <summary>
		/// Returns the cached record for this address, or creates one from the machine's name, adds
		/// it to DataMachines and inserts it.
		/// </summary>
		public async Task<Machine> FindDataMachine(ICoffeeMachine machine)
		{
			var dataMachine = DataMachines.FirstOrDefault(x => x.MachineID == machine.Address);
			if (dataMachine == null)
			{
				dataMachine = new Machine();
				dataMachine.MachineID = machine.Address;
				dataMachine.Name = machine.Name;
				dataMachine.OriginalName = machine.Name;
				DataMachines.Add(dataMachine);
				await dataMachine.InsertAsync(Database);
			}
			return dataMachine;
		}

        /// <summary>
        /// Fills the brew parameters, brews through the manager, then updates the machine record,
        /// the recipe and the day statistics. If the brew call throws, none of the records change.
        /// </summary>
        public async Task BrewAsync(Recipe recipe, CancellationToken token)
        {
			var coffeeMachineBrewParams = new CoffeeMachineBrewParams();
			GetBrewParameters(recipe, 
				out coffeeMachineBrewParams.CoffeeQty,
				out coffeeMachineBrewParams.MilkQty,
				out coffeeMachineBrewParams.Temperature,
				out coffeeMachineBrewParams.WaterQty);

			await MachineManager.BrewAsync((int)recipe.RecipeType.RecipeTypeID, coffeeMachineBrewParams, token);
			// The machine record stores local time, while the recipe below stores UTC.
			DataMachine.LastCoffeeDate = DateTime.Now;
			DataMachine.LastCoffeeDescription = recipe.Name;
			await DataMachine.UpdateAsync(Database);

			recipe.LastBrewingTime = DateTime.UtcNow;
			await recipe.UpdateAsync(Database);

			// Failures in the statistics step are swallowed inside IncreaseUserStats and do not
			// fail the brew.
			await IncreaseUserStats(DateTime.UtcNow, recipe.RecipeTypeID);
		}

		/// <summary>
		/// Quantities are the recipe values times 10 and the temperature is passed unscaled;
		/// anything the recipe type does not require is 0. Example: coffee value 4 and temperature
		/// value 2 give CoffeeQty 40 and Temperature 2.
		/// </summary>
		private void GetBrewParameters(Recipe recipe, out uint coffeeQty, out uint milkQty, out uint temperatureValue, out uint waterQty)
		{
			if (recipe.RecipeType.RequiresCoffee)
				coffeeQty = recipe.GetCoffeeQuantityValue() * 10;
			else
				coffeeQty = 0;
			
			
			
			if (recipe.RecipeType.RequiresMilk)
				milkQty = recipe.GetMilkQuantityValue() * 10;
			else
				milkQty = 0;

			if (recipe.RecipeType.RequiresCoffeeTemperature)
				temperatureValue = recipe.GetCoffeeTemperatureValue();
			else
				temperatureValue = 0;
			
			if (recipe.RecipeType.RequiresWater)
				waterQty = recipe.GetWaterQuantityValue() * 10;
			else
				waterQty = 0;
		}

		private async Task<List<KeyValuePair<Int32, UInt32>>> SetBrewParametersAsync(Recipe recipe, CancellationToken token)
		{
			var pars = new List<KeyValuePair<Int32, UInt32>>();
			if (recipe.RecipeType.RequiresCoffee)
			{
				var index = GetCoffeeQuantityParameterIndex(recipe);
				if (index >= 0)
					pars.Add(await SetBrewParameterAsync(index, recipe.GetCoffeeQuantityValue() * 10, token));
			}
			if (recipe.RecipeType.RequiresMilk)
			{
				var index = GetMilkQuantityParameterIndex(recipe);
				if (index >= 0)
					pars.Add(await SetBrewParameterAsync(index, recipe.GetMilkQuantityValue() * 10, token));
			}
			if (recipe.RecipeType.RequiresWater)
			{
				var index = GetWaterQuantityParameterIndex(recipe);
				if (index >= 0)
					pars.Add(await SetBrewParameterAsync(index, recipe.GetWaterQuantityValue() * 10, token));
			}
			return pars;
		}

		public async Task StopBrew()
		{
			await MachineManager.StopBrewAsync();
		}

		/// <summary>
		/// Returns -1 for recipe types with no coffee-quantity parameter; callers skip negative
		/// indexes.
		/// </summary>
		private Int32 GetCoffeeQuantityParameterIndex(Recipe recipe)
		{
			Int32 index = -1;
			switch (recipe.RecipeType.RecipeTypeID)
			{
				case RecipeTypeEnum.Espresso: index = ProtocolParameter.P63; break;
				case RecipeTypeEnum.EspressoLungo: index = ProtocolParameter.P64; break;
				case RecipeTypeEnum.Cappuccino: index = ProtocolParameter.P65; break;
				case RecipeTypeEnum.LatteMacchiato: index = ProtocolParameter.P67; break;
			}
			return index;
		}

		private Int32 GetMilkQuantityParameterIndex(Recipe recipe)
		{
			Int32 index = -1;
			switch (recipe.RecipeType.RecipeTypeID)
			{
				case RecipeTypeEnum.Cappuccino: index = ProtocolParameter.P66; break;
				case RecipeTypeEnum.LatteMacchiato: index = ProtocolParameter.P68; break;
				case RecipeTypeEnum.HotMilk: index = ProtocolParameter.P69; break;
			}
			return index;
		}

		private Int32 GetCoffeeTemperatureParameterIndex(Recipe recipe)
		{
			return ProtocolParameter.P50;
		}

		private Int32 GetWaterQuantityParameterIndex(Recipe recipe)
		{
			return ProtocolParameter.P70;
		}

		/// <summary>
		/// Reads the current value before writing the new one and returns that earlier value with
		/// its index, so RestoreParametersAsync can write it back.
		/// </summary>
		private async Task<KeyValuePair<Int32, UInt32>> SetBrewParameterAsync(Int32 index, UInt32 value, CancellationToken token)
		{
			var writtenValue = await MachineManager.ReadParameterAsync(index, token);
			await MachineManager.WriteParameterAsync(index, value, token);
			return new KeyValuePair<Int32, UInt32>(index, writtenValue);
		}

		private async Task RestoreParametersAsync(List<KeyValuePair<Int32, UInt32>> pars, CancellationToken token)
		{
			foreach (var par in pars)
			{
				await MachineManager.WriteParameterAsync(par.Key, par.Value, token);
			}
		}

		public async Task NavigateModalToBrewAsync(String productID)
		{
			// An unknown ProductID, matched exactly, does nothing.
			var recipe = Recipes.FirstOrDefault(x => x.ProductID == productID);
			if (recipe != null)
				NavigateModalToBrewAsync(recipe);
		}

		public async Task StartDescaling(CancellationToken token)
		{
			await MachineManager.DescalingAsync(token);
		}

		public async Task StartRinse(CancellationToken token)
		{
			await MachineManager.RinseAsync(token);
		}

        /// <summary>
        /// Shows the localized not-connected error overlay and returns false when the manager is
        /// disconnected.
        /// </summary>
        public async Task<bool> IsMachineConnected()
        {
            Boolean result = true;

            if (!MachineManager.IsConnected)
            {
                await ShowErrorAsync(BravedorResources.GetString( "Error_NoMachineConnected"));
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Runs the checks in order, and the first that fails shows its message and stops:
        /// connection, alarms, machine off, head open, milk jug, ready state, then coffee and steam
        /// availability. Only if all pass does it open the brew screen as a modal.
        /// </summary>
        public async Task NavigateModalToBrewAsync(Recipe recipe)
        {
            // Starts true, so the connection check always runs.
            Boolean ok = true;

			// 0. Se la macchina non è connessa non si può erogare
            if (ok)
            {
                ok = await IsMachineConnected();
            }

            if (ok )
            {
                // Any alarm value other than Alarms.Nessuno stops here, with AlarmsDescription
                // inserted into the localized message.
                if (MachineManager.Alarms != Alarms.Nessuno)
                {
                    await ShowErrorAsync(string.Format(BravedorResources.GetString("Error_CannotBrew"), MachineManager.AlarmsDescription));
                    ok = false;
                }
            }

            // 1. Se la macchina è spenta (anche a causa dell’allarme “time out”) devo avvisare
            // l’utente che deve accenderla prima di erogare, 
            // ed offrire il pulsante corrispondente.
            if (ok)
            {
                // Both answers stop this call: choosing to turn on only sends TurnOnAsync, and the
                // user must start the brew again.
                if (MachineManager.Status == MachineState.MacchinaSpenta)
                {
                    if (await ShowQuestionAsync(BravedorResources.GetString("Question_TurnOnMachine"), BravedorResources.GetString("Command_Cancel"), BravedorResources.GetString("Command_Turnon")))
                    {
                        ok = false; // reimpostato per ciclo automatico
                        await MachineManager.TurnOnAsync();
                    }
                    else
                    {
                        ok = false;
                    }
                }
            }

            if (ok)
            {
                if (MachineManager.IsHeadOpen)
                {
                    await ShowErrorAsync(BravedorResources.GetString( "Error_CannotBrewHeadOpen"));
                    ok = false;
                }
            }

            if (ok)
            {
                // Only milk recipes need the jug.
                if (recipe.RecipeType.RequiresMilk && !MachineManager.IsMilBeakPresent)
                {
                    await ShowErrorAsync(BravedorResources.GetString( "Error_CannotBrewNoJug"));
                    ok = false;
                }
            }

            if (ok)
            {
                // MacchinaSpenta was already stopped above, so in practice only Pronta passes this
                // check.
                if (MachineManager.Status != MachineState.Pronta && MachineManager.Status != MachineState.MacchinaSpenta)
                {
                    await ShowErrorAsync(BravedorResources.GetString( "Error_NotReadyToBrew"));
                    ok = false;
                }
            }

            if (ok)
            {
                // Coffee or water recipes need IsCoffeeBrewable; the next check applies
                // IsVaporBrewable to milk recipes.
                if (!MachineManager.IsCoffeeBrewable && (recipe.RecipeType.RequiresCoffee || recipe.RecipeType.RequiresWater))
                {
                    await ShowErrorAsync(BravedorResources.GetString( "Error_NotReadyToBrew"));
                    ok = false;
                }
            }
            
            if (ok)
            {
                if( !MachineManager.IsVaporBrewable && recipe.RecipeType.RequiresMilk )
                {
                    await ShowErrorAsync(BravedorResources.GetString( "Error_NotReadyToBrew"));
                    ok = false;
                }
			}

			// 2. Se invece è accesa, fa partire l’erogazione.
			if (ok)
			{
				// A new view model is built for each brew.
				var vm = new BrewViewModel(recipe);
				await NavigationManager.NavigateModalTo<BrewViewModel>("Brew", vm);
			}
		}

        public async Task ShowMessageAsync(String title, String text, String ctaText)
        {
            var vm = new MessageViewModel(title, text, ctaText);
            await NavigationManager.OpenDialog<MessageViewModel>("Message", vm);
        }

        public async Task ShowMessageAsync(String title, String text)
        {
            // Same as the overload above, with the localized close caption as the button text.
            var vm = new MessageViewModel(title, text, BravedorResources.GetString("Command_Close"));
			await NavigationManager.OpenDialog<MessageViewModel>("Message", vm);
        }

		public async Task ShowDialogInfoAsync(String title, String text, String buttonCaption = "OK")
		{
			var vm = new Core.ViewModels.DialogInfoViewModel(title, text, buttonCaption);
			await NavigationManager.OpenDialog<Core.ViewModels.DialogInfoViewModel>("DialogInfo", vm);
		}
		/// <summary>
		/// An empty caption falls back to the localized Cancel or Confirm text. The view model is
		/// returned after the dialog, so the caller reads the choice from it.
		/// </summary>
		public async Task<DialogConfirmViewModel> ShowDialogConfirmAsync(String title, String text, String cancelButtonCaption = "", String confirmButtonCaption = "")
        {
            var c = cancelButtonCaption != "" ? cancelButtonCaption : BravedorResources.GetString("Command_Cancel");
            var o = confirmButtonCaption != "" ? confirmButtonCaption : BravedorResources.GetString("Command_Confirm");
            var vm = new DialogConfirmViewModel(title, text, c, o);
            return await NavigationManager.OpenDialog<DialogConfirmViewModel>("DialogConfirm", vm);
        }

        public async Task ShowErrorAsync(String text, Boolean showButton = true)
		{
			var vm = new ErrorOverlayViewModel(text,showButton);
			await NavigationManager.OpenDialog<ErrorOverlayViewModel>("ErrorOverlay", vm);
		}

        public async Task<Boolean> ShowQuestionAsync(String text, String cancelText, String okText)
        {
            // The title is empty; the caller gets the IsOk of the view model returned once the
            // dialog closes.
            var vm = new QuestionViewModel(text, cancelText, okText, "");
            return (await NavigationManager.OpenDialog<QuestionViewModel>("Question", vm)).IsOk;
        }
		
        public async Task<Boolean> ShowMilkSpoutQuestionAsync(String title, String text, String cancelText, String okText)
        {
            var vm = new QuestionViewModel(text, cancelText, okText, title);
            // Same as ShowQuestionAsync, but with a title and the MilkSpoutQuestion dialog key.
            return (await NavigationManager.OpenDialog<QuestionViewModel>("MilkSpoutQuestion", vm)).IsOk;
        }

        public async Task<String> ShowEditAsync(String text, String editText, String editHint, String okText)
        {
            var vm = new EditViewModel(text, editText, editHint, BravedorResources.GetString("Command_Cancel"), okText);
            // Returns the edited text only when confirmed, otherwise null.
            if ((await NavigationManager.OpenDialog<EditViewModel>("Edit", vm)).IsOk)
                return vm.EditText;
            return null;
        }

        /// <summary>
        /// Rewrites the whole table: all rows are deleted first, then every recipe in Recipes is
        /// inserted one by one.
        /// </summary>
        public async Task SaveRecipesAsync()
        {
            await DataObject<Recipe>.DeleteAllAsync(Database);
            foreach (var recipe in Recipes)
				await recipe.InsertAsync(Database);
        }

		/// <summary>
		/// Removes the row, then the list entry, then raises RecipesChanged.
		/// </summary>
		public async Task DeleteRecipeAsync(Recipe recipe)
		{
			await recipe.DeleteAsync(AppContext.Instance.Database);
			AppContext.Instance.Recipes.Remove(recipe);
			OnRecipesChanged();
		}
		
		private void OnRecipesChanged()
		{
			RecipesChanged?.Invoke(this, new EventArgs());
		}


        /// <summary>
        /// Unlike DeleteRecipeAsync, no change event is raised here.
        /// </summary>
        public async Task DeleteRecipeScheduledAsync(RecipeScheduled recipeScheduled)
        {
            await recipeScheduled.DeleteAsync(AppContext.Instance.Database);
            AppContext.Instance.RecipesScheduled.Remove(recipeScheduled);
           
        }

        /// <summary>
        /// Get today's cups
        /// </summary>
        /// <returns></returns>
        private async Task SetTodayCupsCount()
        {
            Int32 value = 0;
            // Queries a one-day range, today's UTC date to itself, and takes the first row; no row
            // gives 0. Example: CupsCoffee 3 and CupsBrewed 2 give 5.
            var current = (await GetUserStatsByDay(DateTime.UtcNow.Date, DateTime.UtcNow.Date)).FirstOrDefault();
            if (current != null)
            {
                value = current.CupsCoffee + current.CupsBrewed;
            }
            TodayCupsCount = value;
        }
        

        /// <summary>
        /// Increments cups
        /// </summary>
        /// <param name="recipeType"></param>
        /// <returns></returns>
        public async Task IncreaseUserStats(DateTime dateUTC, RecipeTypeEnum recipeType)
        {
            try
            {
                // Truncating to midnight keeps one DayStats row per UTC day, matching the date
                // range SetTodayCupsCount queries.
                dateUTC = dateUTC.Date;
                var dayStats = await DayStats.GetAsync(Database, dateUTC);
                if (dayStats == null)
                {
                    dayStats = new DayStats();
                    dayStats.Date = dateUTC;
                    // Espresso counts into CupsCoffee and EspressoLungo into CupsBrewed; other
                    // types still insert a row, with both counters left at their defaults.
                    switch (recipeType)
                    {
                        case RecipeTypeEnum.Espresso: dayStats.CupsCoffee = 1; break;
                        case RecipeTypeEnum.EspressoLungo: dayStats.CupsBrewed = 1; break;
                    }
                    await dayStats.InsertAsync(Database);
                }
                else
                {
                    switch (recipeType)
                    {
                        case RecipeTypeEnum.Espresso: dayStats.CupsCoffee++; break;
                        case RecipeTypeEnum.EspressoLungo: dayStats.CupsBrewed++; break;
                    }
                    await dayStats.UpdateAsync(Database);
                }
                // Raised for every recipe type, unlike the stored counters; an exception earlier
                // skips it and is swallowed below.
                TodayCupsCount++;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Get Per Day
        /// </summary>
        /// <param name="fromUTC"></param>
        /// <param name="toUTC"></param>
        /// <returns></returns>
        public async Task<IList<DayStats>> GetUserStatsByDay(DateTime fromUTC, DateTime toUTC)
        {
            // Both bounds are inclusive and rows come back sorted by date, oldest first.
            var query = await (await DataObject<DayStats>.GetQueryAsync(Database)).Where(x => x.Date >= fromUTC && x.Date <= toUTC);
            return query.OrderBy(x => x.Date).ToList();
        }

        /// <summary>
        /// Get Per Week
        /// </summary>
        /// <param name="fromUTC"></param>
        /// <param name="toUTC"></param>
        /// <returns></returns>
        public async Task<IList<DayStats>> GetUserDayStatsByWeek(DateTime fromUTC, DateTime toUTC)
        {
            // Groups by year and the stored WeekNumber, so equal week numbers in different years
            // stay apart. Each result takes the first, earliest date of its group. Example: two
            // days of week 10 with 1 and 2 coffees give one row with CupsCoffee 3.
            var list = await GetUserStatsByDay(fromUTC, toUTC);
            return list
                .GroupBy(dayStats => (dayStats.Date.Year, dayStats.WeekNumber))
                .OrderBy(newGroup => newGroup.Key)
                .Select(newGroup => new DayStats()
                {
                    WeekNumber = newGroup.Key.WeekNumber,
                    Date = newGroup.FirstOrDefault().Date,
                    CupsCoffee = newGroup.Sum(x => x.CupsCoffee),
                    CupsBrewed = newGroup.Sum(x => x.CupsBrewed),
                })
                .ToList();
        }

        /// <summary>
        /// Get Per Month
        /// </summary>
        /// <param name="fromUTC"></param>
        /// <param name="toUTC"></param>
        /// <returns></returns>
        public async Task<IList<DayStats>> GetUserDayStatsByMonth(DateTime fromUTC, DateTime toUTC)
        {
            // Same as the weekly version, keyed by year and the stored Month.
            var list = await GetUserStatsByDay(fromUTC, toUTC);
            return list
                .GroupBy(dayStats => (dayStats.Date.Year, dayStats.Month))
                .OrderBy(newGroup => newGroup.Key)
                .Select(newGroup => new DayStats()
                {
                    Month = newGroup.Key.Month,
                    Date = newGroup.FirstOrDefault().Date,
                    CupsCoffee = newGroup.Sum(x => x.CupsCoffee),
                    CupsBrewed = newGroup.Sum(x => x.CupsBrewed),
                })
                .ToList();
        }

        /// <summary>
        /// Get for all periods
        /// </summary>
        /// <param name="fromUTC"></param>
        /// <param name="toUTC"></param>
        /// <returns></returns>
        public async Task<IList<DayStats>> GetUserDayStatsByAll(DateTime fromUTC, DateTime toUTC)
        {
            // Take(1) makes an empty range return an empty list; otherwise it returns one row with
            // no date set, holding the totals. Example: CupsCoffee values 1, 2 and 3 give 6.
            var list = await GetUserStatsByDay(fromUTC, toUTC);
            var query = list
                .Take(1)
                .Select(dayStats => new DayStats()
                {
                    CupsCoffee = list.Sum(x => x.CupsCoffee),
                    CupsBrewed = list.Sum(x => x.CupsBrewed),
                });
            list = query.ToList();
            return list;
        }

		/// <summary>
		/// Raised after InitDatabase loads the recipes, and by DeleteRecipeAsync and
		/// AddRecipeAsync; UpdateRecipeAsync does not raise it.
		/// </summary>
		public event EventHandler RecipesChanged;
        #endregion

        #region Debug

        /// <summary>
        /// The row is inserted before the list changes, so a failed insert leaves Recipes as it
        /// was.
        /// </summary>
        public async Task AddRecipeAsync(Recipe recipe)
        {
            await recipe.InsertAsync(Database);
            Recipes.Add(recipe);
            OnRecipesChanged();
        }

        /// <summary>
        /// The list entry to replace is found by name, ignoring case; with no match only the
        /// database row is updated.
        /// </summary>
        public async Task UpdateRecipeAsync(Recipe recipe)
        {
            await recipe.UpdateAsync(Database);
            var index = Recipes.FindIndex(r => string.Compare(r.Name, recipe.Name, StringComparison.OrdinalIgnoreCase) == 0);
            if (index >= 0)
                Recipes[index] = recipe;
        }

        #endregion

        #region Dialogs

        /// <summary>
        /// True when DialogShow.HasDialog returns a non-null value for the key in Database.
        /// </summary>
        public async Task<Boolean> HasDialog(String key)
        {
            return await DialogShow.HasDialog(Database, key) != null;
        }

        /// <summary>
        /// Returns true only when the key was not yet recorded; a key already present returns false
        /// and nothing is written.
        /// </summary>
        public async Task<Boolean> SetDialog(IDatabase db, String key)
        {
            if (await HasDialog(key) == false)
            {
                DialogShow.SetDialog(db, key);
                return true;
            }
            return false;
        }

        #endregion

    }
}

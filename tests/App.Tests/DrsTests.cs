// Replenishment (DRS) against the server stand-in. The simulator always reads the serial
// "SN NOT AVAILABLE", so a test that puts it in a place deletes that user's places at the end.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels;
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.MobileFramework.Navigation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using AppContext = GALVEFEN.Bravedor.CoffeeMachine.Core.AppContext;

namespace App.Tests
{
    public class DrsTests
    {
        static readonly string[] Pair = { "wait 4", "tap leftButton", "wait 2", "tap msview_btn_connect", "wait 4", "tap ctl_Machines 1", "wait 17" };
        static readonly string[] ToPlaces = { "tap leftButton", "wait 1", "tap listMenuDrawer 4", "wait 2" };
        static string Base => $"http://127.0.0.1:{AppHost.ServerPort}";

        static string[] Cmd(params string[][] parts) => parts.SelectMany(p => p).ToArray();

        /// <summary>Registers a new user over HTTP; with a data folder, logs it in there and accepts the terms. Returns the user id.</summary>
        static string NewUser(string data = null)
        {
            var logIn = AppHost.LogInNewUser(out var id);
            if (data != null)
                AppHost.Run(data, logIn.Append("wait 9").ToArray());
            return id;
        }

        /// <summary>A DRS call as the user (bearer = user id); returns the JSON answer.</summary>
        static JToken Api(string user, HttpMethod method, string path, object body = null)
        {
            using var http = new HttpClient();
            var m = new HttpRequestMessage(method, path.StartsWith("http") ? path : Base + "/services/api/mobile/" + path);
            m.Headers.Authorization = new AuthenticationHeaderValue("Bearer", user);
            if (body != null) m.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            var text = http.SendAsync(m).Result.Content.ReadAsStringAsync().Result;
            return text.StartsWith("<") ? null : JToken.Parse(text);
        }

        static void DeletePlaces(string user)
        {
            foreach (var l in Api(user, HttpMethod.Get, "location")) Api(user, HttpMethod.Delete, "location/" + l["uuid"]);
        }

        /// <summary>A place with a machine of its own serial, signed up to the first service, with stock (ESPRESSO, LUNGO).</summary>
        static string PlaceWithService(string user, int espresso, int lungo)
        {
            var uuid = (string)Api(user, HttpMethod.Post, "location", new { name = "Home" })["uuid"];
            Api(user, HttpMethod.Post, "location/device", new { serialNumber = "SN-" + Guid.NewGuid().ToString("N"), locationUUID = uuid });
            Api(user, HttpMethod.Get, $"{Base}/services/ui/1/registered?locationUUID={uuid}");
            Api(user, HttpMethod.Put, "stock", new { locationUUID = uuid, forceSet = true, capsuleStatusList = new[] {
                new { capsuleType = new { id = 1, type = "ESPRESSO" }, capsuleCount = espresso }, new { capsuleType = new { id = 2, type = "LUNGO" }, capsuleCount = lungo } } });
            return uuid;
        }

        [Fact]
        public void AfterPairing_AMachineWithoutPlace_IsOfferedAPlaceOrLater()
        {
            var data = AppHost.NewData();
            NewUser(data);
            var output = AppHost.Run(data, Cmd(Pair, new[] { "screen", "tap buttonLater", "wait 2" }));
            Assert.Contains("OnNavigatedTo [DRSMachineTriggeredNoLocation]", output);
            Assert.Contains("bodyText TextView \"Your machine is not in a place yet.\"", output);
            Assert.Contains("buttonStartNow Button \"Start now\"", output);
            Assert.EndsWith("OnNavigatedTo [Recipes]", output.Split('\n').Last(l => l.Contains("OnNavigatedTo")).Trim());
        }

        [Fact]
        public void PlacesAreCreatedFromTheHintsAndByName_AndListed()
        {
            var data = AppHost.NewData();
            var user = NewUser(data);
            try
            {
                var output = AppHost.Run(data, Cmd(Pair, new[] { "tap buttonStartNow", "wait 2", "tap LocationList 0", "wait 5", "screen", "tap leftButton", "wait 2" }, ToPlaces,
                    new[] { "screen", "tap locationList 0", "wait 2", "tap DRSLocationDashboardCommon_Header 0", "tap DRSLocationDashboardCommon_Header 1", "screen",
                        "tap DRSLocationDashboardMyMachinesListItem_DeleteButtonContainer", "wait 1", "tap dialog_ok", "wait 1", "tap dialog_ok", "wait 1", "tap leftButton", "wait 2",
                        "tap buttonAddLocation", "wait 2", "screen", "tap dialog1_createPlaceButton", "wait 2", "type drsCreateAreaPlaceName Office", "tap drsCreateAreaButtonCreate", "wait 5",
                        "tap leftButton", "wait 2" }, ToPlaces, new[] { "screen" }));
                var screens = output.Split("activity com.bravedor.tallato.MainView");
                Assert.Contains("drsItemTitle TextView \"You will sign in to Home Store securely.\"", screens[1]);
                Assert.Contains("[0] placeItemTitle TextView \"Home\"", screens[2]);
                Assert.Contains("[0] placeItemInfo TextView \"Inactive\"", screens[2]);
                Assert.Contains("DRSLocationDashboardMyPlace_Message TextView \"Home\"", screens[3]);
                Assert.Contains("DRSLocationDashboardMyMachinesListItem_Name TextView \"Capsule machine\"", screens[3]);
                Assert.Contains("[0] listItemTitle TextView \"Home\"", screens[4]);
                Assert.Contains("[1] placeItemTitle TextView \"Office\"", screens[5]);
                Assert.Equal(new[] { "Home", "Office" }, Api(user, HttpMethod.Get, "location").Select(l => (string)l["name"]));
            }
            finally { DeletePlaces(user); }
        }

        [Fact]
        public void AServiceIsSignedUpOnItsWebPage_ThenTheStockIsSet()
        {
            var data = AppHost.NewData();
            var user = NewUser(data);
            try
            {
                AppHost.Run(data, Cmd(Pair, new[] { "tap buttonStartNow", "wait 2", "tap LocationList 0", "wait 5" }));
                var uuid = (string)Api(user, HttpMethod.Get, "location")[0]["uuid"];
                var output = AppHost.Run(data, Cmd(Pair, ToPlaces, new[] { "tap locationList 0", "wait 2", "tap DRSLocationDashboard_ButtonAdd", "wait 4", "tap drsList 0", "wait 2",
                    $"web {Base}/services/ui/1/registered?locationUUID={uuid}", "wait 3", "screen", "tap DRSStockView_ButtonYes", "wait 2",
                    "type DRSStockItemListItemTypeQuantity 20", "type DRSStockItemListItemTypeQuantity#1 30", "tap DRSSetStockView_ButtonSave", "wait 1", "tap dialog_ok", "wait 1", "tap dialog_ok", "wait 3",
                    "tap DRSLocationDashboardCommon_Header 1", "tap DRSLocationDashboardCommon_Header 2", "screen" }));
                Assert.Contains($"web view loaded {Base}/services/ui/1/register?locationUUID={uuid}&deviceModelId=MODEL_1&lang=en", output);
                Assert.Contains("[1] DRSStockItemListItemTypeTitle TextView \"LUNGO\"", output);
                var dashboard = output.Split("activity com.bravedor.tallato.MainView").Last();
                Assert.Contains("DRSLocationDashboardMyOrder_Message TextView \"Next order: ESPRESSO in 10 days.\"", dashboard);
                Assert.Contains("DRSLocationDashboardMySettings_ButtonEdit Button \"Edit\"", dashboard);
                // 20 ESPRESSO and 30 LUNGO capsules at two a day
                var orders = Api(user, HttpMethod.Get, "order/" + uuid);
                Assert.Equal(10, (int)orders.First(o => (string)o["capsuleType"]["type"] == "ESPRESSO")["daysToReplenish"]);
                Assert.Equal(15, (int)orders.First(o => (string)o["capsuleType"]["type"] == "LUNGO")["daysToReplenish"]);
            }
            finally { DeletePlaces(user); }
        }

        [Fact]
        public void PushLastOrderDeleted_OpensItsPage_WhichSetsTheStockOfThatOrder()
        {
            var data = AppHost.NewData();
            var user = NewUser(data);
            var uuid = PlaceWithService(user, 20, 20);
            var slot = (int)Api(user, HttpMethod.Get, $"location/{uuid}/slotenabled")[1]["id"];
            Api(user, HttpMethod.Post, "order", new { locationUUID = uuid, slotEnabledId = slot });
            var order = (int)Api(user, HttpMethod.Get, "order/" + uuid).First(o => (string)o["status"] == "ORDERED")["orderId"];
            var push = JsonConvert.SerializeObject(new { NotificationType = "ILLYCLOUD_NOTIFICATION_SECOND_CANCELLATION", LocationName = "Home", LocationUUID = uuid,
                CapsuleType = new { id = 2, type = "LUNGO" }, OrderID = order });
            var output = AppHost.Run(data, "start com.bravedor.tallato.MainView push_data " + push, "wait 5", "screen", "tap UpdateStockNow", "wait 2", "screen");
            var screens = output.Split("activity com.bravedor.tallato.MainView");
            Assert.Contains("messageRichText2 TextView \"The last order of LUNGO was cancelled.\"", screens[1]);
            Assert.Contains("DRSStockView_StockItemList ListView 1 items", screens[2]);
            Assert.Contains("[0] DRSStockItemListItemTypeTitle TextView \"LUNGO\"", screens[2]);
        }

        class Page : IDialog
        {
            object vm;
            public object ViewModelBase { get => vm; set { vm = value; if (vm is DialogViewModelBase d) d.Dismiss += (s, e) => Dismiss?.Invoke(this, e); } }
            public event EventHandler Dismiss;
            public IDialogResult Result => vm as IDialogResult;
            public void OnNavigatedTo(string p, IDictionary<string, string> a) { }
            public void OnNavigatingFrom(string p, IDictionary<string, string> a) { }
            public void OnNavigatedBack(string p, IDictionary<string, string> a) { }
            public void Dispose() { }
        }

        class Nav : NavigationManagerBase, INavigationPageProvider
        {
            public Nav(params string[] pages) { foreach (var p in pages) RegisterPage(p, this); }
            public INavigationPage GetPageBase(string n, IDictionary<string, string> a) => new Page();
            protected override Task OnNavigation(INavigationPage p, bool backward, IDictionary<string, string> a) => Task.CompletedTask;
            protected override Task OnDialogPush(INavigationPage p, IDictionary<string, string> a) => Task.CompletedTask;
            protected override Task OnDialogPop(INavigationPage p, IDictionary<string, string> a) => Task.CompletedTask;
            protected override Task OnContextMenuOpenRequest(INavigationPage p, bool open) => Task.CompletedTask;
            protected override Task OnMenuNavigation(INavigationPage p, IDictionary<string, string> a) => Task.CompletedTask;
            protected override Task OnBarNavigation(INavigationPage p, IDictionary<string, string> a) => Task.CompletedTask;
            protected override Task OnLoaderNavigation(INavigationPage p, IDictionary<string, string> a) => Task.CompletedTask;
            protected override Task OnSetMenuEnabled(bool enabled) => Task.CompletedTask;
            protected override Task OnMenuOpenRequest(bool open) => Task.CompletedTask;
            protected override void OnRegisteringPageProvider(string page, INavigationPageProvider provider) { }
        }

        static async Task<T> Until<T>(Func<T> get) where T : class
        {
            for (int i = 0; i < 100; i++, await Task.Delay(100)) if (get() is T v) return v;
            throw new TimeoutException(typeof(T).Name);
        }

        /// <summary>The view models in this process, as the app's context has them, for the user.</summary>
        static Nav InProcess(string user, params string[] pages)
        {
            Environment.SetEnvironmentVariable("BRAVEDOR_SERVER", Base);
            BravedorResources.SetCulture("en");
            var nav = new Nav(pages);
            AppContext.Instance.NavigationManager = nav;
            AppContext.Instance.LogService = new LogService();
            AppContext.Instance.LoggedUser = new User { BravedorUserID = user };
            return nav;
        }

        // The dashboard hides its Order now button (the view sets it invisible), so its command is driven here.
        [Fact]
        public async Task OrderNow_OrdersTheSlotThatRunsOutFirst()
        {
            var user = NewUser();
            var uuid = PlaceWithService(user, 20, 6);
            var nav = InProcess(user, "DialogConfirm", "DialogInfo", "DRSLocationDashboard");

            var dashboard = new DRSLocationDashboardViewModel("Home", uuid, "DRSReplenishment");
            await Until(() => dashboard.ShowLoader ? null : dashboard.NextOrder);
            dashboard.CommandOrderNow.Execute(null);
            var confirm = await Until(() => nav.CurrentDialog?.ViewModelBase as DialogConfirmViewModel);
            Assert.Equal("Order LUNGO capsules now?", confirm.Message);
            confirm.CommandConfirm.Execute(null);
            var info = await Until(() => nav.CurrentDialog?.ViewModelBase as DialogInfoViewModel);
            Assert.Equal("Order placed", info.Title);

            var ordered = Api(user, HttpMethod.Get, "order/" + uuid).Single(o => (string)o["status"] == "ORDERED");
            Assert.Equal("LUNGO", (string)ordered["capsuleType"]["type"]);
        }

        // Preregistration is the backend's data about a serial (the seed's SN-PRE-000000001 and 2: a machine's serial has 16
        // characters); the simulator's serial has none. The place made for it holds no machine, so a user without a machine in a
        // place gets the rename page, and one with a machine in a place the second-machine page.
        [Fact]
        public async Task APreregisteredMachine_GetsItsPlace_WhichIsRenamed()
        {
            var user = NewUser();
            var nav = InProcess(user, "DRSPreregisteredRenameLocation", "DRSPreregisteredSecondMachineLocation", "DRSStock");
            AppContext.Instance.DataMachine = new Machine { SerialNumber = "SN-PRE-000000001" };

            Assert.True(await new DRSWorkflowViewModel().CheckMachineIsPreregistered(DRSWorkflowViewModel.WorkflowType.MachineTriggered));
            var rename = (DRSPreregisteredRenameLocationViewModel)nav.PresentPage.Page.ViewModelBase;
            rename.CommandSelectLocation.Execute(rename.Items.ElementAt(1));
            var stock = await Until(() => nav.PresentPage.Page.ViewModelBase as DRSStockViewModel);
            Assert.Equal(new[] { "ESPRESSO", "LUNGO" }, stock.Items.Select(i => i.DRSCapsuleType.type));
            var place = Api(user, HttpMethod.Get, "location").Single();
            Assert.Equal(("OFFICE", 1), ((string)place["name"], (int)place["drsId"]));

            var second = NewUser();
            PlaceWithService(second, 1, 1);
            AppContext.Instance.LoggedUser = new User { BravedorUserID = second };
            AppContext.Instance.DataMachine = new Machine { SerialNumber = "SN-PRE-000000002" };
            Assert.True(await new DRSWorkflowViewModel().CheckMachineIsPreregistered(DRSWorkflowViewModel.WorkflowType.MachineTriggered));
            Assert.IsType<DRSPreregisteredSecondMachineLocationViewModel>(nav.PresentPage.Page.ViewModelBase);
        }
    }
}

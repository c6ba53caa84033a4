using System;
using System.Linq;
using Xunit;

namespace App.Tests
{
    public class MachineTests
    {
        internal static readonly string[] ToStatus = { "wait 4", "tap leftButton", "wait 2" };
        internal static readonly string[] Search = { "tap msview_btn_connect", "wait 4" };

        /// <summary>A new device where a registered user has logged in and accepted the terms; returns what that run printed.</summary>
        internal static string LogIn(out string data)
        {
            data = AppHost.NewData();
            return AppHost.Run(data, AppHost.LogInNewUser(out _).Concat(new[] { "wait 9", "screen", "tap leftButton", "wait 2", "screen" }).ToArray());
        }

        internal static string[] Cmd(params string[][] parts) => parts.SelectMany(p => p).ToArray();

        [Fact]
        public void AfterTerms_AutoConnectSkipsTheSimulator_PairsTheY5Machine()
        {
            var output = LogIn(out _);
            Assert.Contains("OnNavigatedTo [AutoConnectMachine]", output);
            Assert.Contains("titleTextView TextView \"Connect\"", output);
            Assert.Contains("Y5 Bravedor: Connected", output);
            Assert.Contains("PairAsync: ok", output);
            Assert.DoesNotContain("Simulator", output);
            Assert.DoesNotContain("exception", output);
        }

        [Fact]
        public void Restart_AutoConnectsTheY5Machine_WhichIsReady()
        {
            LogIn(out var data);
            var output = AppHost.Run(data, "wait 25", "screen");
            Assert.Contains("msview_text_name TextView \"Y5 Bravedor\"", output);
            Assert.Contains("msview_text_connection TextView \"Connected\"", output);
            Assert.Contains("msview_text_status TextView \"Ready\"", output);
        }

        [Fact]
        public void SearchedSimulator_RenamedThroughItsInfoIcon_KeepsTheNameAfterRestart()
        {
            LogIn(out var data);
            var output = AppHost.Run(data, Cmd(ToStatus, Search, new[] { "screen", "tap ctl_InformationButton 1", "wait 1", "type EditViewDialogEdittext Kitchen", "tap EditViewActionOk", "wait 1" }));
            Assert.Contains("[1] ctl_SelectionMachineName TextView \"Simulator\"", output);
            output = AppHost.Run(data, Cmd(ToStatus, Search, new[] { "screen" }));
            Assert.Contains("[1] ctl_SelectionMachineName TextView \"Kitchen\"", output);
        }

        [Fact]
        public void SelectedSimulator_IsPairedAndReady_PowersOffAndOn_Disconnects()
        {
            LogIn(out var data);
            var output = AppHost.Run(data, Cmd(ToStatus, Search, new[] { "tap ctl_Machines 1", "wait 17", "back", "wait 1", "tap leftButton", "tap listMenuDrawer 1", "wait 2", "screen",
                "tap msview_btn_power", "wait 2", "screen", "tap msview_btn_power", "wait 7", "screen", "tap msview_btn_disconnect", "wait 2", "screen" }));
            var screens = output.Split("activity com.bravedor.tallato.MainView");
            Assert.Equal(5, screens.Length);
            Assert.Contains("msview_text_name TextView \"Simulator\"", screens[1]);
            Assert.Contains("msview_text_connection TextView \"Connected\"", screens[1]);
            Assert.Contains("msview_text_status TextView \"Ready\"", screens[1]);
            Assert.Contains("msview_text_status TextView \"Off\"", screens[2]);
            Assert.Contains("msview_text_status TextView \"Ready\"", screens[3]);
            Assert.Contains("msview_text_connection TextView \"Not connected\"", screens[4]);
        }

        [Fact]
        public void BluetoothOff_StatusShowsTheWarning_WhichOpensTheSettings()
        {
            LogIn(out var data);
            var output = AppHost.Run(data, "wait 4", "bluetooth off", "tap leftButton", "wait 2", "screen", "tap ctl_Content", "wait 1");
            Assert.Contains("ctl_EnableButton Button", output);
            Assert.Contains("ctl_Message TextView \"Bluetooth is off.", output);
            Assert.Contains("activity started android.settings.BLUETOOTH_SETTINGS", output);
        }
    }
}

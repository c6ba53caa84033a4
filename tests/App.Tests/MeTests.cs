using System;
using System.Collections.Generic;
using System.Net.Http;
using Xunit;

namespace App.Tests
{
    public class MeTests
    {
        [Fact]
        public void Statistics_FilterButton_ShowsTheSimulatorCounters()
        {
            var mail = Guid.NewGuid().ToString("N") + "@mail.example";
            using (var http = new HttpClient())
                http.PostAsync($"http://127.0.0.1:{AppHost.ServerPort}/sso/bravedor-login/regext/adduser", new FormUrlEncodedContent(new Dictionary<string, string>
                    { ["mail"] = mail, ["password"] = "pw", ["givenName"] = "A", ["familyName"] = "B", ["country"] = "IT" })).Result.EnsureSuccessStatusCode();
            var output = AppHost.Run(AppHost.NewData(), "wait 4", "type username " + mail, "type password pw", "tap container_sign_in", "wait 3",
                "tap termsFirstCheckBox", "tap termsSecondCheckBox", "tap termsNextButton", "wait 2", "tap leftButton", "wait 2",
                "tap msview_btn_connect", "wait 4", "tap ctl_Machines 1", "wait 17", "back", "wait 1",
                "tap leftButton", "tap listMenuDrawer 2", "wait 3", "screen", "tap rightButton3", "wait 3", "screen");
            var screens = output.Split("activity com.bravedor.tallato.MainView");
            Assert.Equal(3, screens.Length);
            Assert.Contains("titleTextView TextView \"My cups\"", screens[1]);
            Assert.Contains("peaktext TextView", screens[1]);
            // Simulator parameters: 150 espressos, 0 brewed; 150*50 + 30*60 + 20*60 + 10*20 + 50*80 ml of water; 7.6 Wh.
            Assert.Contains("titleTextView TextView \"My machine\"", screens[2]);
            Assert.Contains("txtCoffeeDescription TextView \"150 cups\"", screens[2]);
            Assert.Contains("txtBrewedCounter TextView \"0 cups\"", screens[2]);
            Assert.Contains("txtWaterDescription TextView \"14.7 litres\"", screens[2]);
            Assert.Contains("txtPowerDescription TextView \"8 W\"", screens[2]);
            Assert.DoesNotContain("exception on the UI thread", output);
        }
    }
}

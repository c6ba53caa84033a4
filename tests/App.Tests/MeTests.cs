using System;
using System.Linq;
using Xunit;

namespace App.Tests
{
    public class MeTests
    {
        [Fact]
        public void Statistics_FilterButton_ShowsTheSimulatorCounters()
        {
            var output = AppHost.Run(AppHost.NewData(), AppHost.LogInNewUser(out _).Concat(new[] { "wait 2", "tap leftButton", "wait 2",
                "tap msview_btn_connect", "wait 4", "tap ctl_Machines 1", "wait 17", "back", "wait 1",
                "tap leftButton", "tap listMenuDrawer 2", "wait 3", "screen", "tap rightButton3", "wait 3", "screen" }).ToArray());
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

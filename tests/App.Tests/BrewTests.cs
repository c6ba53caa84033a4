using System;
using System.IO;
using System.Linq;
using SQLite;
using Xunit;

namespace App.Tests
{
    /// <summary>Brewing with the simulator paired, from the program's start.</summary>
    public class BrewTests
    {
        /// <summary>Starts the app, searches and pairs the simulator, goes back to the recipes home, then runs the commands; returns the screens printed.</summary>
        static string[] Run(string data, params string[] commands)
        {
            var output = AppHost.Run(data, new[] { "wait 4", "tap leftButton", "wait 2", "tap msview_btn_connect", "wait 4", "tap ctl_Machines 1", "wait 17", "back", "wait 1" }.Concat(commands).ToArray());
            Assert.DoesNotContain("exception on the UI thread", output);
            return output.Split("activity com.bravedor.tallato.MainView").Skip(1).ToArray();
        }

        static T Db<T>(string data, string sql) { using var c = new SQLiteConnection(Path.Combine(data, "Documents", "BravedorCoffeeMachine.db")); return c.ExecuteScalar<T>(sql); }

        [Fact]
        public void BrewRecipe_MachineOffAsksToTurnOn_BrewsToTheEnd_RecordsLastCoffeeAndDayStats()
        {
            var data = AppHost.NewUserDevice(out _);
            var s = Run(data, "tap rightButton3", "wait 2", "tap TextViewBrewNow", "wait 1", "screen", "tap dialog_ok", "wait 7",
                "tap TextViewBrewNow", "wait 2", "screen", "wait 12", "screen");
            Assert.Contains("dialog_content TextView \"The machine is off. Turn it on?\"", s[0]);
            Assert.Contains("txtRecipeName TextView \"Espresso\"", s[1]);
            Assert.Contains("btnStop Button", s[1]);
            Assert.Contains("txtBrewStatus TextView \"Enjoy!\"", s[2]);
            Assert.DoesNotContain("btnStop", s[2]);
            Assert.Equal("Espresso", Db<string>(data, "select LastCoffeeDescription from Machine where LastCoffeeDate is not null"));
            Assert.Equal(1, Db<int>(data, "select count(*) from Recipe where Name = 'Espresso' and LastBrewingTime is not null"));
            Assert.Equal(1, Db<int>(data, "select sum(CupsCoffee) from DayStats"));
        }

        /// <summary>The Y5 machine, auto-connected at the start, brews over the protocol; its own counter shows the cup in My machine.</summary>
        [Fact]
        public void BrewRecipe_OnTheY5Machine_ToTheEnd_ItsCounterMoves()
        {
            var data = AppHost.NewUserDevice(out _);
            var output = AppHost.Run(data, "wait 25", "tap leftButton", "tap listMenuDrawer 0", "wait 2", "tap TextViewBrewNow", "wait 2", "screen", "wait 12", "screen",
                "tap btnGoToHome", "wait 1", "tap leftButton", "tap listMenuDrawer 2", "wait 3", "tap rightButton3", "wait 3", "screen");
            var s = output.Split("activity com.bravedor.tallato.MainView").Skip(1).ToArray();
            Assert.Contains("SendCommandAsync: buffer 0x0A 0x0A 0x75 0x01", output);
            Assert.Contains("btnStop Button", s[0]);
            Assert.Contains("txtBrewStatus TextView \"Enjoy!\"", s[1]);
            Assert.Contains("txtCoffeeDescription TextView \"1 cup\"", s[2]);
        }

        [Fact]
        public void Stop_EndsTheBrew_BrewAgain_SaveAsNewRecipe_ListedInCustomTab()
        {
            var data = AppHost.NewUserDevice(out _);
            var s = Run(data, "tap TextViewBrewNow 1", "wait 3", "tap btnStop", "wait 2", "screen", "tap btnReBrew", "wait 2", "screen", "wait 12",
                "tap btnSave", "wait 1", "type EditViewDialogEdittext My lungo", "tap EditViewActionOk", "wait 2", "screen");
            Assert.Contains("txtBrewStatus TextView \"Enjoy!\"", s[0]);
            Assert.Contains("btnReBrew Button", s[0]);
            Assert.Contains("btnStop Button", s[1]);
            Assert.Contains("pager NonSwipeableViewPager page 1 of 3", s[2]);
            Assert.Contains("recipe_name_text_view TextView \"My lungo\"", s[2]);
            Assert.DoesNotContain("EditViewDialogEdittext", s[2]);
            Assert.Equal(2, Db<int>(data, "select sum(CupsBrewed) from DayStats"));
        }

        [Fact]
        public void QuickBrew_DontShowAgainKept_ProductWithoutRecipeBrewsNothing()
        {
            var data = AppHost.NewUserDevice(out _);
            string[] quick = { "tap leftButton", "tap listMenuDrawer 1", "wait 2", "tap msview_btn_quickbrew", "wait 1" };
            var s = Run(data, quick.Concat(new[] { "tap btn_preparation_espresso", "wait 1", "screen", "tap dialog_check_chk", "tap dialog_ok", "wait 2", "screen", "wait 12", "tap btnGoToHome", "wait 1" })
                .Concat(quick).Concat(new[] { "tap btn_preparation_milkcappuccino", "wait 1", "screen", "tap dialog_ok", "wait 2", "screen", "tap msview_btn_quickbrew", "wait 1", "tap btn_preparation_espresso", "wait 2", "screen" }).ToArray());
            Assert.Contains("dialog_content TextView \"Insert a capsule and check the water tank.\"", s[0]);
            Assert.Contains("txtRecipeName TextView \"Espresso\"", s[1]);
            Assert.Equal("ESPRESSO", Db<string>(data, "select DialogKey from DialogShow"));
            Assert.Contains("dialog_content TextView \"Insert a capsule and check the milk and water.\"", s[2]);
            Assert.Contains("msview_text_status TextView \"Ready\"", s[3]);
            Assert.DoesNotContain("dialog_content", s[3]);
            Assert.DoesNotContain("btn_preparation_espresso", s[3]);
            Assert.Contains("txtRecipeName TextView \"Espresso\"", s[4]);
        }
    }
}

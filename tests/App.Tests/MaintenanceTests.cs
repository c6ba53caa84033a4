using System.Text.RegularExpressions;
using Xunit;
using static App.Tests.MachineTests;

namespace App.Tests
{
    public class MaintenanceTests
    {
        static readonly string[] Pair = { "tap ctl_Machines 1", "wait 17", "back", "wait 1", "tap leftButton", "tap listMenuDrawer 1", "wait 2" };

        [Fact]
        public void Descaling_ShowsTheLevel_RunsToItsEnd_ThenRinseRuns()
        {
            LogIn(out var data);
            var output = AppHost.Run(data, Cmd(ToStatus, Search, Pair, new[] { "tap msview_btn_descaling", "wait 3", "screen",
                "tap decview_btn_start", "wait 2", "tap descaling_pager 2", "tap descaling_btn_buy", "tap descaling_pager 4", "tap descaling_btn_descaling", "wait 2", "tap dialog_ok", "wait 1", "tap leftButton", "wait 7", "screen",
                "tap msview_btn_rinse", "wait 2", "tap descaling_pager 1", "tap descaling_btn_rinse", "wait 2", "tap dialog_ok", "wait 8", "tap leftButton", "wait 1", "screen" }));
            var screens = output.Split("activity com.bravedor.tallato.MainView");
            Assert.Equal(4, screens.Length);
            Assert.Single(Regex.Matches(screens[1], "decview_circle_(green|yellow|red) ImageView"));
            Assert.Matches("decview_text TextView \"(No descaling needed yet|Descaling will be needed soon|Descale your machine now)\\.\"", screens[1]);
            Assert.Contains("browser opened https://www.brand.example/shop/descaling", output);
            Assert.Contains("msview_text_status TextView \"Descaling finished\"", screens[2]);
            Assert.Contains("msview_btn_rinse Button", screens[2]);
            Assert.Contains("msview_text_status TextView \"Ready\"", screens[3]);
            Assert.DoesNotContain("msview_btn_rinse", screens[3]);
        }

        [Fact]
        public void Troubleshooting_TopicsFromTheCsv_OpenTheirQuestions_AndAnswers()
        {
            LogIn(out var data);
            var output = AppHost.Run(data, Cmd(ToStatus, new[] { "tap msview_btn_troubleshooting", "wait 2", "screen",
                "tap listTroubleshootingQuestions 0", "wait 2", "tap panelTroubleshootingDetail 0", "wait 1", "screen" }));
            var screens = output.Split("activity com.bravedor.tallato.MainView");
            Assert.Contains("[0] lblTroubleshootingItem TextView \"Brewing\"", screens[1]);
            Assert.Contains("[0] lblNumberSolutions TextView \"2 solutions\"", screens[1]);
            Assert.Contains("[2] lblTroubleshootingItem TextView \"Connection\"", screens[1]);
            Assert.Contains("[1] lblTroubleshootingDetailQuestion TextView \"The coffee is not hot enough.\"", screens[2]);
            Assert.Contains("[0] lblTroubleshootingDetailAnswer TextView \"Descale the machine, then brew again.\"", screens[2]);
            Assert.DoesNotContain("[1] lblTroubleshootingDetailAnswer", screens[2]);
        }

        [Fact]
        public void Walkthrough_PagesThenCloseGoesBack_ManualOpensTheBrowser()
        {
            LogIn(out var data);
            var output = AppHost.Run(data, Cmd(ToStatus, new[] { "tap msview_btn_walkthrough", "wait 2", "tap pager 9", "screen",
                "tap skipTextView", "wait 2", "screen", "tap msview_btn_manual", "wait 1" }));
            var screens = output.Split("activity com.bravedor.tallato.MainView");
            Assert.Contains("pager ViewPager page 9 of 10", screens[1]);
            Assert.Contains("msview_btn_walkthrough Button", screens[2]);
            Assert.Contains("browser opened https://www.brand.example/manual", output);
        }
    }
}

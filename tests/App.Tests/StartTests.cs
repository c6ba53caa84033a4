using Xunit;

namespace App.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStart_ShowsTheLoginPage()
        {
            var output = AppHost.Run(AppHost.NewData(), "wait 4", "screen");
            Assert.Contains("activity started com.bravedor.tallato.MainView", output);
            Assert.Contains("username EditText hint", output);
            Assert.Contains("password EditText hint", output);
            Assert.Contains("button_tab_signup Button", output);
            Assert.DoesNotContain("exception", output);
        }
    }
}

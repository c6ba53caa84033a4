using System.Linq;
using Xunit;

namespace App.Tests
{
    /// <summary>Inspiring (Coffeepedia, recipe feed) and the web pages, reached without an account as a new user would.</summary>
    public class ContentTests
    {
        static string Run(params string[] commands) =>
            AppHost.Run(AppHost.NewData(), new[] { "wait 4", "tap container_skip", "wait 1", "tap dialog_ok", "wait 4" }.Concat(commands).ToArray());

        [Fact]
        public void Coffeepedia_ListsCategories_ItemOpensDetail_DiscoverMoreOpensTheCategory()
        {
            var output = Run("screen", "tap card_list_from_feed_recycler_view 1", "wait 2", "screen",
                "tap leftButton", "wait 1", "tap card_list_from_feed_recycler_view 2", "wait 2", "screen");
            Assert.Contains("titleCard TextView \"Origins\"", output);
            Assert.Contains("description_card TextView \"Where coffee grows\"", output);
            Assert.Contains("title_card TextView \"Arabica and robusta\"", output);
            Assert.Contains("feed_detail_content TextView \"Two species, two tastes.\"", output);
            // The category page lists the category's own items, without the "Discover more" card.
            Assert.Contains("recipesRecyclerView ExtendedRecyclerView 2 items", output);
            Assert.DoesNotContain("ctlRecipeTitleItem TextView \"Discover more\"", output);
            Assert.DoesNotContain("exception", output);
        }

        [Fact]
        public void RecipeFeed_ListsRecipes_RecipeOpensDetail_VideoOpensVideoPage()
        {
            var output = Run("tap recipes_button", "wait 1", "screen", "tap recipelistview 2", "wait 2", "screen", "tap placeholder", "wait 1");
            Assert.Contains("bannertitle TextView \"Coffee recipes\"", output);
            Assert.Contains("recipeText TextView \"Affogato\"", output);
            Assert.Contains("textNameCoffee TextView \"Cappuccino\"", output);
            Assert.Contains("textIngredients TextView \"1 espresso, 100 ml milk\"", output);
            Assert.Contains("web view loaded https://videos.example/cappuccino", output);
            Assert.DoesNotContain("exception", output);
        }

        [Fact]
        public void RecipeWithoutVideo_TapOnTheVideoAreaOpensNothing()
        {
            var output = Run("tap recipes_button", "wait 1", "tap recipelistview 1", "wait 2", "screen", "tap placeholder", "wait 1");
            Assert.Contains("textNameCoffee TextView \"Iced espresso\"", output);
            Assert.Contains("nothing handles a tap on placeholder", output);
            Assert.DoesNotContain("web view loaded", output);
        }

        [Fact]
        public void Drawer_ShopOpensItsWebView_PrivacyOpensTheBrowser()
        {
            var output = Run("tap leftButton", "wait 1", "tap listMenuDrawer 0", "wait 1", "tap leftButton", "wait 1", "tap listMenuDrawer 2", "wait 1");
            Assert.Contains("web view loaded https://www.brand.example/shop", output);
            Assert.Contains("browser opened https://www.brand.example/privacy", output);
        }
    }
}

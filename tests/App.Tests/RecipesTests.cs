using System;
using System.IO;
using System.Linq;
using SQLite;
using Xunit;

namespace App.Tests
{
    /// <summary>The recipes home, favourites, creating, editing and deleting recipes, from the program's start.</summary>
    public class RecipesTests
    {
        /// <summary>A new user on a new device: signs up at the server, logs in, accepts the terms; Back from the start page opens the recipes.</summary>
        static string NewUser()
        {
            var data = AppHost.NewUserDevice(out var output);
            Assert.Contains("OnNavigatedTo [AutoConnectMachine]", output);
            return data;
        }

        /// <summary>Starts the app, goes to the recipes home, runs the commands; returns the last screen printed.</summary>
        static string Run(string data, params string[] commands)
        {
            var output = AppHost.Run(data, new[] { "wait 4", "back", "wait 2" }.Concat(commands).Append("screen").ToArray());
            Assert.DoesNotContain("exception on the UI thread", output);
            return output.Substring(output.LastIndexOf("activity com.bravedor.tallato.MainView"));
        }

        static readonly string[] Create = { "tap tab1", "tap recipeItemImage", "wait 2", "tap imageButtonCoffeeMachineRight", "tap buttonSave", "wait 1",
            "type EditViewDialogEdittext My Espresso", "tap EditViewActionOk", "wait 2" };

        /// <summary>The lines of one recipe row of the list shown.</summary>
        static string Row(string screen, string name)
        {
            var from = screen.IndexOf($"recipe_name_text_view TextView \"{name}\"");
            var to = screen.IndexOf("recipeItemImage", from);
            return screen.Substring(from, to - from);
        }

        static T Db<T>(string data, string sql) { using var c = new SQLiteConnection(Path.Combine(data, "Documents", "BravedorCoffeeMachine.db")); return c.ExecuteScalar<T>(sql); }

        [Fact]
        public void Home_ListsTheSeededRecipes_TabsSwitch_LastTabKeptAfterRestart()
        {
            var data = NewUser();
            var screen = Run(data);
            Assert.Contains("pager NonSwipeableViewPager page 0 of 3", screen);
            Assert.Contains("recipe_name_text_view TextView \"Espresso\"", screen);
            Assert.Contains("recipe_name_text_view TextView \"Espresso Lungo\"", screen);
            screen = Run(data, "tap tab3", "wait 1");
            Assert.Contains("page 2 of 3", screen);
            Assert.Contains("EmptyLabel TextView \"No scheduled recipes yet.\"", screen);
            Run(data, "tap tab2", "wait 1");
            screen = Run(data);
            Assert.Contains("page 1 of 3", screen);
            Assert.Contains("recipeItems ListView 0 items", screen);
        }

        [Fact]
        public void Favourite_KeptAfterRestart_AndUnfavourite()
        {
            var data = NewUser();
            Run(data, "tap tab1", "tap LinearLayoutFavoriteButton", "wait 1");
            var screen = Run(data);
            Assert.Contains("rv_iv_favorite", Row(screen, "Espresso"));
            Assert.DoesNotContain("rv_iv_favorite", Row(screen, "Espresso Lungo"));
            Run(data, "tap LinearLayoutFavoriteButton", "wait 1");
            Assert.DoesNotContain("rv_iv_favorite", Run(data));
        }

        [Fact]
        public void CreateRecipe_ListedInCustomTab_EditedAgain_ChangesKeptAfterRestart()
        {
            var data = NewUser();
            var screen = Run(data, Create);
            Assert.Contains("page 1 of 3", screen);
            Assert.Contains("recipe_name_text_view TextView \"My Espresso\"", screen);
            // Again with the same name: the app asks to replace it.
            Run(data, "tap tab2", "tap recipeItemImage", "wait 2", "tap imageButtonCoffeeTemperatureRight", "tap buttonSave", "wait 1",
                "type EditViewDialogEdittext My Espresso", "tap EditViewActionOk", "wait 1", "tap dialog_ok", "wait 2");
            screen = Run(data, "tap tab2", "tap recipeItemImage", "wait 2", "tap groupCoffeeMachine", "wait 1", "type TextEmptyMessage Two short shots.",
                "tap rightButton3", "wait 1", "tap dialog_ok", "wait 2");
            Assert.Contains("titleTextView TextView \"My Espresso\"", screen);
            Assert.Contains("textViewHowRecipeIsPreparedDescription TextView \"Two short shots.\"", screen);
            screen = Run(data, "tap tab2");
            Assert.Single(screen.Split('\n'), l => l.Contains("recipe_name_text_view TextView \"My Espresso\""));
            Assert.Equal("3 3 Two short shots.", Db<string>(data, "select CoffeeQuantity || ' ' || CoffeeTemperature || ' ' || HowToPrepareDescription from Recipe where Name = 'My Espresso'"));
            Assert.Equal("2 2", Db<string>(data, "select CoffeeQuantity || ' ' || CoffeeTemperature from Recipe where Name = 'Espresso'"));
        }

        [Fact]
        public void DeleteCustomRecipe_AfterTheQuestion_StandardOnesOfferNoDelete()
        {
            var data = NewUser();
            var screen = Run(data, Create.Concat(new[] { "tap LinearLayoutDeleteButton", "wait 1" }).ToArray());
            Assert.Contains("recipe_name_text_view TextView \"My Espresso\"", screen);
            Assert.Contains("dialog_content TextView \"Delete this recipe?\"", screen);
            screen = Run(data, "tap tab2", "tap LinearLayoutDeleteButton", "wait 1", "tap dialog_ok", "wait 2");
            Assert.Contains("recipeItems ListView 0 items", screen);
            screen = Run(data, "tap tab1", "wait 1");
            Assert.Contains("recipeItems ListView 2 items", screen);
            Assert.DoesNotContain("LinearLayoutDeleteButton", screen);
            Assert.Equal(0, Db<int>(data, "select count(*) from Recipe where IsEditedByUser"));
        }
    }
}

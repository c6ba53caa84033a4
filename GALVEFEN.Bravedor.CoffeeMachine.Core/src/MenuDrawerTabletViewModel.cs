/*
 * Drives the tablet side menu. It fills a fixed list of seven entries, opens the page for a tapped
 * entry and keeps the highlighted entry in step with whatever page the navigation manager
 * presents. A tap translates the entry's Page value into a navigation target, selects the entry
 * and saves that target as the last visited page in a one-row database table. The
 * PresentPageChanged handler maps page names back to list positions, so a tap here and navigation
 * from elsewhere highlight the same entry. Both switches depend on the order in which the entries
 * are added.
 */
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.MobileFramework.Services;
using System;
using System.Threading.Tasks;
using GALVEFEN.MobileFramework.Bindings;
using GALVEFEN.MobileFramework.Navigation;
using GALVEFEN.MobileFramework;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework.Data;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class MenuDrawerTabletViewModel : ListViewModel<MenuDrawerItem>
    {
        #region Constructors
        public MenuDrawerTabletViewModel()
        {
            // Fills the list and selects its first entry before the tap command is created.
            this.InizializeItem();

            ItemTap = Command<MenuDrawerItem>.of(this.itemTap);
        }
        #endregion

        #region Dependency injection
        #endregion

        #region Properties
        #endregion

        #region Public methods

        #region Initializers
        /// <summary>
        /// Adds the entries in a fixed order that the index-based handler below relies on: Home 0,
        /// Maintenance 1, Stats 2, Loyalty 3, Shop 4, Recipes 5, Inspiring 6. Calling it a second
        /// time would append all seven entries again and subscribe one more handler.
        /// </summary>
        public void InizializeItem()
        {

            this.Items.Add(new MenuDrawerItem
            {

                ImageNoSelectedId = "home_icon_no_selected",
                ImageSelectedId   = "home_icon",
                TitleItem         = BravedorResources.GetString("DrawerMenu_Home"),
                Page              = "Recipes"
            });

            this.Items.Add(new MenuDrawerItem
            {
                ImageNoSelectedId = "ic_menu_machine",
                ImageSelectedId   = "ic_menu_machine_selected",
                TitleItem         = BravedorResources.GetString("DrawerMenu_Maintenance"),
                Page              = "MachineStatus"
            });

            this.Items.Add(new MenuDrawerItem
            {
                ImageNoSelectedId = "ic_menu_me",
                ImageSelectedId   = "ic_menu_me_selected",
                TitleItem         = BravedorResources.GetString("DrawerMenu_Stats"),
                Page              = "MeMyCups"
            });

            this.Items.Add(new MenuDrawerItem
            {
                ImageNoSelectedId = "ic_menu_loyalty",
                ImageSelectedId   = "ic_menu_loyalty_selected",
                TitleItem         = BravedorResources.GetString("DrawerMenu_Loyalty"),
                Page              = "Loyalty"
            });

            this.Items.Add(new MenuDrawerItem
            {
                ImageNoSelectedId = "eshop_icon",
                ImageSelectedId   = "eshop_icon_selected",
                TitleItem         = BravedorResources.GetString("DrawerMenu_Shop"),
                Page              = "Shop"
            });

            this.Items.Add(new MenuDrawerItem
            {
                ImageNoSelectedId = "ic_menu_recipes",
                ImageSelectedId   = "ic_menu_recipes_selected",
                TitleItem         = BravedorResources.GetString("DrawerMenu_Recipes"),
                Page              = "RecipeFeed"
            });

            this.Items.Add(new MenuDrawerItem
            {
                ImageNoSelectedId = "inspiring_icon",
                ImageSelectedId   = "inspiring_icon_selected",
                TitleItem         = BravedorResources.GetString("DrawerMenu_Inspiring"),
                Page              = "RecipeFeedDetail"
            });

            // Highlights Home by default until a tap or a page change picks another entry.
            this.ItemSelected = this.Items[0];

            // Reacts to every page the navigation manager presents, whether it was opened from
            // this menu or elsewhere. Page names that are not listed leave the current highlight
            // as it is. For example, presenting WebBrowserShop selects Items[4], the Shop entry.
            ServiceManager.GetService<INavigationManager>().PresentPageChanged += obj =>
            {
                switch (obj.Name)
                {
                    case "Recipes":
                        this.ItemSelected = this.Items[0];
                        break;
                    case "MachineStatus":
                        this.ItemSelected = this.Items[1];
                        break;
                    case "MeMyCups":
                        this.ItemSelected = this.Items[2];
                        break;
                    // The Loyalty entry opens the page named WebBrowserInspiring, so that page
                    // name selects the entry at index 3.
                    case "WebBrowserInspiring":
                        this.ItemSelected = this.Items[3];
                        break;
                    case "WebBrowserShop":
                        this.ItemSelected = this.Items[4];
                        break;
                    case "RecipeFeed":
                        this.ItemSelected = this.Items[5];
                        break;
                    case "RecipeFeedDetail":
                        this.ItemSelected = this.Items[6];
                        break;
                    default:
                        break;
                }
            };
        }
        #endregion

        #region Handlers
        #endregion

        #endregion

        #region Private methods
        /// <summary>
        /// Handles a tap on an entry: it navigates, marks the entry selected and persists the
        /// target name. An entry whose Page matches no case does nothing. The save is started
        /// without awaiting, so navigation does not wait for the database.
        /// </summary>
        private void itemTap(MenuDrawerItem item)
        {
            var navService = ServiceManager.GetService<INavigationManager>();

            switch (item.Page)
            {
                case "Recipes":
                    // Home is the only target opened with a view model instance. A fresh
                    // TabRecipesTabletViewModel built without an index reads its last tab from the
                    // database.
                    navService.NavigateTo<TabRecipesTabletViewModel>("Recipes", new TabRecipesTabletViewModel()  );
                    this.ItemSelected = item;
                    saveNextPageVisited("Recipes");
                    break;

                case "MachineStatus":
                    navService.NavigateTo("MachineStatus");
                    this.ItemSelected = item;
                    saveNextPageVisited("MachineStatus");

                    break;

                case "MeMyCups":
                    navService.NavigateTo("MeMyCups");
                    this.ItemSelected = item;
                    saveNextPageVisited("MeMyCups");

                    break;

                case "Loyalty":
                    // The stored name is the navigation target WebBrowserInspiring, not the
                    // entry's Page value Loyalty. The Shop case works the same way.
                    navService.NavigateTo("WebBrowserInspiring");
                    this.ItemSelected = item;
                    saveNextPageVisited("WebBrowserInspiring");
                    break;

                case "Shop":
                    navService.NavigateTo("WebBrowserShop");
                    this.ItemSelected = item;
                    saveNextPageVisited("WebBrowserShop");
                    break;

                case "RecipeFeed":
                    navService.NavigateTo("RecipeFeed");
                    this.ItemSelected = item;
                    saveNextPageVisited("RecipeFeed");
                    break;

                case "RecipeFeedDetail":
                    navService.NavigateTo("RecipeFeedDetail");
                    this.ItemSelected = item;
                    saveNextPageVisited("RecipeFeedDetail");
                    break;

                default:
                    break;
            }


        }

        /// <summary>
        /// Keeps the last visited page in a single row with EntryId 0. It inserts that row when
        /// GetAsync finds nothing and otherwise overwrites it with the new name.
        /// </summary>
        private async Task saveNextPageVisited(string nextPage)
        {

            var database = AppContext.Instance.Database;

            var databaseResult = await LastPageVisited.GetAsync(database);

            if (databaseResult == null)
                await database.InsertAsync<LastPageVisited>(new LastPageVisited { EntryId = 0, NamePage = nextPage});
            else
                await database.UpdateAsync<LastPageVisited>(new LastPageVisited { EntryId = 0, NamePage = nextPage });

        }
        #endregion
    }
}

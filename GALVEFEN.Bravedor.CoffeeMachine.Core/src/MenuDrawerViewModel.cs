/*
 * Builds the side drawer's menu entries for the current login state, keeps the highlighted entry
 * in step with navigation, and handles taps on entries. The constructor calls InizializeItem,
 * which builds the list, selects the first entry and subscribes to page-change and login events;
 * later login events rebuild the list. A tap runs itemTap, which ignores further taps while one is
 * in progress. Most page switches then set ItemSelected and record the page name through
 * saveNextPageVisited, which keeps a single LastPageVisited row with EntryId 0.
 */
using System.Linq;
using GALVEFEN.MobileFramework.MVVM;
using System.Threading.Tasks;
using GALVEFEN.MobileFramework.Data;
using GALVEFEN.MobileFramework.Navigation;
using GALVEFEN.MobileFramework.Services;
using GALVEFEN.Bravedor.Common;
using GALVEFEN.MobileFramework;
using GALVEFEN.MobileFramework.Bindings;
using System;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class MenuDrawerViewModel : ListViewModel<MenuDrawerItem>
    {
        /// <summary>
        /// True while itemTap is handling a tap; any tap that arrives during the awaited navigation
        /// is dropped. It is cleared at the end of itemTap.
        /// </summary>
        bool isNavigating = false;

        public MenuDrawerViewModel()
        {
            // This must run before anything reads ItemSelected, because it fills Items and picks
            // the first entry.
            InizializeItem();
            ItemTap = Command<MenuDrawerItem>.of(itemTap);
        }

        /// <summary>
        /// Rebuilds the whole list in display order. Logged in, that is 8 entries: Home,
        /// Maintenance, Stats, Shop, Replenishment, Inspiring, Privacy, Logout. Logged out, it is
        /// 4: Shop, Inspiring, Privacy, Login. A Test entry is appended in both cases when
        /// USE_TEST_VIEW is set.
        /// </summary>
        private void CreateMenuItems(bool isUserLogged)
        {
            // The method runs again on every OnUserLogged event, so without this clear the entries
            // would pile up.
            Items.Clear();

            if (isUserLogged)
            {
                Items.Add(new MenuDrawerItem()
                {
                    ImageNoSelectedId = "home_icon_no_selected",
                    ImageSelectedId = "home_icon",
                    TitleItem = BravedorResources.GetString("DrawerMenu_Home"),
                    Page = "Recipes",
                    IsVisible = true
                });

                Items.Add(new MenuDrawerItem()
                {
                    ImageNoSelectedId = "ic_menu_machine",
                    ImageSelectedId = "ic_menu_machine_selected",
                    TitleItem = BravedorResources.GetString("DrawerMenu_Maintenance"),
                    Page = "MachineStatus",
                    IsVisible = true
                });

                Items.Add(new MenuDrawerItem()
                {
                    ImageNoSelectedId = "ic_menu_me",
                    ImageSelectedId = "ic_menu_me_selected",
                    TitleItem = BravedorResources.GetString("DrawerMenu_Stats"),
                    Page = "MeMyCups",
                    IsVisible = true
                });
            }

            Items.Add(new MenuDrawerItem()
            {
                ImageNoSelectedId = "eshop_icon",
                ImageSelectedId = "eshop_icon_selected",
                TitleItem = BravedorResources.GetString("DrawerMenu_Shop"),
                Page = "Shop",
                IsVisible = true
            });

            if (isUserLogged)
            {
                Items.Add(new MenuDrawerItem()
                {
                    ImageNoSelectedId = "ic_menu_replenishment",
                    ImageSelectedId = "ic_menu_replenishment_selected",
                    TitleItem = BravedorResources.GetString("DrawerMenu_Replenishment"),
                    Page = "DRSReplenishment",
                    IsVisible = true
                });
            }

            Items.Add(new MenuDrawerItem()
            {
                ImageNoSelectedId = "inspiring_icon",
                ImageSelectedId = "inspiring_icon_selected",
                TitleItem = BravedorResources.GetString("DrawerMenu_Inspiring"),
                Page = "Inspiring",
                IsVisible = true
            });

            // Unlike the other entries, IsVisible is not set here, so it keeps its default of
            // false.
            Items.Add(new MenuDrawerItem()
            {
                ImageNoSelectedId = "privacy_icon",
                ImageSelectedId = "privacy_icon",
                TitleItem = BravedorResources.GetString("DrawerMenu_Privacy"),
                Page = "Privacy"
            });

            if (isUserLogged)
            {
                Items.Add(new MenuDrawerItem()
                {
                    ImageNoSelectedId = "logout_icon",
                    ImageSelectedId = "logout_icon_selected",
                    TitleItem = BravedorResources.GetString("DrawerMenu_Logout"),
                    Page = "Logout",
                    IsVisible = true
                });
            }
            else
            {
                Items.Add(new MenuDrawerItem()
                {
                    ImageNoSelectedId = "login_icon",
                    ImageSelectedId = "login_icon_selected",
                    TitleItem = BravedorResources.GetString("DrawerMenu_Login"),
                    Page = "Login",
                    IsVisible = true
                });
            }

            if (AppContext.USE_TEST_VIEW)
            {
                Items.Add(new MenuDrawerItem()
                {
                    ImageNoSelectedId = "inspiring_icon",
                    ImageSelectedId = "inspiring_icon_selected",
                    TitleItem = "Test",
                    Page = "Test"
                });
            }

            // Signals the change to Items once the rebuild is complete.
            NotifyPropertyChanged("Items");
        }

        public void InizializeItem()
        {
            CreateMenuItems(AppContext.Instance.LoggedUser != null);
            // The list always holds at least four entries, so index 0 exists. It is Home when a
            // user is logged in and Shop otherwise.
            ItemSelected = Items[0];

            // Each call to this public method attaches another pair of event handlers.
            AppContext.Instance.NavigationManager.PresentPageChanged += (obj) =>
            {
                // The entry is matched by comparing Page against the presented page's Name. The
                // result is null when no entry matches; Page values within one built list are
                // distinct.
                ItemSelected = Items.Where((mi) => mi.Page == obj.Name).SingleOrDefault();
            };

            AppContext.Instance.OnUserLogged += (s, isLogged) =>
            {
                // Only the list is rebuilt here; ItemSelected keeps whatever object it held
                // before.
                CreateMenuItems(isLogged);
            };
        }

        /// <summary>
        /// This is async void, so the caller cannot await it; the isNavigating flag is what stops
        /// overlapping taps.
        /// </summary>
        async void itemTap(MenuDrawerItem item)
        {
            if (isNavigating)
            {
                return;
            }

            isNavigating = true;

            var mgr = AppContext.Instance.NavigationManager;

            // For most cases ItemSelected changes only after navigation completes. The page
            // recorded is the navigation target, so Shop stores "WebBrowserShop". The
            // saveNextPageVisited calls are not awaited, so isNavigating clears before the save
            // finishes. Login and Logout record nothing.
            switch (item.Page)
            {
                case "MachineStatus":
                    await mgr.NavigateTo("MachineStatus");
                    ItemSelected = item;
                    saveNextPageVisited("MachineStatus");
                    break;

                case "MeMyCups":
                    await mgr.NavigateTo("MeMyCups");
                    ItemSelected = item;
                    saveNextPageVisited("MeMyCups");
                    break;

                case "Shop":
                    await mgr.NavigateTo("WebBrowserShop");
                    ItemSelected = item;
                    saveNextPageVisited("WebBrowserShop");
                    break;

                case "DRSReplenishment":
                    await mgr.NavigateTo("DRSReplenishment");
                    ItemSelected = item;
                    saveNextPageVisited("DRSReplenishment");
                    break;

                case "Inspiring":
                    await mgr.NavigateTo("Inspiring");
                    ItemSelected = item;
                    saveNextPageVisited("Inspiring");
                    break;

                case "Logout":
                    await AppContext.Instance.Logout();
                    ItemSelected = item;
                    break;

                case "Login":
                    await mgr.NavigateTo("Login");
                    ItemSelected = item;
                    break;

                case "Recipes":
                    // Each tap on Recipes hands the page a fresh TabRecipesViewModel.
                    await mgr.NavigateTo("Recipes", new TabRecipesViewModel());
                    ItemSelected = item;
                    saveNextPageVisited("Recipes");
                    break;

                case "Test":
                    // The flag is checked again because the Test entry is only built when it is
                    // set. The value saved is "Test", not the "TestView" page name.
                    if (AppContext.USE_TEST_VIEW)
                    {
                        await mgr.NavigateTo("TestView");
                        ItemSelected = item;
                        saveNextPageVisited("Test");
                    }
                    break;

                case "Privacy":
                    // Privacy opens a URL through IApplicationUtils instead of navigating, and
                    // leaves ItemSelected unchanged.
                    ServiceManager.GetService<IApplicationUtils>(null).NavigateToURL(BravedorResources.GetString("Menu_PrivacyURL"));
                    break;
            }

            isNavigating = false;
        }

        /// <summary>
        /// Works as an upsert of one fixed row. It reads EntryId 0, inserts a new row if none
        /// exists, and otherwise updates that key with a fresh object that carries the new page
        /// name.
        /// </summary>
        private async Task saveNextPageVisited(string nextPage)
        {
            var database = AppContext.Instance.Database;

            var actd = await LastPageVisited.GetAsync(database, 0);

            if (actd == null)
            {
                await database.InsertAsync(new LastPageVisited()
                {
                    EntryId = 0,
                    NamePage = nextPage
                });
            }
            else
            {
                await database.UpdateAsync(new LastPageVisited()
                {
                    EntryId = 0,
                    NamePage = nextPage
                });
            }

        }
    }

    /// <summary>
    /// A plain data holder for one drawer entry, with separate image ids for the selected and
    /// unselected states. Its Dispose override does nothing.
    /// </summary>
    public class MenuDrawerItem : ListViewModelItem
    {
        public string ImageNoSelectedId { get; set; }
        public string ImageSelectedId { get; set; }

        public string TitleItem { get; set; }

        public string Page { get; set; }

        public bool IsVisible { get; set; }

        protected override void Dispose(bool disposing) { }
    }
}

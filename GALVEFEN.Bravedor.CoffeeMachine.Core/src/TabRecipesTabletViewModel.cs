/*
 * Backs the tablet home screen, which holds three recipe panels (main, custom and scheduled), and
 * decides which tab opens first. Given an index, it shows that tab. Without one, it reads the last
 * tab from the AppSettings row with ConfId 0 and creates that row when it is missing. The
 * SaveTabvisited command writes a new index into the same row. A power button in the navigation
 * bar toggles the machine on or off.
 */
using System;
using System.Windows.Input;
using GALVEFEN.MobileFramework.MVVM;
using System.Threading.Tasks;
using GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels;
using GALVEFEN.MobileFramework.Navigation;
using GALVEFEN.MobileFramework;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework.Data;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    
    public class TabRecipesTabletViewModel : BaseViewModel
    {
        #region Fields

        private RecipesViewModel recipesMain;
        private RecipesViewModel recipesCustom;
        private RecipesScheduledViewModel scheduleViewModel;

        /// <summary>
        /// Holds FirstTab, the enum default, until the constructor or the database read sets it.
        /// </summary>
        private IndexToShow indexToShow;

        public ICommand SaveTabvisited;
        
        private GALVEFEN.MobileFramework.Data.IDatabase database;
        #endregion

        #region Properties
        public ICommand CommandToggleOnOff { get; set; }  

        
        #endregion

        #region Constructors

        /// <summary>
        /// Passing null makes the opening tab come from the stored settings.
        /// </summary>
        public TabRecipesTabletViewModel() : this(null)
        {
        }

        public TabRecipesTabletViewModel(IndexToShow? index) : base(BravedorResources.GetString("NavBar_Home"), "menu", "menu",
            new RightButtonsConfig()
            {
                RightButton3Image = "power_button"
            }  )
        {

            recipesMain = new RecipesViewModel(RecipesViewModel.ShowMode.Main);
            recipesCustom = new RecipesViewModel(RecipesViewModel.ShowMode.Custom);
            scheduleViewModel = new RecipesScheduledViewModel();

            database = AppContext.Instance.Database;

            SaveTabvisited = BaseViewModel.CreateCommand<int>(obj =>
            {
                saveTab(obj);
            });

            // The database read is started without awaiting, so TabToShow may change after
            // construction; the setter's notification lets the view follow.
            if (index == null)
            {
               
                getTabIndexByDb();
            }

            else
            {
                indexToShow = index.Value;
            }

			this.CommandToggleOnOff = BaseViewModel.CreateCommand(async () => await this.ToggleOnOff());

            // Visibility reflects the connection state at construction time only.
            this.NavigationBar.RightButton3Visible = AppContext.Instance.MachineManager.IsConnected;
            this.NavigationBar.RightButton3Tapped = this.CommandToggleOnOff;

        }

        
        /// <summary>
        /// Reads IsTurnedOn and asks for the opposite state, awaiting the machine manager's call.
        /// </summary>
        private async Task ToggleOnOff()
		{
			if (AppContext.Instance.MachineManager.IsTurnedOn)
			{
				await AppContext.Instance.MachineManager.TurnOffAsync();
			}
			else
			{
				await AppContext.Instance.MachineManager.TurnOnAsync();
			}
		}

        #endregion

        #region Initializers

        #endregion

        #region Public Properties

        public RecipesViewModel RecipesMain
        {
            get { return this.recipesMain; }
        }

        public RecipesViewModel RecipesCustom
        {
            get { return this.recipesCustom; }
        }

        public RecipesScheduledViewModel RecipesSchedule
        {
            get { return this.scheduleViewModel; }

            set
            {
                if (this.scheduleViewModel == value) return;
                this.scheduleViewModel = value;
            }
        }

        public IndexToShow TabToShow
        {
            get { return this.indexToShow; }

            set
            {
                if (this.indexToShow == value)
                    return;

                this.indexToShow = value;
                NotifyPropertyChanged();
            }
        }



        /// <summary>
        /// Only updates the ConfId 0 row, so it relies on getTabIndexByDb having inserted that row
        /// when it was missing.
        /// </summary>
        private async Task saveTab(int index)
        {
            // update db with the page to show
            await database.UpdateAsync<AppSettings>(new AppSettings { ConfId = 0, LastTabVisited = index });
             
        }

        #endregion

        #region Public Method

        private async Task getTabIndexByDb()
        {
            // read the page to show from db
            var result = await  AppSettings.GetAsync(database);

            // First run: stores 0 as the last tab and shows the first tab. The insert is not
            // awaited.
            if (result == null)
            {
                database.InsertAsync<AppSettings>(new AppSettings { ConfId = 0, LastTabVisited = 0 });
                TabToShow = IndexToShow.FirstTab;
            }
            else
            {

                // Stored values 0, 1 and 2 map to the enum in order; for example, 2 gives
                // ThirdTab. Any other value leaves the current tab unchanged.
                switch (result.LastTabVisited)
                {
                    case 0:
                        TabToShow = IndexToShow.FirstTab;
                        break;
                    case 1:
                        TabToShow = IndexToShow.SecondTab;
                        break;
                    case 2:
                        TabToShow = IndexToShow.ThirdTab;
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion

        #region Private Methods

        #endregion

        #region Subclasses

        /// <summary>
        /// The declaration order matches the integers read back from LastTabVisited, 0 to 2.
        /// </summary>
        public enum IndexToShow { FirstTab, SecondTab, ThirdTab }


        #endregion
    }
}

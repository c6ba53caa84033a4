/*
 * The home tab screen holds view models for main recipes, custom recipes and scheduled recipes,
 * and tracks which tab to show. A constructor argument picks the tab directly; otherwise it is
 * read from the AppSettings row with ConfId 0. The view saves the tab the user visits through
 * SaveTabvisited. The power button turns the machine off or on.
 */
using System;
using System.Threading.Tasks;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public class TabRecipesViewModel : BaseViewModel
	{
		private RecipesViewModel recipesMain;
		private RecipesViewModel recipesCustom;
		private RecipesScheduledViewModel scheduleViewModel;
		private IndexToShow indexToShow;
		public System.Windows.Input.ICommand SaveTabvisited;
		public System.Windows.Input.ICommand CommandToggleOnOff { get; set; }
		private GALVEFEN.MobileFramework.Data.IDatabase database;

		/// <summary>
		/// The ordinals 0, 1 and 2 match the LastTabVisited values read back in getTabIndexByDb.
		/// </summary>
		public enum IndexToShow {FirstTab, SecondTab, ThirdTab};

		public TabRecipesViewModel()
			: this((IndexToShow?)null)
		{
		}

		/// <summary>
		/// A non-null index skips the database lookup; null lets getTabIndexByDb choose the tab.
		/// </summary>
		public TabRecipesViewModel(IndexToShow? index)
			: base(BravedorResources.GetString("NavBar_Home"), "menu", "menu", new RightButtonsConfig(){ RightButton3Image = "power_button" }, true)
		{
			recipesMain = new RecipesViewModel(RecipesViewModel.ShowMode.Main); 
			recipesCustom = new RecipesViewModel(RecipesViewModel.ShowMode.Custom); 
			scheduleViewModel = new RecipesScheduledViewModel();
			database = AppContext.Instance.Database;

			// The view passes the tab index; saveTab overwrites LastTabVisited in settings row 0,
			// and its task is not awaited.
			SaveTabvisited = BaseViewModel.CreateCommand<int>((obj) => 
				{
					saveTab(obj);
				});

			if (!index.HasValue)
			{
				// Not awaited, so TabToShow can arrive after the view is built; the view follows it.
				getTabIndexByDb();
			}
			else
			{
				indexToShow = index.Value;
			}


			CommandToggleOnOff = CreateCommand (async () => 
			{
				await ToggleOnOff();
			});

			// Read once, from the connection state at construction.
			NavigationBar.RightButton3Visible = AppContext.Instance.MachineManager.IsConnected;
			NavigationBar.RightButton3Tapped = CommandToggleOnOff;
		}

		async Task ToggleOnOff()
		{
			// Checked at tap time, so a machine that is on gets TurnOffAsync and one that is off
			// gets TurnOnAsync.
			if (AppContext.Instance.MachineManager.IsTurnedOn)
			{
				await AppContext.Instance.MachineManager.TurnOffAsync();
			}
			else
			{
				await AppContext.Instance.MachineManager.TurnOnAsync();
			}
		}
		
		public RecipesViewModel RecipesMain
		{
			get { return recipesMain; }
			set { recipesMain = value; }
		}
		
		public RecipesViewModel RecipesCustom
		{
			get { return recipesCustom; }
		}
		
		public RecipesScheduledViewModel RecipesSchedule
		{
			get { return scheduleViewModel; }
			set
			{
				if (scheduleViewModel == value) return;
				
				scheduleViewModel = value;
			}
		}

		public IndexToShow TabToShow
		{
			get { return indexToShow; }
			set
			{
				if (indexToShow == value) return;

				indexToShow = value;
				NotifyPropertyChanged();
			}
		}

		private async Task saveTab(int index)
		{
			// The whole row is replaced by a new object that sets only ConfId and LastTabVisited.
			await database.UpdateAsync(new AppSettings{ ConfId = 0, LastTabVisited = index });
		}

		private async Task getTabIndexByDb()
		{
			var appSettings = await AppSettings.GetAsync(database, 0);

			// With no settings row yet, row 0 is inserted with tab 0 (the insert is not awaited)
			// and the first tab is shown.
			if (appSettings == null)
			{
				database.InsertAsync(new AppSettings{ ConfId = 0, LastTabVisited = 0 });
				TabToShow = IndexToShow.FirstTab;
			}
			else
			{
				// Only stored values 0 to 2 are mapped; any other value leaves TabToShow as it
				// was, FirstTab by default.
				switch (appSettings.LastTabVisited)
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
				}
			}
		}
	}
}

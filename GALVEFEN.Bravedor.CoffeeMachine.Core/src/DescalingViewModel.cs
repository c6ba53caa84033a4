/*
 * Backs a paged descaling or rinse guide. The mode given at construction fills Items with either
 * pages 0–5 or pages 6–7, and each page carries flags for the action buttons it shows. Descaling
 * and rinsing first check the machine connection and, if it is down, show a warning and stop.
 * Otherwise they start the operation through the app context and then show a follow-up message.
 * Buy opens a localized link.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using GALVEFEN.Bravedor.Common;
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.MobileFramework.Services;
using System.Threading;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public class DescalingViewModel : BaseViewModel, IListViewModel<DescalingPage>
	{
		private CancellationTokenSource tokenSource;

		/// <summary>
		/// Uses the localized descaling label as the navigation-bar title.
		/// </summary>
		public DescalingViewModel(DescalingMode mode, string backPage) : this(BravedorResources.GetString("NavBar_Descaling"), mode, backPage) { }

		public DescalingViewModel(string navBarLabel, DescalingMode mode, string backPage) : base(navBarLabel, "cross", backPage, null, true)
		{

			CommandDescaling = CreateCommand(async () => await Descaling());
			CommandBuy = CreateCommand(() => Buy());
			CommandRinse = CreateCommand(async () => await Rinse());

			// Any mode other than Descaling gets the rinse pages.
			if (mode == DescalingMode.Descaling)
			{
				InitializeDescalingPages();
			}
			else
			{
				InitializeRinsePages();
			}
		}

		private void InitializeDescalingPages()
		{
			// Builds six pages with IDs 0 to 5. Only page 2 shows Buy and only page 4 shows Start,
			// and none shows Rinse or Close.
			for (int pageID = 0; pageID < 6; pageID++)
			{
				var buyVisible = pageID == 2;
				var startVisible = pageID == 4;
				var rinseVisible = false;
				var closeVisible = false;

				descalingPages.Add(new DescalingPage(pageID, buyVisible, startVisible, rinseVisible, closeVisible));
			}
		}

		private void InitializeRinsePages()
		{
			// Builds IDs 6 and 7, after the descaling range. Only page 7 shows Rinse.
			for (int pageID = 6; pageID < 8; pageID++)
			{
				var startVisible = false;
				var buyVisible = false;
				var rinseVisible = pageID == 7;
				var closeVisible = false;

				descalingPages.Add(new DescalingPage(pageID, buyVisible, startVisible, rinseVisible, closeVisible));
			}
		}

		private async Task Descaling()
		{
			if (!AppContext.Instance.MachineManager.IsConnected)
			{
				await AppContext.Instance.ShowMessageAsync(BravedorResources.GetString("DescalingWarningTitle"), BravedorResources.GetString("DescalingWarningTurnOnText"), "OK");
				return;
			}

			// Each run replaces any earlier token source, and nothing in this class cancels it.
			tokenSource = new System.Threading.CancellationTokenSource();

			await AppContext.Instance.StartDescaling(tokenSource.Token);

			// Shown only after the task from StartDescaling completes.
			await AppContext.Instance.ShowMessageAsync(BravedorResources.GetString("DescalingWarningTitle"), BravedorResources.GetString("DescalingWarningText"), "OK");
		}

		private async Task Rinse()
		{
			if (!AppContext.Instance.MachineManager.IsConnected)
			{
				await AppContext.Instance.ShowMessageAsync(BravedorResources.GetString("RinsingWarningTitle"), BravedorResources.GetString("RinsingWarningTurnOnText"), "OK");
				return;
			}

			tokenSource = new System.Threading.CancellationTokenSource();

			await AppContext.Instance.StartRinse(tokenSource.Token);

			await AppContext.Instance.ShowMessageAsync(BravedorResources.GetString("RinsingWarningTitle"), BravedorResources.GetString("RinsingWarningText"), "OK");
		}

		public ICommand CommandDescaling { get; set; }

		public ICommand CommandBuy { get; set; }

		public ICommand CommandRinse { get; set; }

		private void Buy()
		{
			ServiceManager.GetService<IApplicationUtils>().NavigateToURL(BUY_URL);
		}

		/// <summary>
		/// Resolved once, when the view model is created.
		/// </summary>
		private string BUY_URL = BravedorResources.GetString("Descaling_BuyUrl");

		private List<DescalingPage> descalingPages = new List<DescalingPage>();

		public IList<DescalingPage> Items
		{
			get
			{
				return descalingPages;
			}
			set { }
		}
	}
}

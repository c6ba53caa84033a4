/*
 * Shows the machine's usage totals as localized strings, and its third right bar button opens
 * "MeMyCups". RefreshData does nothing unless the machine reports itself connected. When it is
 * connected, RefreshData asks MachineManager to load consumptions into the shared DataMachine
 * object, then formats that object's totals into the bound properties. Each setter raises change
 * notification through ChangeProperty.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using GALVEFEN.MobileFramework;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public class MeMachineViewModel : BaseViewModel
	{
		#region Attributes

		/// <summary>
		/// Backing fields for the bound properties below. Each holds text already formatted by
		/// RefreshData and stays null until the first refresh made while the machine is connected.
		/// </summary>
		string _CoffeeDescription;
		string _WaterDescription;
		string _PowerDescription;
		string _espressoCounter;
		string _brewedCounter;

		#endregion

		#region Properties

        public string CoffeeDescription 
        { 
            get { return _CoffeeDescription; } 
            set { ChangeProperty(ref _CoffeeDescription, value); }
        }

        public string WaterDescription 
        { 
            get { return _WaterDescription; } 
            set { ChangeProperty(ref _WaterDescription, value); }
        }

        public string PowerDescription 
        { 
            get { return _PowerDescription; } 
            set { ChangeProperty(ref _PowerDescription, value); }
        }

        public string EspressoCounter 
        { 
            get { return _espressoCounter; } 
            set { ChangeProperty(ref _espressoCounter, value); }
        }

        public string BrewedCounter 
        { 
            get { return _brewedCounter; } 
            set { ChangeProperty(ref _brewedCounter, value); }
        }

		#endregion

		#region Constructors

		public MeMachineViewModel() : base(
                							BravedorResources.GetString("NavBar_StatsMachine")
                							, "menu"
                							, "menu"
                							, new RightButtonsConfig()
                                            {
                                                RightButton3Image = "filter",
                                                RightButton3TapAction = () => { AppContext.Instance.NavigationManager.NavigateTo("MeMyCups"); }
                											}
                							, true)
		{
		}

		#endregion

        #region Methods

		public async Task RefreshData()
        {
            var connected = await AppContext.Instance.IsMachineConnected();
            if (connected)
            {
                var cancelSource = new System.Threading.CancellationToken();
                var machine = AppContext.Instance.DataMachine;
                // The totals read below come from machine after this call, so it has to finish
                // before any formatting starts.
                await AppContext.Instance.MachineManager.GetMachineConsumptions(machine, cancelSource);

                // A count of exactly 1 uses the singular "Me_OneCup" text. Any other count, 0
                // included, is formatted into "Me_Cups"; for example, 5 fills the placeholder with
                // 5.
                CoffeeDescription = (machine.TotalCoffee == 1 ? BravedorResources.GetString("Me_OneCup") : string.Format(BravedorResources.GetString("Me_Cups"), machine.TotalCoffee));
                EspressoCounter = (machine.TotalCoffeeEspresso == 1 ? BravedorResources.GetString("Me_OneCup") : string.Format(BravedorResources.GetString("Me_Cups"), machine.TotalCoffeeEspresso));
                BrewedCounter = (machine.TotalCoffeeBrewed == 1 ? BravedorResources.GetString("Me_OneCup") : string.Format(BravedorResources.GetString("Me_Cups"), machine.TotalCoffeeBrewed));
                // Water is rounded to one decimal, so 12.345 becomes 12.3, and power to a whole
                // number, so 1234.6 becomes 1235, before formatting.
                WaterDescription = string.Format(BravedorResources.GetString("Me_Litres"), Math.Round((double)machine.TotalWater, 1));
                PowerDescription = string.Format(BravedorResources.GetString("Me_Watts"), Math.Round((double)machine.TotalPower, 0));
            }
        }
        #endregion
	}
}

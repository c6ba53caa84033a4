using System.Collections.Generic;
using GALVEFEN.Bravedor.CoffeeMachine.Core;

namespace com.bravedor.tallato
{
    /// <summary>
    /// The connected machine's counters: cups (all, espresso, brewed), litres of water and power.
    /// </summary>
    public class MeMachineView : BaseView<MeMachineViewModel>
    {
        public MeMachineView() : base(Resource.Layout.MeMachineView)
        {
        }

        protected override void ApplyBindings()
        {
            base.ApplyBindings();

            Bindings.BindText(Resource.Id.txtCoffeeDescription, ViewModel, () => ViewModel.CoffeeDescription);
            Bindings.BindText(Resource.Id.txtEspressoCounter, ViewModel, () => ViewModel.EspressoCounter);
            Bindings.BindText(Resource.Id.txtBrewedCounter, ViewModel, () => ViewModel.BrewedCounter);
            Bindings.BindText(Resource.Id.txtWaterDescription, ViewModel, () => ViewModel.WaterDescription);
            Bindings.BindText(Resource.Id.txtPowerDescription, ViewModel, () => ViewModel.PowerDescription);
        }

        /// <summary>
        /// Reads the counters from the machine each time the page is shown; not awaited, the texts
        /// update through their bindings.
        /// </summary>
        public override void OnNavigatedTo(string sourcePage, IDictionary<string, string> sourceArguments)
        {
            base.OnNavigatedTo(sourcePage, sourceArguments);

            ViewModel.RefreshData();
        }
    }
}

/*
 * Backs a quick-action dialog with six product buttons, power on and off, and a recipes link.
 * Every action ends by dismissing this dialog once it has handed control elsewhere. Product
 * buttons first ask AppContext.HasDialog: true starts brewing navigation directly, while false
 * opens a brewing dialog whose message depends on the product.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using GALVEFEN.MobileFramework.MVVM;


namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class QuickBrewViewModel : DialogViewModelBase
    {
        #region Commands
        public ICommand CommandEspresso;
        public ICommand CommandEspressoLungo;
        public ICommand CommandCappuccino;
        public ICommand CommandHotMilk;
        public ICommand CommandLatteMacchiato;
        public ICommand CommandHotWater;
        public ICommand CommandTurnOn;
        public ICommand CommandTurnOff;
        public ICommand CommandRecipes;
        #endregion

        public QuickBrewViewModel()
            : base()
        {
            CommandEspresso = BaseViewModel.CreateCommand(() => Brew("ESPRESSO"));
            CommandEspressoLungo = BaseViewModel.CreateCommand(() => Brew("ESPRESSO_LUNGO"));
            CommandCappuccino = BaseViewModel.CreateCommand(() => Brew("CAPPUCCINO"));
            CommandHotMilk = BaseViewModel.CreateCommand(() => Brew("HOT_MILK"));
            CommandLatteMacchiato = BaseViewModel.CreateCommand(() => Brew("LATTE_MACCHIATO"));
            CommandHotWater = BaseViewModel.CreateCommand(() => Brew("HOT_WATER"));
            CommandTurnOn = BaseViewModel.CreateCommand(() => TurnOn());
            CommandTurnOff = BaseViewModel.CreateCommand(() => TurnOff());
            CommandRecipes = BaseViewModel.CreateCommand(() => Recipes());
        }

        /// <summary>
        /// Runs as async void from its command. The brew navigation is started without awaiting,
        /// and this dialog is dismissed right after.
        /// </summary>
        private async void Brew(string productID)
        {
            if (await AppContext.Instance.HasDialog(productID))
            {
                AppContext.Instance.NavigateModalToBrewAsync(productID);

                dismiss();
            }
            else
            {
                OpenDialogByProductID(productID);
            }
        }

        private void TurnOn()
        {
            // TurnOnAsync is not awaited, so the dialog closes while the machine request may still
            // be running.
            AppContext.Instance.MachineManager.TurnOnAsync();
    
            dismiss();
        }

        private void TurnOff()
        {
            AppContext.Instance.MachineManager.TurnOffAsync();

            dismiss();
        }

        private void Recipes()
        {
            // NavigateTo runs before dismiss, so the recipes page is requested while this dialog
            // is still shown.
            AppContext.Instance.NavigationManager.NavigateTo("Recipes");

            dismiss();
        }

        /// <summary>
        /// Espresso and lungo share one message, as do latte macchiato and cappuccino. Any other
        /// product ID matches no case, so no brewing dialog opens and this dialog stays open.
        /// </summary>
        private void OpenDialogByProductID(string productId)
        {
            // Which dialog to open, depends on the product
            switch (productId)
            {
                case "ESPRESSO":
                    // The task from closeDialogSync is not awaited, so the switch returns at once
                    // and the dismissal happens later.
                    closeDialogSync(BravedorResources.DialogMessageBrewing_Capsule_Wather, productId);
                    break;

                case "ESPRESSO_LUNGO":
                    closeDialogSync(BravedorResources.DialogMessageBrewing_Capsule_Wather, productId);
                    break;

                case "HOT_MILK":
                    closeDialogSync(BravedorResources.DialogMessageBrewing_Milk, productId);
                    break;

                case "LATTE_MACCHIATO":
                    closeDialogSync(BravedorResources.DialogMessageBrewing_Capsule_Milk_Wather, productId);
                    break;

                case "HOT_WATER":
                    closeDialogSync(BravedorResources.DialogMessageBrewing_Water, productId);
                    break;

                case "CAPPUCCINO":
                    closeDialogSync(BravedorResources.DialogMessageBrewing_Capsule_Milk_Wather, productId);
                    break;
            }
        }

        /// <summary>
        /// Dismisses this dialog only after the OpenDialog task for the brewing dialog completes.
        /// </summary>
        private async Task closeDialogSync(string message, string productId)
        {
            await AppContext.Instance.NavigationManager.OpenDialog<DialogBrewingViewModel>("DialogBrew", new DialogBrewingViewModel(message, productId));

            dismiss();
        }
    }
}

/*
 * Stream screen with connect and quick brew actions. Machine, MachineManager and IsConnected read
 * AppContext.Instance on every get, so they hold no state and raise no change notification of
 * their own. The two commands are created once in the constructor: connect opens the machine
 * search page modally, and quick brew opens a QuickBrew dialog.
 */
using System;
using System.Text;
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.MobileFramework.Services;
using GALVEFEN.Bravedor.Common;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class StreamStaticViewModel : BaseViewModel
    {
        #region Bindings
        /// <summary>
        /// Gets the machine.
        /// </summary>
        /// <value>The machine.</value>
        public Machine Machine
        {
            get
            {
                return AppContext.Instance.DataMachine;
            }
        }

        public CoffeeMachineManager MachineManager
        {
            get 
            {
                return AppContext.Instance.MachineManager;
            }
        }

        public bool IsConnected
        {
            // Checks AppContext.Instance.Machine, not the DataMachine returned by the Machine
            // property.
            get { return AppContext.Instance.Machine != null; }
        }

        public System.Windows.Input.ICommand CommandConnect { get; set; }

        public System.Windows.Input.ICommand CommandQuickBrew { get; set; }
        #endregion

        #region Constructor
        public StreamStaticViewModel()
            : base (BravedorResources.GetString ("NavBar_Stream"), "menu", "menu", null, true)
        {
            CommandConnect = CreateCommand (() => Connect());
            // The lambda returns the Task from QuickBrewAsync; whether that Task is awaited
            // depends on CreateCommand.
            CommandQuickBrew = CreateCommand (() => QuickBrewAsync ());
        }
        #endregion

        private void Connect ()
        {
            AppContext.Instance.NavigationManager.NavigateModalTo ("MachineSearching");
        }

        private async System.Threading.Tasks.Task QuickBrewAsync()
        {
            // Each tap creates a new QuickBrewViewModel, so no dialog state carries over between
            // openings.
            await AppContext.Instance.NavigationManager.OpenDialog<QuickBrewViewModel> ("QuickBrew", new QuickBrewViewModel ());
        }
    }
}

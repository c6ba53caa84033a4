/*
 * Represents one machine in the selection list and lets the user rename it. A rename updates the
 * displayed name, the underlying Machine record and the database.
 */
using System.Windows.Input;
using GALVEFEN.MobileFramework.MVVM;
using System;
using GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class MachineSelectionItemViewModel : ListViewModelItem
    {
        public string Name
        {
            get { return _Name; }
            set
            {
                // Notifies only on an actual change, so assigning the same name raises nothing.
                if (value != _Name)
                {
                    _Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }
        string _Name;

        public string Address
        {
            get;
            private set;
        }

        public Machine Machine { get; private set; }

        public ICommand CommandEdit;

        public MachineSelectionItemViewModel(string name, string address, Machine machine)
        {
            this.Name = name;
            this.Address = address;
            this.Machine = machine;

            this.CommandEdit = BaseViewModel.CreateCommand(() => this.Edit());
        }

        /// <summary>
        /// The edit dialog starts with the current name. A null result leaves everything unchanged;
        /// otherwise the name goes to this item, then to Machine, and is then saved with
        /// UpdateAsync.
        /// </summary>
        private async void Edit()
        {
            string result = await AppContext.Instance.ShowEditAsync(BravedorResources.GetString("Question_RenameMachine"), "", this.Name, BravedorResources.GetString("Command_Rename"));

            if (result != null)
            {
                this.Name = result;

                this.Machine.Name = this.Name;

                await this.Machine.UpdateAsync(AppContext.Instance.Database);
            }

         }

        protected override void Dispose(bool disposing)
        {
        }
    }
}

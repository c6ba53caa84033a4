/*
 * Wraps an Action<T> as an ICommand that can always run. Instances come only from the static of
 * factory, because the constructor is private.
 */
namespace GALVEFEN.MobileFramework.Bindings
{
    using System;
    using System.Windows.Input;

    public class Command<T> : ICommand
    {
        public static Command<T> of(Action<T> action)
        {
            return new Command<T>(action);
        }

        private Action<T> action;

        private Command(Action<T> action)
        {
            this.action = action;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // The parameter is cast to T, so an argument of another type throws
            // InvalidCastException, and a null argument throws when T is a value type.
            action((T)parameter);
        }

        public event EventHandler CanExecuteChanged;
    }
}

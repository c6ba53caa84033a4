using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Input;
using Android.App;
using Android.Views;
using Android.Widget;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.MobileFramework.MVVM;

namespace com.bravedor.tallato
{
    /// <summary>
    /// Bindings made on a single control or view model, outside a BindingCollection.
    /// </summary>
    public static class BindingExtensions
    {
        /// <summary>
        /// Runs the command only when CanExecute allows it; returns whether it ran.
        /// </summary>
        public static bool TryExecute(this ICommand command, object parameter = null)
        {
            if (!command.CanExecute(parameter))
                return false;

            command.Execute(parameter);
            return true;
        }

        public static bool TryExecuteCommand(this ICommand command, object parameter = null)
        {
            return command.TryExecute(parameter);
        }

        /// <summary>
        /// Binds the text to the property in the expression, e.g. () => ViewModel.Message, of the
        /// object that the expression reads it from.
        /// </summary>
        public static void Bind(this TextView control, Expression<Func<string>> property)
        {
            var source = Expression.Lambda<Func<object>>(Expression.Convert(((MemberExpression)property.Body).Expression, typeof(object))).Compile()();

            BindManager.Bind(control, (INotifyPropertyChanged)source, property,
                BindingAdapterBase.Create(control.Context as Activity, control, () => control.Text, typeof(BindingAdapterTextView)));
        }

        public static void Unbind(this TextView control, Expression<Func<string>> property)
        {
            BindManager.UnBind(control, property);
        }

        public static void BindVisibilityOn(this View control, INotifyPropertyChanged dataContext, string propertyName, Func<object, bool> converter)
        {
            BindManager.Bind(control, dataContext, propertyName,
                BindingAdapterBase.Create(control.Context as Activity, control, () => control.Visibility, typeof(BindingAdapterBase), v => Utils.BoolToViewStates(converter(v))));
        }

        /// <summary>
        /// ViewModel.BindProperty(p => p.Name).OneWay(v => ...) calls the action with the current
        /// value and on each change; binding the same property again replaces the earlier action.
        /// </summary>
        public static PropertyBinding<V> BindProperty<T, V>(this T viewModel, Expression<Func<T, V>> property) where T : INotifyPropertyChanged
        {
            return new PropertyBinding<V>(viewModel, ((MemberExpression)property.Body).Member.Name);
        }

        public class PropertyBinding<V>
        {
            private INotifyPropertyChanged viewModel;
            private string propertyName;

            public PropertyBinding(INotifyPropertyChanged viewModel, string propertyName)
            {
                this.viewModel = viewModel;
                this.propertyName = propertyName;
            }

            public void OneWay(Action<V> action)
            {
                BindManager.UnBind(viewModel, propertyName);
                BindManager.Bind(viewModel, viewModel, propertyName, new DefaultBindingAdapter<V>(action));
            }
        }
    }
}

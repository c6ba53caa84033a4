/*
 * Provides a base class that raises PropertyChanged only when a property's value really changes,
 * and drops every subscriber when disposed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using GALVEFEN.MobileFramework;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class BaseObject : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;

        #region Constructor
        public BaseObject()
        {
        }
        #endregion
        #region Functions

        public virtual void Dispose()
        {
            PropertyChanged = null;
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The event is copied to a local first, so a handler removed on another thread between
            // the null check and the call cannot leave a null delegate to invoke.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        protected bool ChangeProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Uses the type's default equality, so setting a property to an equal value returns
            // false, keeps the field as is and raises no event.
            var isChanged = !EqualityComparer<T>.Default.Equals(field, value);
            if (isChanged)
            {
                field = value;
                OnPropertyChanged(propertyName);
            }
            return isChanged;
        }
        #endregion
    }
}

using System;
using System.ComponentModel;
using System.Collections.Generic;

using System.Runtime.CompilerServices;
using System.Windows.Input;
using GALVEFEN.MobileFramework.Bindings;

namespace GALVEFEN.MobileFramework.MVVM
{
    /// <summary>
    /// Base for screen objects that report property changes; subclasses supply Dispose(bool) and
    /// may react to a view attaching or detaching.
    /// </summary>
    public abstract class ViewModel : IViewModel
    {
        private bool disposed = false;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets if the viewmodel has been successfully disposed
        /// </summary>
        public bool Disposed
        {
            get
            {
                return disposed;
            }
        }

        /// <summary>
        /// Call to fire PropertyChanged event
        /// </summary>
        /// <param name="propertyName">Name of the property</param>
        protected void NotifyPropertyChanged([CallerMemberName] String propertyName = null)
        {
            // Copying the delegate first keeps a handler removed on another thread from causing a
            // null call between the check and the invoke.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }


        /// <summary>
        /// Override to fire PropertyChanged event
        /// </summary>
        /// <param name="propertyName">Name of the property</param>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Sets a property value, only if it has changed.
        /// </summary>
        /// <typeparam name="T">Type of the property</typeparam>
        /// <param name="field">Reference to the backing property value field.</param>
        /// <param name="value">Value to set in the field</param>
        /// <param name="propertyName">Name of the property being changed</param>
        /// <returns>True if the property value was already the same, otherwise False</returns>
        protected bool ChangeProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // EqualityComparer<T>.Default uses IEquatable<T> when present and handles null on both
            // sides, so setting null over null raises no event.
            var sameValue = EqualityComparer<T>.Default.Equals(field, value);
            if (!sameValue)
            {
                field = value;
                OnPropertyChanged(propertyName);
            }
            return sameValue;
        }

        /// <summary>
        /// Dispose method of the viewmodel
        /// </summary>
        /// <param name="disposing">
        /// True when Dispose has been called, otherwise false (when destructed by Garbage Collector)
        /// </param>
        protected abstract void Dispose(bool disposing);

        /// <summary>
        /// Destructor of the viewmodel
        /// </summary>
        ~ViewModel()
        {
            // Runs only if Dispose() was never called, because that call suppresses finalization;
            // managed objects may already be finalized here.
            Dispose(false);
        }

        /// <summary>
        /// Order: subclass cleanup first, then finalizer suppression, then every PropertyChanged
        /// subscriber is removed one by one so the view no longer keeps this object reachable.
        /// Disposed turns true only after all three steps.
        /// </summary>
        public void Dispose()
        {
            // Call the virtual Dispose method
            Dispose(true);
            // Suppress the call to the destructor
            GC.SuppressFinalize(this);
            // Detach all property changed subscribers
            var handler = PropertyChanged;
            if (handler != null)
            {
                foreach (PropertyChangedEventHandler del in handler.GetInvocationList())
                {
                    PropertyChanged -= del;
                }
            }
            disposed = true;
        }

        /// <summary>
        /// Wraps a parameterless action; any command parameter is ignored.
        /// </summary>
        public static ICommand CreateCommand(Action action)
        {
            return CreateCommand<object>(obj => action());
        }

        public static ICommand CreateCommand<T>(Action<T> action)
        {
            return Command<T>.of(obj => action(obj));
        }

        public virtual void AttachView() { }

        public virtual void DetachView() { }

    }
}

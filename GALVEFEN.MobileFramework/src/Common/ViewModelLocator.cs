/*
 * Resolves view models by type. A registered provider supplies the instance; otherwise a new one
 * is created by reflection on each call.
 */
namespace GALVEFEN.MobileFramework.Common
{
    using System;
    using Navigation;
    using System.Collections.Generic;

    public class ViewModelLocator : IViewModelLocator
    {
        private IDictionary<Type, object> providers;

        public ViewModelLocator()
        {
            providers = new Dictionary<Type, object>();
        }

        public void RegisterProvider<T>(IViewModelProviderSpecialized<T> provider)
        {
            RegisterProvider(typeof(T), provider);
        }

        public void RegisterProvider(Type t, IViewModelProvider provider)
        {
            // Registering again for the same type replaces the earlier provider.
            providers[t] = provider;
        }

        public T GetViewModel<T>()
        {
            return (T)GetViewModel(typeof(T));
        }

        public object GetViewModel(Type t)
        {
            // Ask provider
            if (providers.ContainsKey(t))
            {
                IViewModelProvider provider = providers[t] as IViewModelProvider;
                return provider.ViewModelBase;
            }

            // Create instance
            return Activator.CreateInstance(t);
        }
    }
}

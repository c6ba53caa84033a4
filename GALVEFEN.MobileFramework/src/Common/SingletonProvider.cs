/*
 * Provider that returns the one instance given at construction from both its typed and untyped
 * getters, so every lookup yields the same object.
 */
namespace GALVEFEN.MobileFramework.Common
{
    using Navigation;

    public class SingletonProvider<T> : IViewModelProviderSpecialized<T>
    {
        private T value;

        public SingletonProvider(T value)
        {
            this.value = value;
        }

        public T ViewModel
        {
            get { return value; }
        }

        public object ViewModelBase
        {
            get { return value; }
        }
    }
}

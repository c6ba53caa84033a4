namespace GALVEFEN.MobileFramework.Navigation
{
    using System;

    public interface INavigationBarSpecialized<T> :
        INavigationBar,
        INavigationPageSpecialized<T>,
        IDisposable
    {
    }
}

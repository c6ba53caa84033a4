namespace GALVEFEN.MobileFramework.Navigation
{
    using System;

    public interface IDialogSpecialized<T> :
        IDialog,
        INavigationPageSpecialized<T>,
        IDisposable
    {
    }
}

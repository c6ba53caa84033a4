/*
 * A dialog is a disposable navigation page that raises Dismiss and exposes an IDialogResult
 * reporting IsOk.
 */
namespace GALVEFEN.MobileFramework.Navigation
{
    using System;

    public interface IDialogResult
    {
        bool IsOk { get; }
    }

    public interface IDialog :
        INavigationPage,
        IDisposable
    {
        event EventHandler Dismiss;
        IDialogResult Result { get; }
    }
}

/*
 * Base for context-menu fragments: a subclass inflates the menu layout and picks its content view,
 * and any click on that view closes the open context menu through the app-wide navigation manager.
 */
using System;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework.MVVM;

namespace GALVEFEN.MobileFramework.Android
{
    public abstract class BaseContextMenuFragment<T> : NavigableFragment<T> where T : ViewModel
    {
        private View contextMenuContainer;


        protected BaseContextMenuFragment()
        {
        }

        protected abstract View CreateContextMenuView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState);
        protected abstract View GetContentView(View root);



        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View root = CreateContextMenuView(inflater, container, savedInstanceState);
            // GetContentView must return a non-null view inside root, because a click handler is
            // attached to it at once.
            contextMenuContainer = GetContentView(root);
            contextMenuContainer.Click += (sender, e) =>
            {
                GALVEFEN.Bravedor.CoffeeMachine.Core.AppContext.Instance.NavigationManager.CloseContextMenu();
            };
            return root;
        }
    }
}

/*
 * Gives navigable fragments a base that connects a view model of type T to the view. Bindings are
 * applied only when both a view model has been set and OnCreateView has produced a non-null view.
 * Whichever of the two happens last calls ApplyBindings through TryApplyBindings. Subclasses build
 * their layout by overriding SetupView. Dispose detaches the view model's view. The navigation
 * overrides call the base and then write the page name to the console. ShowFragmentManager puts
 * another fragment, with its view model, into a container.
 */
using System;
using System.Collections.Generic;

using Android.OS;
using Android.Views;

using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.MobileFramework.Services;
using Android.Support.V4.App;
using Android.Widget;

namespace GALVEFEN.MobileFramework.Android
{
    public class BaseNavigableFragment<T> : NavigableFragment<T>
        where T : ViewModel
    {
        #region Ctor

        public BaseNavigableFragment() : base()
        {
        }

        public BaseNavigableFragment(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        #endregion

        #region Fields

        protected ILogService logService;

        /// <summary>
        /// Set once OnViewModelSet runs; one half of the TryApplyBindings guard.
        /// </summary>
        private bool viewModelSet;

        /// <summary>
        /// True only when SetupView returned a view; the other half of the guard.
        /// </summary>
        private bool viewSet;

        #endregion

        #region ViewModel

        public override void OnViewModelSet()
        {
            viewModelSet = true;

            TryApplyBindings();
        }

        #endregion

        #region Fragment life cycle

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = SetupView(inflater, container, savedInstanceState);
            // With the default SetupView, view is null, so viewSet stays false and bindings are
            // never applied.
            viewSet = view != null;

            TryApplyBindings();

            return view;
        }

        /// <summary>
        /// Returns null by default; subclasses inflate and return their layout here.
        /// </summary>
        protected virtual View SetupView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }

        #endregion

        #region Virtual methods

        protected virtual void ApplyBindings()
        {
            // Any exception from AttachView is swallowed here, so it does not leave this lifecycle
            // call.
            try
            {
                ViewModel.AttachView();
            }
            catch (Exception)
            {
            }
        }

        protected virtual void RemoveBindings()
        {
            // Exceptions from DetachView are swallowed here, the same way as in ApplyBindings.
            try
            {
                ViewModel.DetachView();
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region INavigable

        public override void OnNavigatingFrom(string destPage, IDictionary<string, string> destArguments)
        {
            base.OnNavigatingFrom(destPage, destArguments);
            Console.WriteLine("BaseNavigableFragment.OnNavigatingFrom [{0}]", destPage);
        }

        public override void OnNavigatedTo(string sourcePage, IDictionary<string, string> sourceArguments)
        {
            base.OnNavigatedTo(sourcePage, sourceArguments);
            Console.WriteLine("BaseNavigableFragment.OnNavigatedTo [{0}]", sourcePage);
        }

        public override void OnNavigatedBack(string sourcePage, IDictionary<string, string> sourceArguments)
        {
            base.OnNavigatedBack(sourcePage, sourceArguments);
            Console.WriteLine("BaseNavigableFragment.OnNavigatedBack [{0}]", sourcePage);
        }

        #endregion

        #region Private methods

        private void TryApplyBindings()
        {
            // Both flags must be true, so the binding step waits until the view model and the view
            // both exist.
            if (!viewModelSet || !viewSet)
            {
                return;
            }

            ApplyBindings();
        }

        #endregion

        #region Dispose and memory management

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Runs after base.Dispose on every call, whatever the value of disposing.
            RemoveBindings();
        }

        #endregion

        public void ShowFragmentManager<K>(int ContainerBoxId, BaseNavigableFragment<K> FragmentToAttach, K FragmentViewModel, FragmentManager fm, int fadeIn, int fadeOut) where K : ViewModel
        {
            // Set before the transaction so the fragment already holds its view model when the
            // manager builds its view.
            FragmentToAttach.ViewModel = FragmentViewModel;

            var trans = fm.BeginTransaction();
            // fadeIn and fadeOut are animation resource ids for the entering and exiting
            // fragments.
            trans.SetCustomAnimations(fadeIn, fadeOut);
            // Adds the fragment when the manager reports no fragment list, and otherwise replaces
            // what is in the container. Both paths use the tag "DetailContainer".
            if (fm.Fragments == null)
                trans.Add(ContainerBoxId, FragmentToAttach, "DetailContainer");
            else
                trans.Replace(ContainerBoxId, FragmentToAttach, "DetailContainer");
            // Commit schedules the transaction; Android runs it later on the main thread, not
            // right away.
            trans.Commit();
        }
    }
}

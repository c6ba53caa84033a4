/*
 * Base fragment for navigation pages that carry a view model of type T. Setting the view model
 * through either the typed ViewModel or the untyped ViewModelBase stores it in the same field and
 * then calls OnViewModelSet, which subclasses override to bind. The navigation callbacks are empty
 * hooks.
 */
using GALVEFEN.MobileFramework.MVVM;
using Android.OS;
using Android.Support.V4.App;
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using GALVEFEN.MobileFramework.Navigation;
using Android.Views.Animations;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using Android.Animation;

namespace GALVEFEN.MobileFramework.Android
{
	public class NavigableFragment<T> : Fragment, INavigationPageSpecialized<T>
	{
		private T viewModel;

		#region INavigationPage implementation

		public virtual void OnNavigatedTo(string sourcePage, IDictionary<string, string> sourceArguments)
		{
		}

		public virtual void OnNavigatingFrom(string destPage, IDictionary<string, string> destArguments)
		{
		}

		public virtual void OnNavigatedBack(string sourcePage, IDictionary<string, string> sourceArguments)
		{
		}

		public virtual void OnViewModelSet()
		{
		}

		#endregion

		#region INavigationPageSpecialized implementation

		public NavigableFragment()
		{
		}

		/// <summary>
		/// The constructor Xamarin.Android uses when wrapping an existing Java instance.
		/// </summary>
		public NavigableFragment(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public T ViewModel
		{
			get
			{
				return this.viewModel; 
			}
			set
			{
				this.viewModel = value;
				this.OnViewModelSet();
			}
		}

		public object ViewModelBase
		{
			get
			{
				return this.viewModel;
			}
			set
			{
				// Throws InvalidCastException when value is not a T.
				this.viewModel = (T)value;
				this.OnViewModelSet();
			}
		}

		#endregion
	}
}

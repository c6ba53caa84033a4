/*
 * Recipe list screen. SetupView caches the list and the empty label, and ApplyBindings then
 * attaches a RecipesViewListModelAdapter and binds ShowScheduleTimePicker to a radial time picker.
 * The time chosen in the picker goes to CommandScheduleRecipeExtended. The isMainRecipes flag from
 * the constructor is passed to the adapter.
 */
using Android.Support.V4.App;
using Android.Views;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework;
using GALVEFEN.MobileFramework.Android;
using System;
using GALVEFEN.Bravedor.Common;
using GALVEFEN.MobileFramework.Bindings;
using System.Collections.Generic;
using Android.Widget;
using Android.Net.Wifi;
using Android.Text.Method;
using Android.Media;
using Android.Content;
using Android.App;
using Android.Util;
using DK.Ostebaronen.Droid.ViewPagerIndicator;
using Android.Widget;
using Android.Graphics;
using Android.Text;
using GALVEFEN.MobileFramework.MVVM;
using Android.Support.V4.Content;

using System.Linq.Expressions;
using FortySevenDeg.SwipeListView;
using Android.Views.Animations;
using Android.Animation;
using Android.OS;
using Java.Lang;

namespace com.bravedor.tallato.Views
{
	public class RecipesView : BaseView<RecipesViewModel>
	{
		private ListView recipeItems;
		private TextView emptyLabel;
		private bool isMainRecipes = false;

		/// <summary>
		/// Read by the picker binding as its current value; this class never sets it.
		/// </summary>
		public bool ScheduleTimerPickerVisible { get; set; }

		public RecipesView(bool IsMainRecipes) : base(Resource.Layout.RecipesView)
		{
			this.isMainRecipes = IsMainRecipes;
		}

		/// <summary>
		/// This constructor leaves isMainRecipes false.
		/// </summary>
		public RecipesView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(Resource.Layout.RecipesView)
		{

		}

		protected override View SetupView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
		{
			// Caches the views here because ApplyBindings uses them.
			View ret = base.SetupView(inflater, container, savedInstanceState);
			recipeItems = ret.FindViewById<ListView>(Resource.Id.recipeItems);
			emptyLabel = ret.FindViewById<TextView>(Resource.Id.emptyLabel);
			return ret;
		}

		/// <summary>
		/// A false value does nothing; the method returns true in both cases.
		/// </summary>
		private bool ShowScheduleTimePicker (bool show)
		{
			if (show) {
				// The chosen AlarmTime is passed as both arguments of TryExecuteCommand.
				RadialTimePickerDialogCustom.NewWithAlarmTime ((at) => {
					(base.ViewModel.CommandScheduleRecipeExtended as Command<AlarmTime>).TryExecuteCommand (at, at);
				}).Show (FragmentManager, null);
			}

			return true;
		}

		protected override void ApplyBindings ()
		{
			base.ApplyBindings ();
			recipeItems.Adapter = new RecipesViewListModelAdapter (recipeItems, Activity, ViewModel, isMainRecipes, this);
			Bindings.Bind (GetView (), ViewModel, "ShowScheduleTimePicker", BindingAdapterBase.Create<bool> (Activity, this, () => ScheduleTimerPickerVisible, typeof(BindingAdapterBase), (v) => {
				return ShowScheduleTimePicker ((bool)v);
			}, null));

			// Evaluated once per ApplyBindings, so it does not follow later changes in the number
			// of rows.
			emptyLabel.Visibility = recipeItems.Adapter.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
		}

		protected override void RemoveBindings ()
		{
			base.RemoveBindings ();
			recipeItems.Adapter = null;
		}

		public override void OnNavigatedTo (string sourcePage, IDictionary<string, string> sourceArguments)
		{
			base.OnNavigatedTo (sourcePage, sourceArguments);
		}

	}
}

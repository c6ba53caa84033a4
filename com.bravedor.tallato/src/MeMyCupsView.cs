/*
 * Shows cup statistics for a period that the user picks from four bar controls wired to view-model
 * commands. Each new GraphDataCollection builds a new ChartFragment that replaces the one in the
 * chart container. Later peak text and value changes go into that fragment, and the fragment
 * reports its last visible data index back through a command. A spinning wait image follows
 * ShowWait, and a PropertyChanged handler restyles the bar whenever Period changes, until Dispose
 * detaches it. ApplyBindings relies on ctlProgressWait and waitAnimation, which SetupView fills
 * in.
 */
using System;
using System.ComponentModel;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework.Bindings;
using GALVEFEN.MobileFramework.MVVM;
using static GALVEFEN.Bravedor.CoffeeMachine.Core.MeMyCupsViewModel;
using GALVEFEN.MobileFramework.Android;
using Android.Content;
using Android.Support.V4.App;
using Android.Views;
using Android.Views.Animations;

namespace com.bravedor.tallato
{
	public class MeMyCupsView: BaseView<MeMyCupsViewModel>
	{
		public MeMyCupsView(): base(Resource.Layout.MeMyCupsView)
		{
		}

		public MeMyCupsView(IntPtr javaReference, JniHandleOwnership transfer):base (Resource.Layout.MeMyCupsView)
		{
		}

		ImageView fakeChartImage;
		Bitmap bmpFakeWeek, bmpFakeMonth, bmpFakeYear, bmpFakeAll;
		/// <summary>
		/// Null until the first GraphDataCollection push; the peak bindings do nothing while it is
		/// null.
		/// </summary>
		private ChartFragment currentFragment;
		
		private ImageView ctlProgressWait;
		private Animation waitAnimation;

		protected override View SetupView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = base.SetupView(inflater, container, savedInstanceState);
			
			ctlProgressWait = view.FindViewById<ImageView>(Resource.Id.ctlProgressWait);
			// The animation is loaded once and reused each time the wait image starts spinning.
			waitAnimation = AnimationUtils.LoadAnimation(this.Activity, Resource.Animation.rotaterepeat);
			
			
			return view;
		}
		
		/// <summary>
		/// Detaches the handler added at the end of ApplyBindings, so the view model's event no
		/// longer points at this view after disposal.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (ViewModel != null)
				ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
			base.Dispose(disposing);
		}
		
		protected override void ApplyBindings()
		{
			base.ApplyBindings();
			
			//apply font
			ApplyFont(Resource.Id.txtPeriodName, 300, Android.Graphics.TypefaceStyle.Normal);
			
			// Styles the bar for the starting period here, because the handler attached later
			// reacts only to changes.
			setBarFonts(ViewModel.Period, GetView());
			
			//binds
			Bindings.BindClick(Resource.Id.periodWeekControl, ViewModel.CommandPeriodWeek);
			Bindings.BindClick(Resource.Id.periodMonthControl, ViewModel.CommandPeriodMonth);
			Bindings.BindClick(Resource.Id.periodYearControl, ViewModel.CommandPeriodYear);
			Bindings.BindClick(Resource.Id.periodAllControl, ViewModel.CommandPeriodAll);
			
			//initial bars state
			Bindings.BindVisibilityOn(Resource.Id.periodWeek, ViewModel, "Period", v => ViewModel.Period == PeriodType.Week);
			Bindings.BindVisibilityOn(Resource.Id.periodMonth, ViewModel, "Period", v => ViewModel.Period == PeriodType.Month);
			Bindings.BindVisibilityOn(Resource.Id.periodYear, ViewModel, "Period", v => ViewModel.Period == PeriodType.Year);
			
			Bindings.BindText(Resource.Id.txtPeriodName, ViewModel, () => ((MeMyCupsViewModel) ViewModel).PeriodDescription); 
		
			
			// A new collection replaces the whole fragment. The peak values are copied in after
			// the replace so the new chart starts with the current peak.
			ViewModel.BindProperty(p => p.GraphDataCollection).OneWay(v=>
			{
				//Bind last index track back to data model
				var fr = new ChartFragment() { Data = ViewModel.GraphDataCollection, LastVisibleDataIndexChanged = (idx) => ViewModel.CommandLastDataIndexChanged.TryExecuteCommand(idx)};
				
				FragmentManager.BeginTransaction().Replace(Resource.Id.chartFragment, fr).Commit();
				
				currentFragment = fr;
				
				currentFragment.PeakText = ViewModel.PeakDescription;
				currentFragment.PeakValue = ViewModel.PeakValue;
			});

			// Later peak changes update the existing fragment without rebuilding it.
			ViewModel.BindProperty(p=>p.PeakValue).OneWay((v) =>
				{
					if (currentFragment == null)
						return;
					currentFragment.PeakValue = v;
				});
			
			ViewModel.BindProperty(p=>p.PeakDescription).OneWay((v) =>
				{
					if (currentFragment == null)
						return;
					currentFragment.PeakText = v;
				});
			
			
			//busy indicator
			ctlProgressWait.BindVisibilityOn(ViewModel, "ShowWait", v =>
			{
				// Starts or clears the rotation along with the visibility decision. The returned
				// bool drives visibility, so the spin runs only while the image shows.
				if ((bool)v)
				{
					ctlProgressWait.StartAnimation(waitAnimation);
				} else
				{
					ctlProgressWait.ClearAnimation();
				}
				return (bool)v;
			});
			
			//solve the bold fonts effect after click
			ViewModel.PropertyChanged += ViewModel_PropertyChanged;
		}

		private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Period")
				setBarFonts(ViewModel.Period, GetView());
		}

		private void setBarFonts(PeriodType periodType, View rootView)
		{
			setbarFont(Resource.Id.periodWeekControl, periodType == PeriodType.Week, rootView);
			setbarFont(Resource.Id.periodMonthControl, periodType == PeriodType.Month, rootView);
			setbarFont(Resource.Id.periodYearControl, periodType == PeriodType.Year, rootView);
			setbarFont(Resource.Id.periodAllControl, periodType == PeriodType.All, rootView);
		}

		/// <summary>
		/// For Period Month, the month button gets size 14 and weight 700, and the other three get
		/// 12 and 300.
		/// </summary>
		private void setbarFont(int resourceID, bool isBold, View viewRoot)
		{
			(viewRoot.FindViewById<Button>(resourceID)).TextSize = isBold ? 14 : 12;
			ApplyFont(resourceID, (isBold) ? 700 : 300, Android.Graphics.TypefaceStyle.Normal);
		}
	}
}

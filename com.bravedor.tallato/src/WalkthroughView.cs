/*
 * Sets up a walkthrough pager when bindings are applied, and partly undoes that setup when they
 * are removed. ApplyBindings styles a go label and a skip label and binds both to the Skip
 * command. It also hides the host activity's bottom tab bar, binds one page layout per
 * WalkthroughPage with an image chosen from its PageID, reports page changes to BrowsePage and
 * attaches the circle indicator. RemoveBindings shows the tab bar again, so the two methods must
 * stay paired.
 */
using System;
using System.Linq.Expressions;
using Android.Views;
using Android.Widget;
using GALVEFEN.Bravedor.Common;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework.Android;
using Android.Graphics;
using DK.Ostebaronen.Droid.ViewPagerIndicator;
using Android.App;
using Android.Support.V4.View;

namespace com.bravedor.tallato
{
	public class WalkthroughView : BaseView<WalkthroughViewModel>
	{
		public WalkthroughView () : base (Resource.Layout.PartialWalkthroughView) {}

		public WalkthroughView (IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base (Resource.Layout.PartialWalkthroughView) {}

		protected override void ApplyBindings()
		{
			base.ApplyBindings();

			ApplyFont(Resource.Id.skipTextView, 300, TypefaceStyle.Normal);
			ApplyFont(Resource.Id.goTextView, 300, TypefaceStyle.Normal);
			// Both labels use the same Command_Close text; only their visibility differs.
			ApplyText(Resource.Id.skipTextView, "Command_Close");
			ApplyText(Resource.Id.goTextView, "Command_Close");

			Bindings.BindClick(Resource.Id.goTextView, ViewModel.Skip);
			Bindings.BindClick(Resource.Id.skipTextView, ViewModel.Skip);

			// On and Off bound to the same flag show exactly one label: go when ShowGoButton is
			// true, skip otherwise.
			Bindings.BindVisibilityOn(Resource.Id.goTextView, ViewModel, () => ViewModel.ShowGoButton);
			Bindings.BindVisibilityOff(Resource.Id.skipTextView, ViewModel, () => ViewModel.ShowGoButton);

			//Start tabs visibility
			var bottomTabLayout = ((Activity)GetView ().Context).FindViewById (Resource.Id.bottomTabLayout);
			// The host activity may lack this view, so the lookup is checked before the view is
			// hidden.
			if (bottomTabLayout != null) 
			{
				bottomTabLayout.Visibility = ViewStates.Gone;
			}
			//End tabs visibility

			var vpPager = GetView().FindViewById<ViewPager>(Resource.Id.pager);

			Bindings.BindPager<WalkthroughViewModel, WalkthroughPage> (
				vpPager, 
				ViewModel, 
				Resource.Layout.PartialWalkthroughPageItemView,
				new Action<BindingCollection, View, WalkthroughPage>((SubBindings, v, i) =>
				{
					var Image = v.FindViewById<ImageView>(Resource.Id.Image);
					SubBindings.BindImage(Image, i, "PageID", (obj) => { 
						try
						{
							// A null PageID makes .Value throw, and the catch falls through to
							// return null, so that page shows no image instead of failing.
							var PageID = ((int?)obj);
							return Utils.GetWalkthroughPageImage(PageID.Value, Activity.Resources);
						} catch (Exception) {}
						return null;
					});
				}),
				new Action<BindingCollection, View, WalkthroughPage>((SubBindings, v, i) =>
				{
					// The second action clears that page's sub-bindings.
					SubBindings.RemoveBindings();
				}));

			//bind pager
			vpPager.PageSelected += (sender, e) => 
			{
				// Passes the newly selected page index to the view model.
				ViewModel.BrowsePage.Execute(e.Position);
			};

			var indicator = GetView().FindViewById<CirclePageIndicator>(Resource.Id.indicator);
			indicator.SetViewPager (vpPager);
		}

		/// <summary>
		/// Removes the bindings.
		/// </summary>
		protected override void RemoveBindings()
		{
			// Undoes the tab-bar hiding done in ApplyBindings.
			base.RemoveBindings();

			//Start tabs visibility
			var bottomTabLayout = ((Activity)GetView ().Context).FindViewById (Resource.Id.bottomTabLayout);
			if (bottomTabLayout != null) 
			{
				bottomTabLayout.Visibility = ViewStates.Visible;
			}
			//End tabs visibility

			Bindings.RemoveBindings();
		}
	}
}

/*
 * Replenishment screen that lists places from the view model and shows a spinning loader while
 * ShowLoader is true. SetupView starts the loader animation, but only when Activity is set. It
 * also stores the loader container and the list view, and ApplyBindings then relies on those
 * fields, so SetupView has to run first. ApplyBindings sets fonts and localized texts and attaches
 * the list adapter. It also switches two button blocks on ShowConfiguredLocations and
 * ShowNoLocations and drives the loader through a custom visibility callback. Both buttons run
 * CommandSearchAdd, and tapping a row runs CommandSelectLocation with that place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.MobileFramework.MVVM;

namespace com.bravedor.tallato.Views
{
	class DRSReplenishmentView : BaseView<DRSReplenishmentViewModel>
	{
        Button buttonSearchAdd;
        /// <summary>
        /// Assigned in SetupView and used by ApplyBindings to attach the adapter and the click
        /// handler.
        /// </summary>
        ListView locationList;

        public DRSReplenishmentView() : base(Resource.Layout.DRSReplenishmentView)
        {
            // Empty
        }

		/// <summary>
		/// Constructor called from the Android framework
		/// </summary>
		/// <param name="javaReference"></param>
		/// <param name="transfer"></param>
		public DRSReplenishmentView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(Resource.Layout.DRSReplenishmentView)
		{
		}

        /// <summary>
        /// Assigned only when Activity was non-null during SetupView. The ShowLoader callback
        /// clears its animation when the loader is hidden.
        /// </summary>
        Android.Widget.ImageView loaderImage;
        RelativeLayout loaderContainer;

        protected override View SetupView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base builds the view. The loader and list lookups below search inside it, so the
            // layout must contain those ids.
            View view = base.SetupView(inflater, container, savedInstanceState);

            // Load animation of the loader
            if (Activity != null)
            {
                // The animation starts at setup, so the loader is already spinning before the
                // first ShowLoader value arrives.
                var imageAnim = Android.Views.Animations.AnimationUtils.LoadAnimation(Activity, Resource.Animation.loader_circle);
                loaderImage = view.FindViewById<ImageView>(Resource.Id.replenish1_loader_image);
                loaderImage.StartAnimation(imageAnim);
            }
            // Kept in a field so the ShowLoader callback can set its visibility directly.
            loaderContainer = view.FindViewById<RelativeLayout>(Resource.Id.replenish1_loader_container);
            locationList = view.FindViewById<ListView>(Resource.Id.locationList);

            return view;
        }

        protected override void ApplyBindings()
        {
            base.ApplyBindings();

            // Model: (R.id.line1, Bold), (R.id.line2, Light), (R.id.buttonSearchAdd, Bold), (R.id.buttonAddLocation, Bold)
            ApplyFont(Resource.Id.line1, 700, TypefaceStyle.Normal);
            ApplyFont(Resource.Id.line2, 300, TypefaceStyle.Normal);
            ApplyFont(Resource.Id.buttonSearchAdd, 700, TypefaceStyle.Normal);
            ApplyFont(Resource.Id.buttonAddLocation, 700, TypefaceStyle.Normal);

            ApplyText(Resource.Id.line1, "DRSReplenishment_Message");
            ApplyText(Resource.Id.line2, "DRSReplenishment_Message2");
            ApplyText(Resource.Id.buttonSearchAdd, "DRSReplenishment_ButtonSearchMachine");
            ApplyText(Resource.Id.buttonAddLocation, "DRSReplenishment_ButtonAddMachine");

            // The adapter is given the same ViewModel whose Items the click handler indexes.
            locationList.Adapter = new DRSReplenishmentView.ListViewModelAdapter(locationList, Activity, ViewModel);
            locationList.ItemClick += ItemClick;

            // Two alternative button blocks. searchButton is shown while configured locations
            // exist and searchButton2 when there are none, each following its own view-model flag.
            Bindings.BindVisibilityOn<DRSReplenishmentViewModel>(Resource.Id.searchButton, ViewModel, v => v.ShowConfiguredLocations);
            Bindings.BindVisibilityOn<DRSReplenishmentViewModel>(Resource.Id.searchButton2, ViewModel, v => v.ShowNoLocations);

            // Bound by property name "ShowLoader" with a callback. The callback receives the new
            // value as an object, so the property must hold a bool or the cast below throws.
            Bindings.BindVisibilityOn(Resource.Id.replenish1_loader_container, ViewModel, "ShowLoader", v =>
            {
                var visible = (bool)v;

                if (!visible)
                {
                    // stop animation when loaded is hidden: Avoid semitransparent layers over the screen
                    loaderImage.ClearAnimation();
                }

                // set manually in code
                loaderContainer.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;

                // Returns the same flag that was applied, so the binding result matches the
                // visibility set manually above.
                return visible;
            });

            // Both buttons run the same command, so searching and adding a machine share one entry
            // point in the view model.
            Bindings.BindClick(Resource.Id.buttonAddLocation, ViewModel.CommandSearchAdd);
            Bindings.BindClick(Resource.Id.buttonSearchAdd, ViewModel.CommandSearchAdd);
        }

        // execute the command to open the select location view
        private void ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // e.Position indexes ViewModel.Items directly; tapping the first row passes Items[0]
            // to the command.
            DRSReplenishmentViewModel.DRSPlaceItem item = ViewModel.Items[e.Position];
            ViewModel.CommandSelectLocation.Execute(item);
        }

        // optional items template
        class ListViewModelAdapter : BaseListViewModelAdapter<DRSReplenishmentViewModel, DRSReplenishmentViewModel.DRSPlaceItem>
        {
            /// <summary>
            /// One BindingCollection per row view, so a recycled row reuses its own collection.
            /// </summary>
            Dictionary<View, BindingCollection> bindingDictionary = new Dictionary<View, BindingCollection>();

            public ListViewModelAdapter(Object target, Activity activity, DRSReplenishmentViewModel viewModel) : base(target, activity, viewModel)
            {
                // intentionally empty
            }

            protected override int GetResourceLayoutId(int position)
            {
                return Resource.Layout.DRSReplenishmentViewItem;
            }

            protected override void AttachItemTemplateBindings(DRSReplenishmentViewModel.DRSPlaceItem item, View view)
            {
                BindingCollection bindings;
                if (!bindingDictionary.TryGetValue(view, out bindings))
                {
                    bindings = new BindingCollection(view);
                    bindingDictionary.Add(view, bindings);
                }
                // Model: (R.id.placeItemTitle, Bold), (R.id.placeItemInfo, Light)
                view.ApplyFont(Resource.Id.placeItemTitle, 700, TypefaceStyle.Normal);
                view.ApplyFont(Resource.Id.placeItemInfo, 300, TypefaceStyle.Normal);

                bindings.BindText<DRSReplenishmentViewModel.DRSPlaceItem>(Resource.Id.placeItemTitle, item, i => i.Name);
                bindings.BindText<DRSReplenishmentViewModel.DRSPlaceItem>(Resource.Id.placeItemInfo, item, i => i.Status);

                var statusText = view.FindViewById<TextView>(Resource.Id.placeItemInfo);
                // The colour follows IsActive. Active items use the colour resource
                // bravedorWhiteAlpha30, and inactive ones fixed red (209, 36, 32), as in the
                // location dialog.
                bindings.Bind(statusText, item, (i) => i.IsActive, v =>
                {
                    if (v)
                    {
                        statusText.SetTextColor(activity.Resources.GetColor(Resource.Color.bravedorWhiteAlpha30));
                    }
                    else
                    {
                        statusText.SetTextColor(new Android.Graphics.Color(209, 36, 32));
                    }
                });
            }

            protected override void DetachItemTemplateBindings(DRSReplenishmentViewModel.DRSPlaceItem item, View view)
            {
                // Throws KeyNotFoundException if the view was never attached. Removing the entry
                // lets the next attach of the same view start with a fresh collection.
                bindingDictionary[view].RemoveBindings();
                bindingDictionary.Remove(view);
            }
        }

    }
}

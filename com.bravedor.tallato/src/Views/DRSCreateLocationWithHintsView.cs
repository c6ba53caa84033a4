/*
 * Shows a list of locations for the user to pick from, plus a rotating loader overlay, both driven
 * by a DRSCreateLocationWithHintsViewModel. SetupView looks up the loader and list widgets and
 * gives the list an adapter over the same view model. ApplyBindings then sets fonts and localized
 * texts and ties visibility to the view model's flags. Tapping a row runs the view model's
 * select-location command with the matching item. Each row view keeps its own binding collection
 * in the adapter, created when the row is attached and released when it is detached.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Android.Graphics;
using GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.MobileFramework.MVVM;
using com.bravedor.tallato.Views;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using System.Linq.Expressions;

namespace com.bravedor.tallato.Views
{
    class DRSCreateLocationWithHintsView : BaseView<DRSCreateLocationWithHintsViewModel>
    {
        private ListView LocationList;

        RelativeLayout loaderContainer;
        ImageView loaderImage;

        public DRSCreateLocationWithHintsView() : base(Resource.Layout.DRSCreateLocationWithHintsView)
        { }

        public DRSCreateLocationWithHintsView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(Resource.Layout.DRSCreateLocationWithHintsView)
        { }

        /// <summary>
        /// The tapped row's position is used as an index into ViewModel.Items, so this relies on
        /// the rows being in Items order. For example, tapping position 2 runs
        /// CommandSelectLocation with Items[2].
        /// </summary>
        private void ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var item = ViewModel.Items[e.Position];
            ViewModel.CommandSelectLocation.Execute(item);
        }

        protected override View SetupView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.SetupView(inflater, container, savedInstanceState);
            loaderContainer = view.FindViewById<RelativeLayout>(Resource.Id.LoaderContainer);
            loaderImage = view.FindViewById<ImageView>(Resource.Id.LoaderImage);


            LocationList = view.FindViewById<ListView>(Resource.Id.LocationList);
            // The adapter gets the same ViewModel as this view, so the rows and ItemClick read
            // from one item source.
            LocationList.Adapter = new ListViewModelAdapter(LocationList, Activity, ViewModel);

            LocationList.ItemClick += ItemClick;
            return view;
        }

        protected override void ApplyBindings()
        {
            base.ApplyBindings();

            ApplyFont(Resource.Id.PickPlace_TEXT, Utils.FONT_MONT_BOLD);
            ApplyFont(Resource.Id.Message_TEXT, Utils.FONT_MONT_LIGHT);
            ApplyFont(Resource.Id.loaderLocationText, Utils.FONT_MONT_LIGHT);
            ApplyFont(Resource.Id.LoaderPlaceInfo_TEXT, Utils.FONT_MONT_BOLD);

            ApplyText(Resource.Id.PickPlace_TEXT, "DRSCreateLocationWithHints_PickPlace");
            ApplyText(Resource.Id.Message_TEXT, "DRSCreateLocationWithHints_Message");
            ApplyText(Resource.Id.loaderLocationText, "DRSCreateLocationWithHints_Loader");
            ApplyText(Resource.Id.LoaderPlaceInfo_TEXT, "DRSCreateLocationWithHints_LoaderInfo");

            Bindings.BindVisibilityOn(Resource.Id.partGpsList, ViewModel, () => ViewModel.ShowCreateLocation);

            // This converter runs whenever ShowLoader changes. On true it loads the rotate
            // animation and starts it on the loader image. It then sets the container's visibility
            // itself and returns the flag unchanged. It uses the fields assigned in SetupView, so
            // those lookups must have run first.
            Bindings.BindVisibilityOn(Resource.Id.LoaderContainer, ViewModel, "ShowLoader", (v) =>
            {
                var showLoader = (bool)v;
                if (showLoader)
                {
                    Animation newAnimation = AnimationUtils.LoadAnimation(Activity, Resource.Animation.rotate);
                    loaderImage.StartAnimation(newAnimation);
                }

                loaderContainer.Visibility = showLoader ? ViewStates.Visible : ViewStates.Gone;

                return showLoader;
            }
            );
        }

        protected override void RemoveBindings()
        {
            base.RemoveBindings();
        }

        private class ListViewModelAdapter : BaseListViewModelAdapter<DRSCreateLocationWithHintsViewModel, DRSLocationSimpleItemViewModel>
        {
            /// <summary>
            /// Maps each row view to the bindings attached to it. A row view that is handed back
            /// for another item reuses its one collection instead of gaining another.
            /// </summary>
            private Dictionary<View, BindingCollection> bindingDictionary = new Dictionary<View, BindingCollection>();

            public ListViewModelAdapter(object target, Activity activity, DRSCreateLocationWithHintsViewModel viewModel)
                : base(target, activity, viewModel) { }

            protected override int GetResourceLayoutId(int position)
            {
                return Resource.Layout.DRSListLocation;
            }

            protected override void AttachItemTemplateBindings(DRSLocationSimpleItemViewModel item, View view)
            {
                BindingCollection bindings;
                if (!bindingDictionary.TryGetValue(view, out bindings))
                {
                    bindings = new BindingCollection(view);
                    bindingDictionary.Add(view, bindings);
                }

                Utils.ApplyFont(view, Resource.Id.nameLocationList, Utils.FONT_MONT_BOLD);

                bindings.BindText(Resource.Id.nameLocationList, item, () => item.Text);
            }

            /// <summary>
            /// Expects an earlier attach for this same view, because the dictionary indexer throws
            /// KeyNotFoundException otherwise. Removing the entry lets the view be attached again
            /// later.
            /// </summary>
            protected override void DetachItemTemplateBindings(DRSLocationSimpleItemViewModel item, View view)
            {
                bindingDictionary[view].RemoveBindings();
                bindingDictionary.Remove(view);
            }
        }
    }
}

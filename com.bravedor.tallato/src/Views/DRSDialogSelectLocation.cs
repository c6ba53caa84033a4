/*
 * Shows a dialog that lists locations from the view model. Tapping a row runs
 * CommandSelectLocation with that row's item, and the create button runs CommandCreateLocation.
 * OnCreateDialogView first subscribes to the view model's Dismiss event. It then inflates the
 * layout, sets fonts and localized texts, attaches the list adapter, and returns a DialogDef
 * holding the view, the cancel strip and the title bar. OnDestroyView removes the bindings and
 * unsubscribes. The nested adapter keeps one BindingCollection for each row view, creating it when
 * the row is attached and removing it when the row is detached.
 */
using Android.OS;
using Android.Widget;
using Android.Views;
using GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels;
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.MobileFramework.Android;
using Android.App;
using System;
using System.Collections.Generic;
using Android.Graphics;
using GALVEFEN.MobileFramework;
using Android.Content;

/* Warning: This comment is part of the designer and should not be removed! 
@model com.bravedor.tallato.Views.DRSDialogSelectLocation
@using System.Linq.Expressions
@addTagHelper  *, GALVEFEN.MobileFramework
 */

namespace com.bravedor.tallato.Views
{

    class DRSDialogSelectLocation : BaseDialogFragment<DRSDialogSelectLocationViewModel>
    {
        /// <summary>
        /// Holds the dialog-level bindings. It is created in OnCreateDialogView and cleared in
        /// OnDestroyView, so a new one is made on each view creation.
        /// </summary>
        BindingCollection bindings;
        ListView locationList;
        Button createPlaceButton;

        protected override DialogDef OnCreateDialogView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Paired with the unsubscribe in OnDestroyView. Each create/destroy cycle must
            // balance, or HandleDismiss would be attached more than once and run once per extra
            // subscription.
            ViewModel.Dismiss += HandleDismiss;
            // Inflate the layout for this Dialog
            View view = inflater.Inflate(Resource.Layout.DRSDialogSelectLocationView, null);
            bindings = new BindingCollection(view);
            
            // get reference to title and cancel strip
            var titleBar = view.FindViewById(Resource.Id.titlebar);
            var cancelStrip = view.FindViewById(Resource.Id.cancel_strip);

            // Model: (R.id.drsSelectDRSTitle, Light), (R.id.dialog1_text1, Light), (R.id.dialog1_text3, Light), (R.id.dialog1_createPlaceButton, Bold), Translator.GetString("DRSDialogSelectLocation_ButtonCreatePlace")
            view.ApplyFont(Resource.Id.drsSelectDRSTitle, 300, TypefaceStyle.Normal);
            view.ApplyFont(Resource.Id.dialog1_text1, 300, TypefaceStyle.Normal);
            view.ApplyFont(Resource.Id.dialog1_text3, 300, TypefaceStyle.Normal);
            view.ApplyFont(Resource.Id.dialog1_createPlaceButton, 700, TypefaceStyle.Normal);

            // The strings are translation keys, as the Translator.GetString call in the model line
            // shows, not literal text.
            view.ApplyText(Resource.Id.drsSelectDRSTitle, "DRSDialogSelectLocation_Title");
            view.ApplyText(Resource.Id.dialog1_text1, "DRSDialogSelectLocation_LocationMessage");
            view.ApplyText(Resource.Id.dialog1_text3, "DRSDialogSelectLocation_Divider");
            view.ApplyText(Resource.Id.dialog1_createPlaceButton, "DRSDialogSelectLocation_ButtonCreatePlace");

            locationList = view.FindViewById<ListView>(Resource.Id.dialog1_locationList);
            // The adapter gets the same ViewModel whose Items the click handler indexes, so row
            // positions and item indices refer to the same collection.
            locationList.Adapter = new DRSDialogSelectLocation.ListViewModelAdapter(locationList, Activity, ViewModel);
            locationList.ItemClick += ItemClick;

            // The button's click goes straight to the view-model command, and the dialog holds no
            // create logic of its own.
            bindings.BindClick(Resource.Id.dialog1_createPlaceButton, ViewModel.CommandCreateLocation);

            return new DialogDef(view, cancelStrip, titleBar, false);
        }

        // execute the command to bind the drs to the location
        private void ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // e.Position is used directly as an index into ViewModel.Items. This holds as long as
            // the adapter shows Items in order with no extra rows; for example, tapping the third
            // row runs the command with Items[2].
            var item = ViewModel.Items[e.Position];
            ViewModel.CommandSelectLocation.Execute(item);
        }

        void HandleDismiss(object sender, EventArgs e)
        {
            // Lets view-model code close the dialog by raising Dismiss instead of holding a
            // reference to the fragment.
            dismiss();
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            // Unbinding after the base teardown stops view-model changes from updating views that
            // belong to a destroyed dialog.
            bindings.RemoveBindings();
            ViewModel.Dismiss -= HandleDismiss;
        }

        // optional items template
        class ListViewModelAdapter : BaseListViewModelAdapter<DRSDialogSelectLocationViewModel, DRSDialogSelectLocationViewModel.DRSLocationItemViewModel>
        {
            /// <summary>
            /// Keyed by row view. A recycled row view reuses the collection it already owns instead
            /// of getting a second one.
            /// </summary>
            Dictionary<View, BindingCollection> bindingDictionary = new Dictionary<View, BindingCollection>();

            public ListViewModelAdapter(Object target, Activity activity, DRSDialogSelectLocationViewModel viewModel) : base(target, activity, viewModel)
            {
                // intentionally empty
            }

            protected override int GetResourceLayoutId(int position)
            {
                return Resource.Layout.DRSDialogSelectLocationViewItem;
            }

            protected override void AttachItemTemplateBindings(DRSDialogSelectLocationViewModel.DRSLocationItemViewModel item, View view)
            {
                BindingCollection bindings;
                // A row view that has been attached before, and not yet detached, keeps its
                // existing collection, and the new bindings are added to it.
                if (!bindingDictionary.TryGetValue(view, out bindings))
                {
                    bindings = new BindingCollection(view);
                    bindingDictionary.Add(view, bindings);
                }
                // Model: (R.id.listItemTitle, Light), (R.id.listItemInfo, Light)
                view.ApplyFont(Resource.Id.listItemTitle, 300, TypefaceStyle.Normal);
                view.ApplyFont(Resource.Id.listItemInfo, 300, TypefaceStyle.Normal);
            
                bindings.BindText<DRSDialogSelectLocationViewModel.DRSLocationItemViewModel>(Resource.Id.listItemTitle, item, i => i.Name);
                bindings.BindText<DRSDialogSelectLocationViewModel.DRSLocationItemViewModel>(Resource.Id.listItemInfo, item, i => i.Status);

                var statusText = view.FindViewById<TextView>(Resource.Id.listItemInfo);
                // The colour follows IsActive through the binding: an active item gets dark grey
                // (60, 60, 60) and an inactive one red (209, 36, 32), updating whenever the flag
                // changes.
                bindings.Bind(statusText, item, (i) => i.IsActive, v =>
                {
                    if (v)
                    {
                        statusText.SetTextColor(new Android.Graphics.Color(60, 60, 60));
                    }
                    else
                    {
                        statusText.SetTextColor(new Android.Graphics.Color(209, 36, 32));
                    }
                });
            }

            protected override void DetachItemTemplateBindings(DRSDialogSelectLocationViewModel.DRSLocationItemViewModel item, View view)
            {
                // The indexer throws KeyNotFoundException for a view that was never attached, so
                // detach must only follow an attach for the same view. Removing the entry makes
                // the next attach build a fresh collection.
                bindingDictionary[view].RemoveBindings();
                bindingDictionary.Remove(view);
            }
        }
    }
}

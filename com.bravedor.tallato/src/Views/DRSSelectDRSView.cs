/*
 * Screen that lists DRS items, each with an image and a title. Tapping a row runs CommandSelectDRS
 * with that item. Unlike the other screens, it overrides OnCreateView and does its own work there:
 * inflating the layout, setting the header font and text, and attaching the adapter. ApplyBindings
 * and RemoveBindings only call the base. The nested adapter keeps one BindingCollection per row
 * view, and its image binding turns each non-null ImageData value into a scaled bitmap.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels;
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.MobileFramework.Android;
using Android.Content;
using Android.App;
using Android.Graphics;

/* Warning: This comment is part of the model definition and should not be removed! 
@model com.bravedor.tallato.Views.DRSSelectDRSView
@using System.Linq.Expressions
@addTagHelper  *, GALVEFEN.MobileFramework
 */

namespace com.bravedor.tallato.Views
{
    class DRSSelectDRSView : BaseView<DRSSelectDRSViewModel>
    {
        /// <summary>
        /// Set in OnCreateView and used there to attach the adapter and the click handler.
        /// </summary>
        private ListView DRSList;

        public DRSSelectDRSView() : base(Resource.Layout.DRSSelectDRSView)
        {
        }

        public DRSSelectDRSView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(Resource.Layout.DRSSelectDRSView)
        {
        }

        /// <summary>
        /// Inflates the layout here with a null root and returns it, instead of relying on the base
        /// SetupView like the other screens.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflate the layout for this fragment
            View view = inflater.Inflate(Resource.Layout.DRSSelectDRSView, null);

            // Model: (R.id.message1, Bold), Translator.GetString("DRSSelectDRS_Header")
            view.ApplyFont(Resource.Id.message1, 700, TypefaceStyle.Normal);
            // The string is a translation key, as the Translator.GetString call in the model line
            // shows.
            view.ApplyText(Resource.Id.message1, "DRSSelectDRS_Header");

            DRSList = view.FindViewById<ListView>(Resource.Id.drsList);
            // The adapter works on the same ViewModel whose Items the click handler indexes, so
            // positions map one to one onto items.
            DRSList.Adapter = new DRSSelectDRSView.ListViewModelAdapter(DRSList, Activity, ViewModel);
            DRSList.ItemClick += ItemClick;

            // Return your View object from onCreateView.
            return view;
        }

        // execute the command "Select drs" from the viewModel
        private void ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // e.Position is the index into ViewModel.Items; tapping the second row selects
            // Items[1].
            DRSSelectDRSViewModel.DRSDRSItemViewModel item = ViewModel.Items[e.Position];
            ViewModel.CommandSelectDRS.Execute(item);
        }

        protected override void ApplyBindings()
        {
            base.ApplyBindings();
        }

        protected override void RemoveBindings()
        {
            base.RemoveBindings();
        }

        // optional items template
        class ListViewModelAdapter : BaseListViewModelAdapter<DRSSelectDRSViewModel, DRSSelectDRSViewModel.DRSDRSItemViewModel>
        {
            /// <summary>
            /// Holds each row view's bindings from attach to detach, so a recycled row reuses its
            /// collection.
            /// </summary>
            Dictionary<View, BindingCollection> bindingDictionary = new Dictionary<View, BindingCollection>();

            public ListViewModelAdapter(Object target, Activity activity, DRSSelectDRSViewModel viewModel) : base(target, activity, viewModel)
            {
                // intentionally empty
            }

            protected override int GetResourceLayoutId(int position)
            {
                return Resource.Layout.DRSSelectDRSViewItem;
            }

            protected override void AttachItemTemplateBindings(DRSSelectDRSViewModel.DRSDRSItemViewModel item, View view)
            {
                BindingCollection bindings;
                if (!bindingDictionary.TryGetValue(view, out bindings))
                {
                    bindings = new BindingCollection(view);
                    bindingDictionary.Add(view, bindings);
                }

                // Model: (R.id.drsItemTitle, Light)
                view.ApplyFont(Resource.Id.drsItemTitle, 300, TypefaceStyle.Normal);

                var itemImage = view.FindViewById<ImageView>(Resource.Id.locationImage);
                // Runs on each ImageData change for this row. A null value keeps whatever image is
                // already shown, and a non-null value replaces it.
                bindings.Bind(itemImage, item, (i) => i.ImageData, v =>
                {
                    if (v == null)
                    {
                        // leave ImageView unchanged (user could have replaced it with an image already)
                        return;
                    }
                    // Builds a new bitmap from the item's text and the image data on every
                    // non-null change, then sets it on the row's image view.
                    Bitmap bitmap = Utils.LoadScaledDownBitmapForDisplay(item.Text, v, true);
                    itemImage.SetImageBitmap(bitmap);
                });

                // The title is bound after the image, and both bindings live in the same
                // collection, which detach removes together.
                bindings.BindText <DRSSelectDRSViewModel.DRSDRSItemViewModel>(Resource.Id.drsItemTitle, item, i => i.Text);
            }

            protected override void DetachItemTemplateBindings(DRSSelectDRSViewModel.DRSDRSItemViewModel item, View view)
            {
                // Detach must only follow an attach for the same view, or the indexer throws
                // KeyNotFoundException. After removal, the next attach creates a new collection.
                bindingDictionary[view].RemoveBindings();
                bindingDictionary.Remove(view);
            }
        }
    }
}

/*
 * Dialog listing recipe search results, with recent searches marked by an icon and grey text.
 * OnCreateDialogContentView inflates the list and attaches ListViewModelAdapter, which binds each
 * row view to a RecipeSearchItemViewModel. A tapped row's position indexes ViewModel.Items and
 * that item is passed to CommandSelect. The adapter keeps one BindingCollection per row view in a
 * dictionary, created on attach and removed on detach.
 */
using GALVEFEN.Bravedor.CoffeeMachine;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.MobileFramework.MVVM;
using com.bravedor.tallato;
using System.Collections.Generic;
using Android.OS;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Views.InputMethods;
using Android.Graphics.Drawables;


namespace com.bravedor.tallato
{
    public class RecipeSearchView : BaseDialogViewWithNavigationBar<RecipeSearchViewModel>
    {
        ListView ctlList;

        protected override View OnCreateDialogContentView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated without a parent; the returned view becomes the dialog's content.
            View dialogView = inflater.Inflate(Resource.Layout.rem_recipe_search_view, null);

            ctlList = dialogView.FindViewById<ListView>(Resource.Id.recipelist);
            ctlList.Adapter = new ListViewModelAdapter(ctlList, Activity, ViewModel);
            ctlList.ItemClick += ItemClick;

            return dialogView;
        }

        void ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Position is used directly as an index, so the adapter's rows must follow the order
            // of ViewModel.Items.
            var item = ViewModel.Items[e.Position];
            ViewModel.CommandSelect.Execute(item);
        }


        class ListViewModelAdapter : BaseListViewModelAdapter<RecipeSearchViewModel, RecipeSearchItemViewModel>
        {
            protected override int GetResourceLayoutId(int position)
            {
                // Every row uses the same item layout.
                return Resource.Layout.rem_recipe_search_view_item;
            }

            public ListViewModelAdapter(object target, Activity activity, RecipeSearchViewModel viewModel) : base(target, activity, viewModel)
            {

            }

            /// <summary>
            /// Keyed by row view, so a view bound again reuses its BindingCollection instead of
            /// gaining a second one.
            /// </summary>
            System.Collections.Generic.Dictionary<View, BindingCollection> bindingDictionary = new System.Collections.Generic.Dictionary<View, BindingCollection>();
            protected override void AttachItemTemplateBindings(RecipeSearchItemViewModel item, View view)
            {
                BindingCollection bindings;

                // First attach to a view creates and stores its collection; later attaches to that
                // same view reuse it until detach removes it.
                if (!bindingDictionary.TryGetValue(view, out bindings))
                {
                    bindings = new BindingCollection(view);
                    bindingDictionary.Add(view, bindings);
                }


                ApplyFont(view, Resource.Id.recipename, 300);

                // GetImage returns null for ordinary rows, so only recent searches get the icon.
                bindings.BindImage(Resource.Id.lastsearch_image, item, x => x.IsLastSearching, x => { return GetImage(view, (bool)x); });
                bindings.BindText(Resource.Id.recipename, item.Recipe, x => x.Name);
                // Recent searches are drawn grey (#c8c8c8), all other rows black.
                bindings.BindTextColor(Resource.Id.recipename, item, x => x.IsLastSearching, x => { return (bool)x ? "#c8c8c8" : "#000000"; });
            }

            Bitmap GetImage(View view, bool isLastSearching)
            {
                Bitmap image = null;

                if(isLastSearching)
                {
                    // Decodes a fresh bitmap each time a recent-search row is bound.
                    image = BitmapFactory.DecodeResource(view.Resources, Resource.Drawable.search_recent);
                }

                return image;
            }

            protected override void DetachItemTemplateBindings(RecipeSearchItemViewModel item, View view)
            {
                // The indexer throws if the view was never attached, so detach must only follow an
                // attach of the same view.
                bindingDictionary[view].RemoveBindings();
                bindingDictionary.Remove(view);
            }
        }
    }

}

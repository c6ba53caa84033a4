/*
 * Lists scheduled recipes in a ListView, with each row bound to a RecipesScheduledItemViewModel
 * through a private adapter. The adapter keeps one BindingCollection per row View, adds it when a
 * row is attached and removes it when the row is detached. Expand, collapse and delete taps go to
 * commands on the list's view model, with the row's item as the parameter. A tap on the time opens
 * a radial time picker, and the picked time is passed to the item's ChangeTime command.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.MobileFramework.Bindings;
using GALVEFEN.MobileFramework.MVVM;
using Android.Util;

namespace com.bravedor.tallato
{

    public class RecipesScheduledView : BaseView<RecipesScheduledViewModel>
    {
        private ListView recipesScheduledListView;
        private TextView emptyLabel;

        public RecipesScheduledView() : base(Resource.Layout.RecipesScheduledLayout) { }

        public RecipesScheduledView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(Resource.Layout.RecipesScheduledLayout) { }

        protected override View SetupView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The list and the empty label are cached here after the base class inflates the
            // layout, so ApplyBindings can attach the adapter and empty view.
            View view = base.SetupView(inflater, container, savedInstanceState);
            this.emptyLabel = view.FindViewById<TextView>(Resource.Id.EmptyLabel);
            this.recipesScheduledListView = view.FindViewById<ListView>(Resource.Id.RecipesScheduledList);
            return view;
        }

        protected override void ApplyBindings()
        {
            recipesScheduledListView.Adapter = new RecipesScheduledAdapter(this.recipesScheduledListView, this.Activity, this.ViewModel, this.FragmentManager);

            // The list shows the label as its empty view, so it follows items being added or
            // deleted.
            this.recipesScheduledListView.EmptyView = this.emptyLabel;
        }

        protected override void RemoveBindings()
        {
            // Dropping the adapter stops the list from asking for rows or binding items once
            // bindings are removed.
            recipesScheduledListView.Adapter = null;
        }

        private class RecipesScheduledAdapter : BaseListViewModelAdapter<RecipesScheduledViewModel, RecipesScheduledItemViewModel>
        {
            /// <summary>
            /// Keyed by row View, so a recycled row gets its existing collection back instead of a
            /// new one; DetachItemTemplateBindings removes the entry.
            /// </summary>
            private Dictionary<View, BindingCollection> bindingDictionary = new Dictionary<View, BindingCollection>();
            /// <summary>
            /// Captured from the first row whose days container has a positive layout height; while
            /// it is zero or less, each bound row tries again, for example when the height is -1
            /// (match_parent) or -2 (wrap_content).
            /// </summary>
            private int daysViewInitialHeight;
            Android.Support.V4.App.FragmentManager fragmentManager;

            public RecipesScheduledAdapter(object target, Activity activity, RecipesScheduledViewModel viewModel, Android.Support.V4.App.FragmentManager fragmentManager) 
                : base(target, activity, viewModel) { this.fragmentManager = fragmentManager; }

            protected override int GetResourceLayoutId(int position)
            {
                return Resource.Layout.RecipesScheduledViewItem;
            }

            protected override void AttachItemTemplateBindings(RecipesScheduledItemViewModel item, View view)
            {
                BindingCollection bindingCollection;
                if (!this.bindingDictionary.TryGetValue(view, out bindingCollection))
                {
                    bindingCollection = new BindingCollection(view);
                    bindingDictionary.Add(view, bindingCollection);
                }

                ApplyFont(view, Resource.Id.EmptyLabel, 300);
                // The lambda captures this row's item, so the picker changes the time of the
                // tapped recipe.
                bindingCollection.BindClick(Resource.Id.TextRecipeScheduledTime, (o) =>
                {
                    changeTime(item);
                });
                bindingCollection.BindText(Resource.Id.TextRecipeScheduledTime, item, () => item.Time);
                bindingCollection.BindText(Resource.Id.TextRecipeScheduledName, item, () => item.Name);
                bindingCollection.BindText(Resource.Id.TextRecipeDaysSummary, item, () => item.DaysSummary);
                bindingCollection.BindChecked(Resource.Id.SwitchRecipeScheduledActive, item, () => item.Active);
                bindingCollection.BindChecked(Resource.Id.CheckboxRepeatRecipe, item, () => item.Repeat);
                bindingCollection.BindChecked(Resource.Id.CheckboxMon, item, () => item.ActiveMon);
                bindingCollection.BindChecked(Resource.Id.CheckboxTue, item, () => item.ActiveTue);
                bindingCollection.BindChecked(Resource.Id.CheckboxWed, item, () => item.ActiveWed);
                bindingCollection.BindChecked(Resource.Id.CheckboxThu, item, () => item.ActiveThu);
                bindingCollection.BindChecked(Resource.Id.CheckboxFri, item, () => item.ActiveFri);
                bindingCollection.BindChecked(Resource.Id.CheckboxSat, item, () => item.ActiveSat);
                bindingCollection.BindChecked(Resource.Id.CheckboxSun, item, () => item.ActiveSun);

                var daysView = view.FindViewById(Resource.Id.DaysSummaryContainer);
                if (this.daysViewInitialHeight <= 0)
                {
                    this.daysViewInitialHeight = daysView.LayoutParameters.Height;
                }

                // The same Collapsed flag drives ContainerView through a visibility-off binding,
                // and DaysView and the expand button through visibility-on bindings.
                bindingCollection.BindVisibilityOff(Resource.Id.ContainerView, item, () => item.Collapsed);
                bindingCollection.BindVisibilityOn(Resource.Id.DaysView, item, () => item.Collapsed);
                bindingCollection.BindVisibilityOn(Resource.Id.ExpandableButton, item, () => item.Collapsed);
                // These commands belong to the list's view model and receive the row's item as
                // their parameter.
                bindingCollection.BindClick(Resource.Id.ExpandableButton, this.viewModel.CommandExpand, item);
                bindingCollection.BindClick(Resource.Id.TextRecipeCollapse, this.viewModel.CommandCollapse, item);
                bindingCollection.BindClick(Resource.Id.TextRecipeDelete, this.viewModel.CommandDelete, item);

                ApplyFont(view, Resource.Id.TextRecipeScheduledLabel, 300);
                ApplyFont(view, Resource.Id.TextRecipeScheduledTime, 300);
                ApplyFont(view, Resource.Id.TextRecipeScheduledName, 300);
                ApplyFont(view, Resource.Id.TextRecipeDaysLabel, 300);
				ApplyFont(view, Resource.Id.TextRecipeDaysSummary, 300);
                ApplyFont(view, Resource.Id.CheckboxRepeatRecipe, 300);
            }
            protected override void DetachItemTemplateBindings(RecipesScheduledItemViewModel item, View view)
            {
                // This requires that AttachItemTemplateBindings ran for this view; otherwise the
                // indexer throws KeyNotFoundException.
                this.bindingDictionary[view].RemoveBindings();
                this.bindingDictionary.Remove(view);
            }



            private void changeTime(RecipesScheduledItemViewModel item)
            {
                // Set to true for every culture except "en" and passed unchanged as the picker's
                // third argument.
                var ml = BravedorResources.GetCulture() != "en";

                // The picker opens at the recipe's current time, and the chosen DateTime is passed
                // as both arguments when ChangeTime, cast to Command<DateTime>, is executed.
                RadialTimePickerDialogCustom.NewWithTime(
                    (DateTime at) => { (item.ChangeTime as Command<DateTime>).TryExecuteCommand(at, at); },
                    item.RecipeScheduled.Time,
                    ml).Show(fragmentManager, null);
            }
        }
    }
}

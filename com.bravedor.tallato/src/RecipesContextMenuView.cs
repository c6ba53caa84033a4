/*
 * Builds the recipes context menu with four filter entries, All, Favorites, Recents and Scheduled,
 * each laid out as a plain button and a selected copy. Clicks on the plain buttons run the
 * matching view model command. Each copy's visibility depends on whether the view model's
 * ItemSelected equals its entry: the selected copy is bound through BindVisibilityOn and the plain
 * one through BindVisibilityOff, with the same test. The binding collection is kept in a field so
 * Dispose can drop the bindings when the fragment goes away.
 */
using Android.OS;
using Android.Util;
using Android.Views;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.MobileFramework.Services;

namespace com.bravedor.tallato
{
    public class RecipesContextMenuView : BaseContextMenuFragment<RecipesContextMenuViewModel>
    {
        /// <summary>
        /// Created in CreateContextMenuView over the inflated layout; null until then.
        /// </summary>
        private BindingCollection bindings;

        protected override View CreateContextMenuView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated with no parent view group, so the returned view is not yet attached.
            View contextMenuView = inflater.Inflate(Resource.Layout.ContextMenuRecipes, null);

            this.bindings = new BindingCollection(contextMenuView);
            this.bindings.BindClick(Resource.Id.contextMenu_recipes_all_button, this.ViewModel.CommandAll);
            this.bindings.BindClick(Resource.Id.contextMenu_recipes_favorites_button, this.ViewModel.CommandFavorites);
            this.bindings.BindClick(Resource.Id.contextMenu_recipes_recents_button, this.ViewModel.CommandRecents);
            this.bindings.BindClick(Resource.Id.contextMenu_recipes_scheduled_button, this.ViewModel.CommandScheduled);

            // Example: with ItemSelected equal to Favorites only the favorites test is true, so
            // favorites_button_selected is on, favorites_button gets a true test under
            // BindVisibilityOff, and the other three entries get false.
            this.bindings.BindVisibilityOn(Resource.Id.contextMenu_recipes_all_button_selected, this.ViewModel, "ItemSelected", sel => this.ViewModel.ItemSelected == RecipesContextMenuItemSelected.All);
            this.bindings.BindVisibilityOn(Resource.Id.contextMenu_recipes_favorites_button_selected, this.ViewModel, "ItemSelected", sel => this.ViewModel.ItemSelected == RecipesContextMenuItemSelected.Favorites);
            this.bindings.BindVisibilityOn(Resource.Id.contextMenu_recipes_recents_button_selected, this.ViewModel, "ItemSelected", sel => this.ViewModel.ItemSelected == RecipesContextMenuItemSelected.Recents);
            this.bindings.BindVisibilityOn(Resource.Id.contextMenu_recipes_scheduled_button_selected, this.ViewModel, "ItemSelected", sel => this.ViewModel.ItemSelected == RecipesContextMenuItemSelected.Scheduled);

            // A new entry needs its click binding, both visibility bindings and both font calls;
            // otherwise one of its copies is left without a visibility rule or a font.
            this.bindings.BindVisibilityOff(Resource.Id.contextMenu_recipes_all_button, this.ViewModel, "ItemSelected", sel => this.ViewModel.ItemSelected == RecipesContextMenuItemSelected.All);
            this.bindings.BindVisibilityOff(Resource.Id.contextMenu_recipes_favorites_button, this.ViewModel, "ItemSelected", sel => this.ViewModel.ItemSelected == RecipesContextMenuItemSelected.Favorites);
            this.bindings.BindVisibilityOff(Resource.Id.contextMenu_recipes_recents_button, this.ViewModel, "ItemSelected", sel => this.ViewModel.ItemSelected == RecipesContextMenuItemSelected.Recents);
            this.bindings.BindVisibilityOff(Resource.Id.contextMenu_recipes_scheduled_button, this.ViewModel, "ItemSelected", sel => this.ViewModel.ItemSelected == RecipesContextMenuItemSelected.Scheduled);

            // apply font
            ServiceManager.GetService<IFontManagerService>().ApplyFont(Resource.Id.contextMenu_recipes_all_button, contextMenuView, "MuseoSans-300.ttf");
            ServiceManager.GetService<IFontManagerService>().ApplyFont(Resource.Id.contextMenu_recipes_favorites_button, contextMenuView, "MuseoSans-300.ttf");
            ServiceManager.GetService<IFontManagerService>().ApplyFont(Resource.Id.contextMenu_recipes_recents_button, contextMenuView, "MuseoSans-300.ttf");
            ServiceManager.GetService<IFontManagerService>().ApplyFont(Resource.Id.contextMenu_recipes_scheduled_button, contextMenuView, "MuseoSans-300.ttf");

            // Selected copies use the 700 weight, so the active filter appears in bold.
            ServiceManager.GetService<IFontManagerService>().ApplyFont(Resource.Id.contextMenu_recipes_all_button_selected, contextMenuView, "MuseoSans-700.ttf");
            ServiceManager.GetService<IFontManagerService>().ApplyFont(Resource.Id.contextMenu_recipes_favorites_button_selected, contextMenuView, "MuseoSans-700.ttf");
            ServiceManager.GetService<IFontManagerService>().ApplyFont(Resource.Id.contextMenu_recipes_recents_button_selected, contextMenuView, "MuseoSans-700.ttf");
            ServiceManager.GetService<IFontManagerService>().ApplyFont(Resource.Id.contextMenu_recipes_scheduled_button_selected, contextMenuView, "MuseoSans-700.ttf");

            return contextMenuView;
        }

        protected override View GetContentView(View root)
        {
            // The root element id of this layout, returned to the base fragment as the menu
            // content.
            return root.FindViewById<View>(Resource.Id.contextMenu_recipes_root);
        }
               
        protected override void Dispose(bool disposing)
        {
            // Drops the bindings set up above; the null check covers a fragment disposed before
            // its view was built.
            if (this.bindings != null)
            {
                this.bindings.RemoveBindings();
            }
        }
    }
}

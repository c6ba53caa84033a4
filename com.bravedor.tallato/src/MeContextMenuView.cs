/*
 * Builds the "me" context menu with two entries, My Cups and Machine, each laid out as a plain
 * button and a selected copy. Clicks go to the view model commands, and ItemSelected decides which
 * copy of each entry is shown. The bindings are kept in a field so Dispose can remove them.
 */
using Android.OS;
using Android.Util;
using Android.Views;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.MobileFramework.Services;

namespace com.bravedor.tallato
{
    public class MeContextMenuView : BaseContextMenuFragment<MeContextMenuViewModel>
    {
        private BindingCollection bindings;

        protected override View CreateContextMenuView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View contextMenuView = inflater.Inflate(Resource.Layout.ContextMenuMe, null);

            this.bindings = new BindingCollection(contextMenuView);
            this.bindings.BindClick(Resource.Id.contextMenu_me_important_button, this.ViewModel.CommandMyCups);
            this.bindings.BindClick(Resource.Id.contextMenu_me_browser_button, this.ViewModel.CommandMachine);

            // The lambdas ignore their argument and read ItemSelected from the view model again;
            // the string names the property the binding watches.
            this.bindings.BindVisibilityOn(Resource.Id.contextMenu_me_important_button_selected, this.ViewModel, "ItemSelected", sel => this.ViewModel.ItemSelected == MeContextMenuViewModel.MeContextMenuItemSelected.MyCups);
            this.bindings.BindVisibilityOn(Resource.Id.contextMenu_me_browser_button_selected, this.ViewModel, "ItemSelected", sel => this.ViewModel.ItemSelected == MeContextMenuViewModel.MeContextMenuItemSelected.Machine);

            // The plain buttons go through BindVisibilityOff with the same tests as their selected
            // copies above.
            this.bindings.BindVisibilityOff(Resource.Id.contextMenu_me_important_button, this.ViewModel, "ItemSelected", sel => this.ViewModel.ItemSelected == MeContextMenuViewModel.MeContextMenuItemSelected.MyCups);
            this.bindings.BindVisibilityOff(Resource.Id.contextMenu_me_browser_button, this.ViewModel, "ItemSelected", sel => this.ViewModel.ItemSelected == MeContextMenuViewModel.MeContextMenuItemSelected.Machine);

            // Plain entries get the 300 weight and selected copies the 700 weight of the same
            // family.
            ServiceManager.GetService<IFontManagerService>().ApplyFont(Resource.Id.contextMenu_me_important_button, contextMenuView, "MuseoSans-300.ttf");
            ServiceManager.GetService<IFontManagerService>().ApplyFont(Resource.Id.contextMenu_me_browser_button, contextMenuView, "MuseoSans-300.ttf");

            ServiceManager.GetService<IFontManagerService>().ApplyFont(Resource.Id.contextMenu_me_important_button_selected, contextMenuView, "MuseoSans-700.ttf");
            ServiceManager.GetService<IFontManagerService>().ApplyFont(Resource.Id.contextMenu_me_browser_button_selected, contextMenuView, "MuseoSans-700.ttf");

            return contextMenuView;
        }

        protected override View GetContentView(View root)
        {
            // Hands the menu's root element from the inflated layout to the base fragment.
            return root.FindViewById<View>(Resource.Id.contextMenu_me_root);
        }
               
        protected override void Dispose(bool disposing)
        {
            // Bindings exist only after CreateContextMenuView has run, hence the null check.
            if (this.bindings != null)
            {
                this.bindings.RemoveBindings();
            }
        }
    }
}

/*
 * Sets up the shared navigation bar for view models: every constructor ends in SetNavigationBar,
 * which fills in style, visibility, back button, title and up to three right buttons. The back
 * button reads a page string, where "back" and "menu" are special and any other value is a
 * navigation target. Right buttons come from a RightButtonsConfig whose tap actions are looked up
 * only when a button is tapped.
 */
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.MobileFramework.Bindings;
using GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels;
using System.Windows.Input;
using System;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class BaseViewModel : NavigableViewModel
    {
        public BaseViewModel()
           : base()
        {
            SetNavigationBar(this, "", "", "", null, true);
        }

        public BaseViewModel(string title, string image, string page, RightButtonsConfig rightButtonsCfg = null, bool barVisible = true)
            : base()
        {
            SetNavigationBar(this, title, image, page, rightButtonsCfg, barVisible);
        }

        /// <summary>
        /// With null in the fourth place, overload resolution picks the constructor taking
        /// RightButtonsConfig and bool, so the second string becomes the back image and the third
        /// the page the back button opens.
        /// </summary>
        public BaseViewModel(string title, string leftButtonCommand, string rightButton3Command, object startupData, bool visibleHeader)
            : this(title, leftButtonCommand, rightButton3Command, null, visibleHeader)
        {
        }

        /// <summary>
        /// A null MenuEnabled is taken as true, and the bar itself is always made visible here.
        /// </summary>
        public BaseViewModel(string title, string NavBarImage, string Image, RightButtonsConfig RightButtonsConfig, bool? MenuEnabled)
            : this(title, NavBarImage, Image, RightButtonsConfig, true)
        {
            NavigationBar.IsMenuEnabled = MenuEnabled ?? true;
        }

        /// <summary>
        /// Shorthand with no right buttons and a visible bar; for example (title, "back", "back")
        /// gives a back button that calls NavigateBack.
        /// </summary>
        public BaseViewModel(string title, string leftButtonIcon, string backPage)
            : this(title, leftButtonIcon, backPage, null, true)
        {
        }

        /// <summary>
        /// Typed on INavigableViewModel so it can configure any navigable view model, not only
        /// subclasses. Back is shown whenever image differs from the empty string, so a null image
        /// also shows it.
        /// </summary>
        public static void SetNavigationBar(INavigableViewModel viewModel, string title, string image, string page, RightButtonsConfig rightButtonsCfg = null, bool barVisible = true, bool isEditTextVisible = false)
        {
            viewModel.NavigationBar.Style = NavigationBarStyle.Image;
            viewModel.NavigationBar.IsVisible = barVisible;
            viewModel.NavigationBar.BackIsVisible = (image != "");
            viewModel.NavigationBar.BackImage = image;
            viewModel.NavigationBar.Title = title;
            viewModel.NavigationBar.TitleIsVisible = (title != "" && !isEditTextVisible);
            viewModel.NavigationBar.IsEditTextVisible = isEditTextVisible;
            // The lambda captures page, so each tap picks NavigateBack, OpenMenu or
            // NavigateTo(page) from the value passed here.
            viewModel.NavigationBar.BackTapped = CreateCommand(() =>
            {
                if (page == "back")
                    AppContext.Instance.NavigationManager.NavigateBack();
                else if (page == "menu")
                    AppContext.Instance.NavigationManager.OpenMenu();
                else
                    AppContext.Instance.NavigationManager.NavigateTo(page);
            });

            // Without a config the right-button properties are left untouched and keep whatever
            // values the bar already had.
            if (rightButtonsCfg != null)
            {
                // A button is visible only when its image is non-blank; a null image is stored as
                // the empty string.
                viewModel.NavigationBar.RightButton1Visible = !string.IsNullOrWhiteSpace(rightButtonsCfg.RightButton1Image);

                viewModel.NavigationBar.RightButton1Image = rightButtonsCfg.RightButton1Image ?? "";

                viewModel.NavigationBar.RightButton1Tapped = CreateCommand(() =>
                {
                    if (rightButtonsCfg.RightButton1TapAction != null)
                        rightButtonsCfg.RightButton1TapAction();
                });

                viewModel.NavigationBar.RightButton2Visible = !string.IsNullOrWhiteSpace(rightButtonsCfg.RightButton2Image);

                viewModel.NavigationBar.RightButton2Image = rightButtonsCfg.RightButton2Image ?? "";

                viewModel.NavigationBar.RightButton2Tapped = CreateCommand(() =>
                {
                    if (rightButtonsCfg.RightButton2TapAction != null)
                        rightButtonsCfg.RightButton2TapAction();
                });

                viewModel.NavigationBar.RightButton3Visible = !string.IsNullOrWhiteSpace(rightButtonsCfg.RightButton3Image);

                viewModel.NavigationBar.RightButton3Image = rightButtonsCfg.RightButton3Image ?? "";

                viewModel.NavigationBar.RightButton3Tapped = CreateCommand(() =>
                {
                    if (rightButtonsCfg.RightButton3TapAction != null)
                        rightButtonsCfg.RightButton3TapAction();
                });
            }
        }

        /// <summary>
        /// Holder for the three right buttons. Any action may be null, and tapping that button then
        /// does nothing.
        /// </summary>
        public class RightButtonsConfig
        {
            public string RightButton1Image { get; set; }
            public string RightButton2Image { get; set; }
            public string RightButton3Image { get; set; }
            public Action RightButton1TapAction { get; set; }
            public Action RightButton2TapAction { get; set; }
            public Action RightButton3TapAction { get; set; }
        }
    }
}

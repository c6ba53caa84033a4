/*
 * Fragment that draws a navigation bar from a view model and forwards taps on its buttons to that
 * model's commands. The model is the current page's NavigationBar when CurrentPageViewModel is a
 * NavigableViewModel; otherwise it is the fragment's own ViewModel. OnCreateView, OnViewModelSet
 * and the CurrentPageViewModel setter each call applyBindings. applyBindings drops the old
 * bindings and subscription, picks the model and subscribes to it. It then calls applyViewModel,
 * which copies every model property into the views and runs again on each PropertyChanged. Nothing
 * is bound until the views have been found in OnCreateView.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.InputMethodServices;
using Android.Opengl;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Views.InputMethods;
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.MobileFramework.Navigation;
using Android.Graphics.Drawables;
using static Android.Views.ViewStates;

namespace com.bravedor.tallato
{
    public class NavigationBarFragment : NavigableFragment<NavigationBarViewModel>, INavigationBarSpecialized<NavigationBarViewModel>
    {
        /// <summary>
        /// Pair of color resource ids for one bar style.
        /// </summary>
        private class StyleCell
        {
            public int BackColorResource { get; set; }
            public int TextColorResource { get; set; }
        }

        /// <summary>
        /// Indexed with boundViewModel.Style in applyViewModel, so a style without an entry throws
        /// KeyNotFoundException there. Only the text color is read from here; the bar background
        /// comes from the model's BackgroundColor.
        /// </summary>
        private IDictionary<NavigationBarStyle, StyleCell> barStyles = new Dictionary<NavigationBarStyle, StyleCell>
        {
            [NavigationBarStyle.Base] = new StyleCell
            {
                BackColorResource = Resource.Color.bravedor_red,
                TextColorResource = Resource.Color.sys_white
            },
            [NavigationBarStyle.Image] = new StyleCell
            {
                BackColorResource = Resource.Color.bravedor_red,
                TextColorResource = Resource.Color.sys_white
            },
            [NavigationBarStyle.Clear] = new StyleCell
            {
                BackColorResource = Resource.Color.sys_transparent,
                TextColorResource = Resource.Color.sys_black
            },
            [NavigationBarStyle.Dark] = new StyleCell
            {
                BackColorResource = Resource.Color.sys_black,
                TextColorResource = Resource.Color.sys_white
            },
            [NavigationBarStyle.KolkataDark] = new StyleCell
            {
                BackColorResource = Resource.Color.sys_black,
                TextColorResource = Resource.Color.sys_black
            }
        };

        /// <summary>
        /// Model whose PropertyChanged is subscribed. It stays null until applyBindings finds a
        /// model, and the click handlers do nothing while it is null.
        /// </summary>
        private NavigationBarViewModel boundViewModel;
        private object currentPageViewModel;
        private bool viewModelSet;
        /// <summary>
        /// Gates applyBindings until OnCreateView has found the child views.
        /// </summary>
        private bool viewSet;
        /// <summary>
        /// Ensures the button click handlers are attached once, however often applyBindings runs.
        /// </summary>
        private bool clickSet;
        /// <summary>
        /// True only when currentPageViewModel is a NavigableViewModel, so its NavigationBar drives
        /// the bar.
        /// </summary>
        private bool currentPageViewModelSet;
        private bool menuEnabled;
        /// <summary>
        /// Nullable, so the first applyViewModel always counts as a change: null differs from both
        /// true and false.
        /// </summary>
        private bool? editTextVisibleApplied;

        private FrameLayout container;
        private ViewGroup root;

        private ImageView left;
        private View leftContainer;

        private View middleContainer;

        private View rightContainer;
        private TextView title;
        private EditText editText;
        private ImageView rightButton1;
        private ImageView rightButton2;
        private ImageView rightButton3;

        private InputMethodManager manager;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The inflated bar is wrapped in this FrameLayout, which is returned as the fragment's
            // view. applyViewModel hides or shows the wrapper and the inner root together.
            this.container = new FrameLayout(Activity);

            // Inflated without a parent and added to the wrapper below with match-parent layout
            // params.
            this.root = inflater.Inflate(Resource.Layout.bar_navigation, null) as ViewGroup;
            this.left = this.root.FindViewById<ImageView>(Resource.Id.leftButton);
            this.leftContainer = this.root.FindViewById<View>(Resource.Id.leftContainer);
            this.middleContainer = this.root.FindViewById<View>(Resource.Id.middleContainer);
            this.title = this.root.FindViewById<TextView>(Resource.Id.titleTextView);
            this.editText= this.root.FindViewById<EditText>(Resource.Id.editText);
            this.rightContainer = this.root.FindViewById<View>(Resource.Id.rightContainer);
            this.rightButton1 = this.root.FindViewById<ImageView>(Resource.Id.rightButton1);
            this.rightButton2 = this.root.FindViewById<ImageView>(Resource.Id.rightButton2);
            this.rightButton3 = this.root.FindViewById<ImageView>(Resource.Id.rightButton3);
            // Font loaded from the app assets each time the view is created, then applied to the
            // title and the edit text.
            Typeface tf = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/MuseoSans-300.ttf");

            title.SetTypeface(tf, TypefaceStyle.Normal);
            editText.SetTypeface(tf, TypefaceStyle.Normal);

            this.container.AddView(this.root, new ViewGroup.LayoutParams(
                ViewGroup.LayoutParams.MatchParent,
                ViewGroup.LayoutParams.MatchParent));

            // Set before applyBindings so a model that arrived earlier can bind now; earlier calls
            // returned before binding.
            this.viewSet = true;

            this.applyBindings();

            return this.container;
        }

        public object CurrentPageViewModel
        {
            get { return this.currentPageViewModel; }
            // Setting a page model re-runs the model choice, so the bar follows the page shown.
            set
            {
                this.currentPageViewModel = value;

                this.OnCurrentPageViewModelSet();
            }
        }

        public override void OnViewModelSet()
        {
            this.viewModelSet = true;
            this.applyBindings();
        }

        public void OnCurrentPageViewModelSet()
        {
            // Any value that is not a NavigableViewModel, null included, falls back to the
            // fragment's own ViewModel.
            this.currentPageViewModelSet = this.currentPageViewModel is NavigableViewModel;
            this.applyBindings();
        }

        public event EventHandler MenuEnabledChanged;

        /// <summary>
        /// Mirrors the bound model's IsMenuEnabled. MenuEnabledChanged fires only when the value
        /// actually changes.
        /// </summary>
        public bool MenuEnabled
        {
            get { return this.menuEnabled; }
            private set
            {
                if (this.menuEnabled == value) return;

                this.menuEnabled = value;
                this.MenuEnabledChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private BindingCollection bindings;

        /// <summary>
        /// Safe to call repeatedly. The old binding collection is removed first, so an early return
        /// (views not ready or no model) leaves no stale binding behind.
        /// </summary>
        private void applyBindings()
        {
            if (this.bindings != null)
            {
                this.bindings.RemoveBindings();
                this.bindings = null;
            }

            if (!this.viewSet) return;

            this.root.Click += (sender, e) => { /* do nothing -> it's only to not "transparency the view" */ };

            if (!this.clickSet)
            {
                this.leftContainer.Click += (sender, e) => this.leftClick();
                this.rightButton1.Click += (sender, e) => this.rightButtonClick(1);
                this.rightButton2.Click += (sender, e) => this.rightButtonClick(2);
                this.rightButton3.Click += (sender, e) => this.rightButtonClick(3);
                this.clickSet = true;
            }

            // Unsubscribes from the previous model before switching, so changes on an old page's
            // model no longer redraw the bar.
            if (this.boundViewModel != null) this.boundViewModel.PropertyChanged -= this.onViewModelPropertyChanged;
            this.boundViewModel = null;

            // Example: the page model is a NavigableViewModel whose NavigationBar is null. Then
            // model is null and the method returns with nothing bound; the fragment's own
            // ViewModel is not used as a fallback.
            NavigationBarViewModel model = this.currentPageViewModelSet ?
                (this.currentPageViewModel as NavigableViewModel).NavigationBar : this.ViewModel;

            if (model == null) return;

            model.PropertyChanged += this.onViewModelPropertyChanged;

            // Bindings are created on this.View, which is the wrapper FrameLayout returned from
            // OnCreateView.
            this.bindings = new BindingCollection(this.View);

            this.bindings.BindText(this.editText, model, () => model.EditText);

            // Assigned before applyViewModel, which reads every value through this field.
            this.boundViewModel = model;

            this.applyViewModel();
        }

        private void onViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.applyViewModel();
        }

        /// <summary>
        /// Refreshes the whole bar on any property change rather than only the property that
        /// changed.
        /// </summary>
        private void applyViewModel()
        {

            StyleCell style = this.barStyles[this.boundViewModel.Style];
            
            this.left.SetImageResource(Utils.DrawableIdOf(this.boundViewModel.BackImage, this.Activity));
            // Invisible, unlike Gone, keeps the left slot's layout space.
            this.leftContainer.Visibility = this.boundViewModel.BackIsVisible ? Visible : Invisible;

            // The right container collapses only when all three buttons are hidden.
            this.rightContainer.Visibility = 
                this.boundViewModel.RightButton1Visible || 
                this.boundViewModel.RightButton2Visible ||
                this.boundViewModel.RightButton3Visible 
                ? Visible : Gone;

            this.rightButton1.Visibility = this.boundViewModel.RightButton1Visible ? Visible : Gone;
            // A hidden button's image is not resolved or set.
            if (this.rightButton1.Visibility == Visible) this.rightButton1.SetImageResource(Utils.DrawableIdOf(this.boundViewModel.RightButton1Image, this.Activity));
            this.rightButton2.Visibility = this.boundViewModel.RightButton2Visible ? Visible : Gone;
            if (this.rightButton2.Visibility == Visible) this.rightButton2.SetImageResource(Utils.DrawableIdOf(this.boundViewModel.RightButton2Image, this.Activity));
            this.rightButton3.Visibility = this.boundViewModel.RightButton3Visible ? Visible : Gone;
            if (this.rightButton3.Visibility == Visible) this.rightButton3.SetImageResource(Utils.DrawableIdOf(this.boundViewModel.RightButton3Image, this.Activity));

            this.title.Text = this.boundViewModel.Title;
            this.title.SetTextColor(this.Resources.GetColor(style.TextColorResource));

            this.title.Visibility = this.boundViewModel.TitleIsVisible ? Visible : Gone;



            this.root.Visibility = this.container.Visibility = this.boundViewModel.IsVisible ? Visible : Gone;
            // Goes through the private setter, so MenuEnabledChanged is raised only on a real
            // change.
            this.MenuEnabled = this.boundViewModel.IsMenuEnabled;
           
            this.editText.Visibility = this.boundViewModel.IsEditTextVisible ? Visible : Gone;
            // The keyboard is shown or hidden only when the edit text visibility changes.
            if (this.editTextVisibleApplied != this.boundViewModel.IsEditTextVisible)
            {
                // Example: on the first apply with IsEditTextVisible false, null differs from
                // false, so false is stored and the keyboard is hidden. Later refreshes that are
                // still false make no keyboard call.
                this.editTextVisibleApplied = this.boundViewModel.IsEditTextVisible;
                if (this.boundViewModel.IsEditTextVisible) this.showForcedKeyboard(this.editText, Activity);
                if (!this.boundViewModel.IsEditTextVisible) this.hideForcedKeyboard(this.editText, Activity);
            }

            // The edit text hint reuses the bar title.
            this.editText.Hint = this.boundViewModel.Title;
              
            // Fallback used when BackgroundColor is null or empty. A string ParseColor cannot read
            // makes it throw.
            string color = "#d12420";
            if (this.boundViewModel.BackgroundColor != null && this.boundViewModel.BackgroundColor != "")
                color = this.boundViewModel.BackgroundColor;

            Color backColor = Android.Graphics.Color.ParseColor(color);

            this.root.SetBackgroundColor(backColor);
        }

        /// <summary>
        /// Runs BackTapped only when it exists and CanExecute(null) returns true.
        /// </summary>
        private void leftClick()
        {
            if (this.boundViewModel == null) return;

            if (this.boundViewModel.BackTapped != null && this.boundViewModel.BackTapped.CanExecute(null))
                this.boundViewModel.BackTapped.Execute(null);
        }

        /// <summary>
        /// Maps button ids 1 to 3 to RightButton1Tapped to RightButton3Tapped. Any other id, a
        /// missing command or a false CanExecute does nothing.
        /// </summary>
        private void rightButtonClick(int buttonId)
        {
            if (this.boundViewModel == null) return;

            if (buttonId == 1)
            {
                if (this.boundViewModel.RightButton1Tapped != null && this.boundViewModel.RightButton1Tapped.CanExecute(null))
                {
                    this.boundViewModel.RightButton1Tapped.Execute(null);
                    return;
                }
            }
            else if (buttonId == 2)
            {
                if (this.boundViewModel.RightButton2Tapped != null && this.boundViewModel.RightButton2Tapped.CanExecute(null))
                {
                    this.boundViewModel.RightButton2Tapped.Execute(null);
                    return;
                }
                
            }
            else if (buttonId == 3)
            {
                if (this.boundViewModel.RightButton3Tapped != null && this.boundViewModel.RightButton3Tapped.CanExecute(null))
                {
                    this.boundViewModel.RightButton3Tapped.Execute(null);
                    return;
                }
               
            }
        }

        /// <summary>
        /// Fetches the input method service on each call and asks it to show the soft keyboard with
        /// the Implicit flag.
        /// </summary>
        private void showForcedKeyboard(EditText editText, Android.Support.V4.App.FragmentActivity activity)
        {
            this.manager = (InputMethodManager)this.Activity.GetSystemService(Context.InputMethodService);
            this.manager.ToggleSoftInput(ShowFlags.Implicit, 0);
        }

        /// <summary>
        /// Hides the soft keyboard using the edit text's window token.
        /// </summary>
        private void hideForcedKeyboard(EditText editText, Android.Support.V4.App.FragmentActivity activity)
        {
            this.manager = (InputMethodManager)this.Activity.GetSystemService(Context.InputMethodService);
            this.manager.HideSoftInputFromWindow(this.editText.WindowToken, 0);
        }
    }
}

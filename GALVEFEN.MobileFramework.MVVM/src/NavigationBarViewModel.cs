/*
 * Defines the navigation bar styles and a view model that holds the bar's look, visibility and tap
 * commands. Each property setter compares the new value with its backing field, stores it when it
 * differs, and calls the base NotifyPropertyChanged with a literal name equal to the property
 * name. Binding code keyed on names, such as BindManager's dispatcher, matches on exactly those
 * strings. The search text goes through its own EditTextChanged event instead. Cleanup runs
 * through the base Dispose(), which calls the override at the end of this class before it removes
 * PropertyChanged subscribers.
 */
using System;
using System.Windows.Input;

namespace GALVEFEN.MobileFramework.MVVM
{
    /// <summary>
    /// Values run from 0 for Default in declaration order, so inserting a member changes the
    /// numeric value of every later one wherever styles are stored or compared as integers.
    /// </summary>
    public enum NavigationBarStyle
    {
        Default,
        Light,
        Dark,
        Accent,
        Image,
        Base,
        Clear,
        KolkataDark
    }

    /// <summary>
    /// Holds the state of the top bar: style, back button, title, search text, up to three right
    /// buttons and their commands. Every setter except EditText raises PropertyChanged only when
    /// the value differs.
    /// </summary>
    public class NavigationBarViewModel : ViewModel
    {
        /// <summary>
        /// With no initializer this starts at Default, the zero value, so assigning Default before
        /// any other style raises no event.
        /// </summary>
        private NavigationBarStyle style;
        /// <summary>
        /// The bar starts hidden with a menu icon as its back image and the placeholder title
        /// "title"; screens set the visible parts.
        /// </summary>
        private String backImage = "hamburger_icon.png";
        /// <summary>
        /// All visibility flags start false, so a screen sets IsVisible and each part it wants
        /// shown; assigning false before anything else raises nothing.
        /// </summary>
        private bool backIsVisible = false;
        private String title = "title";
        private bool titleIsVisible = false;
        private bool isVisible = false;
        private bool isEditTextVisible = false;
        /// <summary>
        /// Image names start empty; string == compares by value, so assigning "" again, or an equal
        /// string from another source, raises no event.
        /// </summary>
        private String rightButton1Image = "";
        private bool rightButton1IsVisible = false;
        private String rightButton2Image = "";
        private bool rightButton2IsVisible = false;
        private String rightButton3Image = "";
        private bool rightButton3IsVisible = false;
        /// <summary>
        /// Commands start null until a screen assigns one; ICommand is an interface, so == compares
        /// references and only a different instance raises an event.
        /// </summary>
        private ICommand backTapped;
        private ICommand rightButton1Tapped;
        private ICommand rightButton2Tapped;
        private ICommand rightButton3Tapped;
        /// <summary>
        /// Default bar height is 120; its unit is whatever the view layer applies.
        /// </summary>
        private int height = 120;
        /// <summary>
        /// Unlike the visibility flags this starts true, so the first change that raises an event
        /// is setting it false.
        /// </summary>
        private bool isMenuEnabled = true;
        /// <summary>
        /// No initializer, so this starts null; string == handles null, and assigning null first
        /// raises nothing.
        /// </summary>
        private string _BackgroundColor;

        public NavigationBarViewModel() { }

        public NavigationBarStyle Style
        {
            get
            {
                return style;
            }
            set
            {
                // This early return keeps repeated assignments of the same style from reaching
                // bound adapters again.
                if (style == value)
                    return;
                style = value;
                // BindManager's dispatcher compares this string with each bound name by string
                // equality, so a name that differs from the property name would stop updates to
                // those bindings.
                NotifyPropertyChanged("Style");
            }
        }

        public String BackImage
        {
            get
            {
                return backImage;
            }
            set
            {
                if (backImage == value)
                    return;
                backImage = value;
                NotifyPropertyChanged("BackImage");
            }
        }

        public bool BackIsVisible
        {
            get
            {
                return backIsVisible;
            }
            set
            {
                if (backIsVisible == value)
                    return;
                backIsVisible = value;
                NotifyPropertyChanged("BackIsVisible");
            }
        }

        public ICommand BackTapped
        {
            get
            {
                return backTapped;
            }
            set
            {
                if (backTapped == value)
                    return;
                backTapped = value;
                NotifyPropertyChanged("BackTapped");
            }
        }

        /// <summary>
        /// EditText uses its own EditTextChanged event instead of PropertyChanged, so views bound
        /// through PropertyChanged do not see text changes.
        /// </summary>
        private String _EditText = "";
        /// <summary>
        /// Raised with the view model as sender and empty EventArgs, so handlers read the new text
        /// from EditText.
        /// </summary>
        public event EventHandler EditTextChanged;

        public string EditText
        {
            get
            {
                return _EditText;
            }

            // No equality check here: assigning the same text still raises EditTextChanged every
            // time.
            set
            {
                _EditText = value;
                OnEditTextChanged();
            }
        }

        private void OnEditTextChanged()
        {
            // A null check comes first because invoking an event with no subscribers throws a
            // NullReferenceException.
            if (EditTextChanged != null)
            {
                EditTextChanged(this, new EventArgs());
            }
        }


        /// <summary>
        /// The three right-button groups are independent; for example setting RightButton2Image
        /// from "" to "a.png" raises "RightButton2Image" once, and a second identical assignment
        /// raises nothing.
        /// </summary>
        public String RightButton1Image
        {
            get
            {
                return rightButton1Image;
            }
            set
            {
                if (rightButton1Image == value)
                    return;
                rightButton1Image = value;
                NotifyPropertyChanged("RightButton1Image");
            }
        }

        public String RightButton2Image
        {
            get
            {
                return rightButton2Image;
            }
            set
            {
                if (rightButton2Image == value)
                    return;
                rightButton2Image = value;
                NotifyPropertyChanged("RightButton2Image");
            }
        }

        public String RightButton3Image
        {
            get
            {
                return rightButton3Image;
            }
            set
            {
                if (rightButton3Image == value)
                    return;
                rightButton3Image = value;
                NotifyPropertyChanged("RightButton3Image");
            }
        }

        /// <summary>
        /// These properties are named RightButtonNVisible while their fields are
        /// rightButtonNIsVisible; the event names follow the property names, which is what bindings
        /// must use.
        /// </summary>
        public bool RightButton1Visible
        {
            get
            {
                return rightButton1IsVisible;
            }
            set
            {
                if (rightButton1IsVisible == value)
                    return;
                rightButton1IsVisible = value;
                NotifyPropertyChanged("RightButton1Visible");
            }
        }

        public bool RightButton2Visible
        {
            get
            {
                return rightButton2IsVisible;
            }
            set
            {
                if (rightButton2IsVisible == value)
                    return;
                rightButton2IsVisible = value;
                NotifyPropertyChanged("RightButton2Visible");
            }
        }

        public bool RightButton3Visible
        {
            get
            {
                return rightButton3IsVisible;
            }
            set
            {
                if (rightButton3IsVisible == value)
                    return;
                rightButton3IsVisible = value;
                NotifyPropertyChanged("RightButton3Visible");
            }
        }

        public ICommand RightButton1Tapped
        {
            get
            {
                return rightButton1Tapped;
            }
            set
            {
                if (rightButton1Tapped == value)
                    return;
                rightButton1Tapped = value;
                NotifyPropertyChanged("RightButton1Tapped");
            }
        }

        public ICommand RightButton2Tapped
        {
            get
            {
                return rightButton2Tapped;
            }
            set
            {
                if (rightButton2Tapped == value)
                    return;
                rightButton2Tapped = value;
                NotifyPropertyChanged("RightButton2Tapped");
            }
        }

        public ICommand RightButton3Tapped
        {
            get
            {
                return rightButton3Tapped;
            }
            set
            {
                if (rightButton3Tapped == value)
                    return;
                rightButton3Tapped = value;
                NotifyPropertyChanged("RightButton3Tapped");
            }
        }

        /// <summary>
        /// Title and TitleIsVisible change separately, so a view that shows the title depends on
        /// both notifications.
        /// </summary>
        public String Title
        {
            get
            {
                return title;
            }
            set
            {
                if (title == value)
                    return;
                title = value;
                NotifyPropertyChanged("Title");
            }
        }

        public bool TitleIsVisible
        {
            get
            {
                return titleIsVisible;
            }
            set
            {
                if (titleIsVisible == value)
                    return;
                titleIsVisible = value;
                NotifyPropertyChanged("TitleIsVisible");
            }
        }

        public bool IsEditTextVisible
        {
            get
            {
                return isEditTextVisible;
            }
            set
            {
                if (isEditTextVisible == value)
                    return;
                isEditTextVisible = value;
                NotifyPropertyChanged("IsEditTextVisible");
            }
        }

        public bool IsVisible
        {
            get
            {
                return isVisible;
            }
            set
            {
                if (isVisible == value)
                    return;
                isVisible = value;
                NotifyPropertyChanged("IsVisible");
            }
        }

        /// <summary>
        /// Any int is stored without a range check, including zero or negative values.
        /// </summary>
        public int Height
        {
            get
            {
                return height;
            }
            set
            {
                if (height == value)
                    return;
                height = value;
                NotifyPropertyChanged("Height");
            }
        }

        public bool IsMenuEnabled
        {
            get
            {
                return isMenuEnabled;
            }
            set
            {
                if (isMenuEnabled == value)
                    return;
                isMenuEnabled = value;
                NotifyPropertyChanged("IsMenuEnabled");
            }
        }

        /// <summary>
        /// Kept as a plain string; its format is left to whatever view reads it.
        /// </summary>
        public String BackgroundColor
        {
            get
            {
                return _BackgroundColor;
            }
            set
            {
                if (_BackgroundColor == value)
                    return;
                _BackgroundColor = value;
                NotifyPropertyChanged("BackgroundColor");
            }
        }

        /// <summary>
        /// Clears only the back and first right-button commands; the other commands and all
        /// subscribers are released by the base Dispose().
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The fields are cleared directly, so no PropertyChanged is raised and bound views
            // keep the command they last received. The disposing flag is not checked, so these two
            // assignments also run from the base finalizer.
            backTapped = null;
            rightButton1Tapped = null;
        }
    }
}

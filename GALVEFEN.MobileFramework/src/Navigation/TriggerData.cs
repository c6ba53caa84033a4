/*
 * Immutable navigation trigger values and navigation event arguments. Because the constructor is
 * private, every TriggerData comes from one of the three factories or the shared None instance.
 * Each factory sets the page and ShouldOverride to true and may add either an argument dictionary
 * or a view model. None leaves the page, arguments and view model null and ShouldOverride false.
 * NavigationEventArgs bundles a page name, its page object and the arguments.
 */
using System;
using System.Collections.Generic;

namespace GALVEFEN.MobileFramework.Navigation
{
    public class TriggerData
    {
        /// <summary>
        /// Private so that instances can only be built by the factory methods, which fix
        /// ShouldOverride for each case.
        /// </summary>
        TriggerData()
        { }

        public static TriggerData FromPage(string page)
        {
            return new TriggerData
            {
                Page = page,
                ShouldOverride = true
            };
        }

        public static TriggerData FromArguments(string page, IDictionary<string, string> args)
        {
            return new TriggerData
            {
                Page = page,
                Arguments = args,
                ShouldOverride = true
            };
        }

        public static TriggerData FromViewModel(string page, Object ViewModel)
        {
            return new TriggerData
            {
                Page = page,
                ViewModel = ViewModel,
                ShouldOverride = true
            };
        }

        /// <summary>
        /// ShouldOverride false marks this as the shared no-trigger value that has no page.
        /// </summary>
        public static TriggerData None = new TriggerData
        {
            ShouldOverride = false
        };

        #region Properties

        public Boolean ShouldOverride { get; private set; }

        public String Page { get; private set; }

        public IDictionary<String, String> Arguments { get; private set; }

        public Object ViewModel { get; private set; }

        #endregion
    }

    public class NavigationEventArgs : EventArgs
    {
        /// <summary>
        /// Stores the arguments dictionary as given, so a null dictionary or later changes to it
        /// show through Arguments.
        /// </summary>
        public NavigationEventArgs(string pageName, INavigationPage page, IDictionary<string, string> arguments)
        {
            this.Page = page;
            this.PageName = pageName;
            this.Arguments = arguments;
        }

        public INavigationPage Page { get; private set; }

        public string PageName { get; private set; }

        public IDictionary<string, string> Arguments { get; private set; }
    }
}

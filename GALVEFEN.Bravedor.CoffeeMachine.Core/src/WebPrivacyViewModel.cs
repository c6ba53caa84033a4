/*
 * Holds a page title and a URL for a screen with back commands on both header buttons; the
 * constructor sets the URL, which can be replaced later through its public setter.
 */
using GALVEFEN.MobileFramework.MVVM;
using System;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class WebPrivacyViewModel : BaseViewModel
    {
        #region Properties
        public string URL
        {
            get;
            set;
        }
        #endregion // Properties
        #region Startup
        public WebPrivacyViewModel(String title, string url)
            : base(
            title:title,
            leftButtonCommand: "back",
            rightButton3Command: "back",
            startupData: null,
            visibleHeader: true
            )
        {
            URL = url;            
        }        
        #endregion // Startup
    }
}

using GALVEFEN.MobileFramework.MVVM;
using System.Collections.Generic;
using System.Windows.Input;
using GALVEFEN.MobileFramework;
using GALVEFEN.Bravedor.Common;
using System.IO;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class LoginBravedorViewModel : BaseViewModel
    {
        #region Properties
        private IList<TroubleShootingViewModelItem> listQuestionGrouped;
        private Stream fileTableShootingQuestion;
        private IList<TroubleShootingViewModelItem> listGeneralCsv;
        /// <summary>
        /// Public field rather than property, so assigning it later raises no change notification
        /// for bindings.
        /// </summary>
        public ICommand NavigateToTroubleshootingQuestionDetail;
        #endregion // Properties

        #region Startup
        /// <summary>
        /// The header title "Login" is a fixed text that does not come from BravedorResources. The
        /// fields are never set in the code here, so they stay null.
        /// </summary>
        public LoginBravedorViewModel()
            : base(
                title: "Login",
                leftButtonCommand: "menu",
                rightButton3Command: "menu",
                startupData: null,
                visibleHeader: true
            
            )
        { }
        #endregion // Startup

        #region Helpers
        #endregion // Helpers
    }
}

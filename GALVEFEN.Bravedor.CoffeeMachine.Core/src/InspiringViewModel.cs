/*
 * Holds the state for a screen that switches between a Coffeepedia view and a Recipes view. A
 * recipe feed view model and a feed-detail view model are each created once per instance and
 * exposed read-only, so bindings always reach the same objects. CurrentViewType records which view
 * is shown and raises change notification through ChangeProperty.
 */
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels;
using System.Windows.Input;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework;
using GALVEFEN.MobileFramework.Navigation;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class InspiringViewModel : BaseViewModel
    {
        public enum ViewType { Coffeepedia, Recipes }

        #region Fields
        private RecipeFeedViewModel recipeFeedViewModel;
        private RecipeFeedDetailViewModel recipeFeedDetailViewModel;
        

        #endregion

        #region Csontructor
        public InspiringViewModel() : base(BravedorResources.GetString("NavBar_Inspiring"), "menu", "menu") 
        {
            // Both child view models are built here, before anything can read RecipeFeed or
            // RecipeFeedDetail, so neither getter returns null.
            recipeFeedViewModel = new RecipeFeedViewModel();
            recipeFeedDetailViewModel = new RecipeFeedDetailViewModel();
        }
         

        #endregion

        #region Recipe Feed Properties 

        public RecipeFeedViewModel RecipeFeed
        {
            get { return recipeFeedViewModel; }
        }
        public RecipeFeedDetailViewModel RecipeFeedDetail
        {
            get { return recipeFeedDetailViewModel; }
        }

        #endregion
         

        #region Properties
        

        private ViewType _currentViewType;
        public ViewType CurrentViewType
        {
            get { return _currentViewType; }
            set { ChangeProperty(ref _currentViewType, value); }
        }

        public ICommand CommandCoffepedia { get; private set; }
        public ICommand CommandRecipes { get; private set; }
        #endregion
    }
}

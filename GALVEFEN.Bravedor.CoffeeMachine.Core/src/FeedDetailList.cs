using GALVEFEN.MobileFramework.MVVM;
using System.Collections.Generic;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    /*
             * Description:Classe Observable del primo fetaure.Utilizzata per fare binding con il template InspiringRecipeTemplate.xaml.
             * Using: la classe viene utilizzata in RecipeFeedDetailViewModel.
             * 
            */
    public class FeedDetailList : ListViewModelItem
    {
        /// <summary>
        /// The feed page holds at most three recipe cards from the category, plus one closing
        /// "discover more" card whose IsLastItem flag is true.
        /// </summary>
        public List<FeedRecipeDetailItem> CardItems
        {
            get;
            set;
        }

        /// <summary>
        /// Heading shown above this category's cards; it holds the category title taken from the
        /// feed.
        /// </summary>
        public string TitleSectionCard
        {
            get;
            set;
        }

        protected override void Dispose(bool disposing)
        {

        }
    }

}

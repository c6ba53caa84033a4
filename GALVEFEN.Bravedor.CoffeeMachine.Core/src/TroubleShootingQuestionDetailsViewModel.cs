/*
 * Shows the questions of one troubleshooting category and lets the user expand or collapse each
 * answer. The constructor takes the shared question list from AppContext, keeps the selected
 * category and builds Items from the entries whose QuestionType matches it, each starting with
 * Collapsed false. The SetVisibleAnswer command flips Collapsed on the tapped item, and the item
 * itself notifies the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GALVEFEN.MobileFramework;
using GALVEFEN.MobileFramework.MVVM;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class TroubleShootingQuestionDetailsViewModel : BaseViewModel, IListViewModel<TroubleShootingQuestionDetailViewModelItem>
    {
        #region Variables

        IList<TroubleShootingQuestionDetailViewModelItem> listQuestion;
        System.IO.Stream fileTableShootingQuestion;
        IList<TroubleShootingViewModelItem> listGeneralCsv;
        TroubleShootingViewModelItem typeQuestion;
 
        #endregion //-- Variables --//

        #region Commands

        public System.Windows.Input.ICommand SetVisibleAnswer;       

        #endregion //-- Commands --//  

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ViewModel class.
        /// </summary>
        public TroubleShootingQuestionDetailsViewModel(TroubleShootingViewModelItem TypologyQuestionSelected) : base(BravedorResources.GetString("NavBar_SupportFAQ"), "back", "back" , null, true)
        {
            // Both fields must be set before getListItemByCsv runs, since it reads them through
            // ListGeneralCsv and typeQuestion.
            listGeneralCsv = AppContext.Instance.ListQuestionCsv;
            typeQuestion = TypologyQuestionSelected;
            listQuestion = getListItemByCsv();
            SetVisibleAnswer = CreateCommand<TroubleShootingQuestionDetailViewModelItem>((TroubleShootingQuestionDetailViewModelItem obj) =>
            {
                    setVisibleAnswer(obj);
            }); 
        }

        #endregion //-- Constructor --//

        #region Properties

        public IList<TroubleShootingQuestionDetailViewModelItem> Items
        {
            get
            {
                return listQuestion;
            }

            // No change notification is raised here, so a view bound to Items does not see a
            // replaced list.
            set
            {
                if (listQuestion == value)
                    return;

                listQuestion = value;
            }
        }

        public IList<TroubleShootingViewModelItem> ListGeneralCsv
        {
            get
            {
                return this.listGeneralCsv;               
            }
        }
        #endregion //-- Properties --//

        #region helpers

        public IList<TroubleShootingQuestionDetailViewModelItem> getListItemByCsv()
        {
            // Matching is exact, case-sensitive string equality on QuestionType, and an empty list
            // comes back when nothing matches. The inner query only copies the source list before
            // filtering.
            List<TroubleShootingViewModelItem> listQuestionView = (from item in (from elem in ListGeneralCsv
                                                                              select elem).ToList()
                                              where item.QuestionType == typeQuestion.QuestionType
                                              select (TroubleShootingViewModelItem)item).ToList();

            List<TroubleShootingQuestionDetailViewModelItem> listQuestion = new List<TroubleShootingQuestionDetailViewModelItem>();

            foreach (var elem in listQuestionView)
            {
                // The braces below form a plain statement block, not an object initializer; the
                // properties are set one at a time on item.
                TroubleShootingQuestionDetailViewModelItem item = new TroubleShootingQuestionDetailViewModelItem();
                {
                    item.QuestionType = elem.QuestionType;
                    item.Question = elem.Question;
                    item.Answer = elem.Answer;
                    item.Collapsed = false;                   
                };

                listQuestion.Add(item);
            }

            return listQuestion;
        }

        private void setVisibleAnswer(TroubleShootingQuestionDetailViewModelItem item)
        {
            // A freshly built item has Collapsed false, so the first tap sets it true and the next
            // tap sets it back to false.
            if (item.Collapsed == false)
            {
                item.Collapsed = true;                
            }
            else
            {
                item.Collapsed = false;                
            }
        }       

        #endregion //-- helpers --//

    }
}

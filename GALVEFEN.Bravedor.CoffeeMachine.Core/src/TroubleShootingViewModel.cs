/*
 * Lists troubleshooting questions, one entry per question type, taken from the shared CSV list in
 * AppContext at construction. A command opens a modal detail page for the chosen entry.
 */
using GALVEFEN.MobileFramework.MVVM;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Threading.Tasks;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public class TroubleShootingViewModel : BaseViewModel, IListViewModel<TroubleShootingViewModelItem>
	{
		#region Fields
		IList<TroubleShootingViewModelItem> listQuestionGrouped;
		System.IO.Stream fileTableShootingQuestion;
		IList<TroubleShootingViewModelItem> listGeneralCsv;
		#endregion

		#region CTor

		public TroubleShootingViewModel () : base (BravedorResources.GetString("NavBar_SupportFAQ"), "back"  ,"back")
		{
			listGeneralCsv = AppContext.Instance.ListQuestionCsv;
			listQuestionGrouped = getListItemByCsv (); 
			// The command's parameter is the item handed to the detail view model.
			NavigateToTroubleshootingQuestionDetail = CreateCommand <TroubleShootingViewModelItem>(obj => navigateToTroubleshootingDetail(obj));
		}
		#endregion

		#region Properites

		public IList<TroubleShootingViewModelItem> Items 
		{ 
			get
			{
				return  listQuestionGrouped ;
			}
			set
			{
				// Assigning the same list reference is ignored, and no change notification is
				// raised here.
				if (listQuestionGrouped  == value)
					return;

				listQuestionGrouped  = value;
			}
		}

		public IList<TroubleShootingViewModelItem> ListGeneralCsv
		{
			get
			{
				return listGeneralCsv;
			}
		}

		#endregion
		#region Functions

		/// <summary>
		/// Keeps the first item of each QuestionType in order of first appearance: for types A, A,
		/// B the result is the first A item, then B. LINQ throws if the CSV list is null.
		/// </summary>
		public IList<TroubleShootingViewModelItem> getListItemByCsv()
		{
		return ListGeneralCsv.Select(elem => elem).ToList()
			.GroupBy(item => item.QuestionType)
			.Select (grp => grp.First ())
			.ToList();

		}

		#endregion

		#region Commands 

		async Task navigateToTroubleshootingDetail(TroubleShootingViewModelItem item)
		{
			await AppContext.Instance.NavigationManager.NavigateModalTo<TroubleShootingQuestionDetailsViewModel>("TroubleShootingDetail",
				new TroubleShootingQuestionDetailsViewModel (item));
		}

		public System.Windows.Input.ICommand NavigateToTroubleshootingQuestionDetail;


		#endregion

	}
}

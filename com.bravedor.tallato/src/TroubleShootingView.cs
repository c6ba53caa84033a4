/*
 * Lists troubleshooting question types, one row each, with the number of solutions found for that
 * type. Each row's label is bound to the item's QuestionType, and the count comes from the view
 * model's ListGeneralCsv. Tapping a row takes the item at the same index in ViewModel.Items and
 * runs NavigateToTroubleshootingQuestionDetail when its CanExecute allows. The adapter keeps one
 * BindingCollection per row view, creating it on first attach and removing it on detach.
 */
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.MobileFramework.MVVM;
using System.Linq.Expressions;
using System.Linq;
using Android.Views;

namespace com.bravedor.tallato
{
	public class TroubleShootingView : BaseView<TroubleShootingViewModel>
	{
		#region Fields

		private ListView listTroubleshooting;
		public List<TroubleShootingViewModelItem> listGeneralByCSV;
		#endregion
		#region ctors

		public TroubleShootingView()
			: base(Resource.Layout.TroubleShootingView)
		{
		}

		public TroubleShootingView (System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
			: base(Resource.Layout.TroubleShootingView)
		{}


		#endregion

		#region BaseView Bindings override
		protected override void ApplyBindings ()
		{
			base.ApplyBindings ();

			// Runs after base.ApplyBindings and needs the fragment view to exist already.
			listTroubleshooting = GetView ().FindViewById<ListView> (Resource.Id.listTroubleshootingQuestions);
			listTroubleshooting.Adapter = new ListViewModelAdapter (listTroubleshooting, Activity, ViewModel);
			listTroubleshooting.ItemClick += (sender, e) => {
				var currentViewModelItem = ViewModel.Items[e.Position];
				if (ViewModel != null && ViewModel.NavigateToTroubleshootingQuestionDetail.CanExecute(currentViewModelItem))
				{
					ViewModel.NavigateToTroubleshootingQuestionDetail.Execute(currentViewModelItem);
				}
			};
		}
		#endregion

		class ListViewModelAdapter : BaseListViewModelAdapter<TroubleShootingViewModel, TroubleShootingViewModelItem>
		{
			/// <summary>
			/// Keyed by row view, so a recycled view reuses its bindings until
			/// DetachItemTemplateBindings drops them.
			/// </summary>
			private Dictionary<Android.Views.View, BindingCollection> bindingDictionary = new Dictionary<Android.Views.View, BindingCollection>();

			public ListViewModelAdapter (object target, Activity activity, TroubleShootingViewModel viewModel) : base (target, activity, viewModel)
			{}

			protected override int GetResourceLayoutId (int position)
			{
				return Resource.Layout.item_troubleshooting; 
			}

			protected override void AttachItemTemplateBindings (TroubleShootingViewModelItem item, Android.Views.View view)
			{
				BindingCollection bindings;
				if (!bindingDictionary.TryGetValue (view, out bindings)) {
					bindings = new BindingCollection (view);
					bindingDictionary.Add (view, bindings);
				}

				ApplyFont (view, Resource.Id.lblTroubleshootingItem, 700);
				ApplyFont (view, Resource.Id.lblNumberSolutions);

				bindings.BindText (Resource.Id.lblTroubleshootingItem, item, () => item.QuestionType);
				var lblSolutions = view.FindViewById <TextView>(Resource.Id.lblNumberSolutions);
				// Counts the ListGeneralCsv entries with this item's QuestionType; 3 matches show
				// 3 with the plural string, while 0 and 1 both take the singular one.
				int solutionsNumber = (from elem in viewModel.ListGeneralCsv select elem into found where found.QuestionType == item.QuestionType select found).Count();
				lblSolutions.Text = solutionsNumber.ToString() + (solutionsNumber < 2 ? BravedorResources.GetString("Troubleshooting_Solution") :BravedorResources.GetString("Troubleshooting_Solutions"));
			}

			protected override void DetachItemTemplateBindings (TroubleShootingViewModelItem item, Android.Views.View view)
			{
				// Expects an earlier attach for this view; the dictionary indexer throws
				// KeyNotFoundException otherwise.
				bindingDictionary [view].RemoveBindings ();
				bindingDictionary.Remove (view);
			}

		}
	}
}

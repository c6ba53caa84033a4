/*
 * Lists the questions and answers under one troubleshooting question, and each row can show or
 * hide its answer. The adapter binds the question and answer text and watches the item's Collapsed
 * property. When Collapsed is true the answer fades in, becomes visible and the icon turns to
 * ic_close; when it is false the answer fades out, is set Gone and the icon turns to ic_answer. A
 * tap on the icon or anywhere on the row panel passes the item to the view model's
 * SetVisibleAnswer. Bindings live in one BindingCollection per row view, made on first attach and
 * removed on detach.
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
using Android.Util;
using Android.Views;
using Android.Views.Animations;

namespace com.bravedor.tallato
{
	
	public class TroubleshootingQuestionDetailsView : BaseView<TroubleShootingQuestionDetailsViewModel> 
	{
		#region data members

		ListView listTroubleshootingDetail;
		public List<TroubleShootingViewModelItem> listGeneralByCSV;
		#endregion

		#region ctors

		public TroubleshootingQuestionDetailsView()
			: base(Resource.Layout.TroubleshootingQuestionDetailsView)
		{
		}

		public TroubleshootingQuestionDetailsView (System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
			: base(Resource.Layout.TroubleshootingQuestionDetailsView)
		{}


		#endregion

		#region BaseView Bindings override
		protected override void ApplyBindings ()
		{
			base.ApplyBindings ();

			// Needs the fragment view to exist; the adapter gets the list as its target.
			listTroubleshootingDetail = GetView ().FindViewById<ListView> (Resource.Id.listTroubleshootingDetails);
			listTroubleshootingDetail.Adapter = new ListViewModelAdapter (listTroubleshootingDetail, Activity, ViewModel);
		}
		#endregion

		class ListViewModelAdapter : BaseListViewModelAdapter<TroubleShootingQuestionDetailsViewModel, TroubleShootingQuestionDetailViewModelItem>
		{
			/// <summary>
			/// One binding set per row view, reused when the same view is attached again.
			/// </summary>
			private Dictionary<Android.Views.View, BindingCollection> bindingDictionary = new Dictionary<Android.Views.View, BindingCollection>();

			public ListViewModelAdapter (object target, Activity activity, TroubleShootingQuestionDetailsViewModel viewModel) : base (target, activity, viewModel)
			{}

			protected override int GetResourceLayoutId (int position)
			{
				return Resource.Layout.item_troubleshootingdetail; 
			}

			protected override void AttachItemTemplateBindings (TroubleShootingQuestionDetailViewModelItem item, Android.Views.View view)
			{
				BindingCollection bindings;
				if (!bindingDictionary.TryGetValue (view, out bindings)) {
					bindings = new BindingCollection (view);
					bindingDictionary.Add (view, bindings);
				}

			
				ApplyFont (view, Resource.Id.lblTroubleshootingDetailQuestion, 700);
				ApplyFont (view, Resource.Id.lblTroubleshootingDetailAnswer);

				bindings.BindText (Resource.Id.lblTroubleshootingDetailQuestion, item, () => item.Question);
				bindings.BindText (Resource.Id.lblTroubleshootingDetailAnswer, item, () => item.Answer);

				var textAnswer = view.FindViewById <TextView>(Resource.Id.lblTroubleshootingDetailAnswer);
				var iconDetail = view.FindViewById <ImageView>(Resource.Id.iconTroubleshootingDetail);
				var PanelDetail = view.FindViewById <View>(Resource.Id.panelTroubleshootingDetail);

				// The handler reads item.Collapsed instead of the value it is passed, so it
				// reflects the item's current flag.
				bindings.Bind (textAnswer,
					item, 
					"Collapsed", 
					BindingAdapterBase.OneWay<bool> (activity, v => {
						textAnswer.Animate ().SetStartDelay (0).SetDuration (200).SetInterpolator (new LinearInterpolator ()).Alpha (item.Collapsed ? 1 : 0).Start ();
						textAnswer.Visibility = item.Collapsed ? ViewStates.Visible : ViewStates.Gone;
					iconDetail.SetImageResource(item.Collapsed ? Resource.Drawable.ic_close : Resource.Drawable.ic_answer);
				}));

				// Any change SetVisibleAnswer makes to item.Collapsed reaches this row through the
				// binding above.
				bindings.BindClick (iconDetail, viewModel.SetVisibleAnswer, item);
				bindings.BindClick (PanelDetail, viewModel.SetVisibleAnswer, item);
			}

			protected override void DetachItemTemplateBindings (TroubleShootingQuestionDetailViewModelItem item, Android.Views.View view)
			{
				// Throws if this view was never attached; removing the entry lets a later attach
				// build a fresh set.
				bindingDictionary [view].RemoveBindings ();
				bindingDictionary.Remove (view);
			}



		}
	}
}

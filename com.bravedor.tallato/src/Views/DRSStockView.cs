/*
 * Read-only stock summary with No and Yes buttons bound to CommandNo and CommandYes. The list uses
 * the shared stock adapter with quantity editors hidden. The adapter is rebuilt whenever the view
 * model raises PropertyChanged for Items.
 */
using Android.Graphics;
using Android.Widget;
using GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels;
using GALVEFEN.MobileFramework.Android;

namespace com.bravedor.tallato.Views
{
	public class DRSStockView : BaseView<DRSStockViewModel>
	{
		ListView stockItemsList;
		Button buttonNo, buttonYes;

		public DRSStockView(): base(Resource.Layout.DRSStockView)
		{

		}

		public DRSStockView(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(Resource.Layout.DRSStockView)
		{

		}

		protected override void ApplyBindings()
		{
			base.ApplyBindings();

			ApplyFont(Resource.Id.DRSStockView_Header, 700);
			ApplyFont(Resource.Id.DRSStockView_Message, 300);
			ApplyFont(Resource.Id.DRSStockView_FooterMessage, 300);
			ApplyFont(Resource.Id.DRSStockView_ButtonNo, 700);
			ApplyFont(Resource.Id.DRSStockView_ButtonYes, 700);

			ApplyText(Resource.Id.DRSStockView_Header, "DRSStockView_Header");
			ApplyText(Resource.Id.DRSStockView_Message, "DRSStockView_Message");
			ApplyText(Resource.Id.DRSStockView_FooterMessage, "DRSStockView_FooterMessage");
			ApplyText(Resource.Id.DRSStockView_ButtonNo, "DRSStockView_ButtonNo");
			ApplyText(Resource.Id.DRSStockView_ButtonYes, "DRSStockView_ButtonYes");

			ApplyText(Resource.Id.DRSStockView_FooterMessage, "DRSStockView_FooterMessage");

			Bindings.BindClick(Resource.Id.DRSStockView_ButtonNo, ViewModel.CommandNo);

			Bindings.BindClick(Resource.Id.DRSStockView_ButtonYes, ViewModel.CommandYes);

			stockItemsList = GetView().FindViewById<ListView>(Resource.Id.DRSStockView_StockItemList);
			// Passing false hides the quantity editors.
			stockItemsList.Adapter = new DRSStockItemListAdapter(Activity, ViewModel.Items, false);

			// Each adapter keeps the IList it was given, so replacing Items needs a new adapter to
			// show the new list.
			ViewModel.PropertyChanged += (sender, args) =>
										{
											if (args.PropertyName == "Items")
											{
												stockItemsList.Adapter = new DRSStockItemListAdapter(Activity, ViewModel.Items, false);
											}
										};

		}

		protected override void RemoveBindings()
		{
			base.RemoveBindings();
			// Detaches the current adapter; ApplyBindings builds a new one.
			stockItemsList.Adapter = null;
		}
	}
}

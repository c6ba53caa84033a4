/*
 * Editable stock screen: binds headings, an editable item list and a save button that runs
 * CommandUpdateStock and stays enabled only while the view model reports IsModified.
 */
using System;
using GALVEFEN.MobileFramework.Android;
using Android.Graphics;
using Android.Widget;
using GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels;

namespace com.bravedor.tallato.Views
{
	public class DRSSetStockView : BaseView<DRSSetStockViewModel>
	{
		ListView stockItemsList;
		Button saveButton;

		public DRSSetStockView() : base(Resource.Layout.DRSSetStockView)
		{

		}

		public DRSSetStockView(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(Resource.Layout.DRSSetStockView)
		{

		}

		protected override void ApplyBindings()
		{
			base.ApplyBindings();

			ApplyFont(Resource.Id.DRSStockView_Header, 700);
			ApplyFont(Resource.Id.DRSStockView_Message, 300);
			ApplyFont(Resource.Id.DRSSetStockView_ButtonSave, 700);

			ApplyText(Resource.Id.DRSStockView_Header, "DRSSetStock_Header");
			ApplyText(Resource.Id.DRSStockView_Message, "DRSSetStock_Message");
			ApplyText(Resource.Id.DRSSetStockView_ButtonSave, "DRSSetStock_ButtonSave");

			stockItemsList = GetView().FindViewById<ListView>(Resource.Id.DRSStockView_StockItemList);

			saveButton = GetView().FindViewById<Button>(Resource.Id.DRSSetStockView_ButtonSave);
			Bindings.BindClick(saveButton, ViewModel.CommandUpdateStock);
			Bindings.BindEnabledOn(saveButton, ViewModel, () => ViewModel.IsModified);

			// Passing true shows each row's quantity editor.
			stockItemsList.Adapter = new DRSStockItemListAdapter(Activity, ViewModel.Items, true);

		}

		protected override void RemoveBindings()
		{
			base.RemoveBindings();
			// Detaches the adapter built in ApplyBindings; a new one is created the next time
			// bindings are applied.
			stockItemsList.Adapter = null;
		}
	}
}

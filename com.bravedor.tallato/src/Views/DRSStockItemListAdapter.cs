/*
 * Adapter that shows stock item view models as list rows, with the quantity editor shown or hidden
 * for the whole list. Row views are recycled, and each distinct view gets one BindingCollection
 * kept in a dictionary. GetView clears that collection before binding the row's current item, and
 * Dispose clears all of them.
 */
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels;
using GALVEFEN.MobileFramework.Android;

namespace com.bravedor.tallato.Views
{
	class DRSStockItemListAdapter : BaseAdapter
	{
		/// <summary>
		/// Grows by one entry per distinct row view inflated; entries are only cleared, never
		/// removed, in Dispose.
		/// </summary>
		private Dictionary<View, BindingCollection> bindingDictionary = new Dictionary<View, BindingCollection>();

		private Activity activity;
		private IList<DRSStockItemViewModel> stockItems;
		private bool editableQuantity;

		public DRSStockItemListAdapter(Activity activity, IList<DRSStockItemViewModel> stockItems, bool editableQuantity)
		{
			this.activity = activity;
			this.stockItems = stockItems;
			this.editableQuantity = editableQuantity;
		}

		public override Java.Lang.Object GetItem(int position)
		{
			return null;
		}

		public override int Count
		{
			get
			{
				return stockItems.Count;
			}
		}

		public override long GetItemId(int position)
		{
			// Row ids are simply positions.
			return position;
		}

		private BindingCollection GetBindingCollection(View view)
		{
			BindingCollection bindings;
			// Creates the collection lazily the first time a view is seen, then reuses it for
			// every later item shown in that view.
			if (!bindingDictionary.TryGetValue(view, out bindings))
			{
				bindings = new BindingCollection(view);
				bindingDictionary.Add(view, bindings);
			}
			return bindings;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View view = convertView;

			if (view == null)
			{
				view = activity.LayoutInflater.Inflate(Resource.Layout.DRSStockItemListItem, null);
			}

			BindingCollection bindings = GetBindingCollection(view);
			// Without this, a recycled view would keep updating from the item it showed before.
			bindings.RemoveBindings();

			DRSStockItemViewModel item = stockItems[position];
			Utils.ApplyFont(view, Resource.Id.DRSStockItemListItemTypeTitle, 500);
			Utils.ApplyFont(view, Resource.Id.DRSStockItemListItemTypeSubtitle, 300);
			Utils.ApplyFont(view, Resource.Id.DRSStockItemListItemTypeQuantity, 700);

			ImageView itemImage = view.FindViewById<ImageView>(Resource.Id.DRSStockItemListItemTypeImage);
			// A null image clears whatever bitmap the recycled view already shows.
			bindings.Bind(itemImage, item, "ImageData", BindingAdapterBase.OneWay<byte[]>(activity, (v) =>
			{
				if (v == null) { itemImage.SetImageBitmap(null); return; }
				Bitmap bitmap = Utils.LoadScaledDownBitmapForDisplay(item.Type + item.Description, v, false);
				itemImage.SetImageBitmap(bitmap);
			}));
			bindings.BindText(Resource.Id.DRSStockItemListItemTypeTitle, item, () => item.Type);
			bindings.BindText(Resource.Id.DRSStockItemListItemTypeSubtitle, item, () => item.Description);
			// Same id as the EditText whose visibility is set below.
			bindings.BindText(Resource.Id.DRSStockItemListItemTypeQuantity, item, () => item.Quantity);

			view.FindViewById<EditText>(Resource.Id.DRSStockItemListItemTypeQuantity).Visibility = editableQuantity ? ViewStates.Visible : ViewStates.Gone;

			return view;
		}

		protected override void Dispose(bool disposing)
		{
			// Releases every row's bindings before the adapter itself is disposed.
			foreach (var pair in bindingDictionary)
			{
				pair.Value.RemoveBindings();
			}

			base.Dispose(disposing);
		}
	}
}

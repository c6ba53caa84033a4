using System.Collections.Generic;

using Android.App;
using Android.Views;
using Android.Widget;

using GALVEFEN.MobileFramework.MVVM;

namespace GALVEFEN.MobileFramework.Android
{
	/// <summary>
	/// List adapter that makes one row per view model item. A row view reused for another item has
	/// the old item's bindings detached first; the list refreshes when the view model's Items
	/// change (bound on target, the list control, so a new adapter replaces the old one's binding).
	/// </summary>
	public abstract class BaseListViewModelAdapter<TVm, TItem> : BaseAdapter where TVm : IListViewModel<TItem>
	{
		protected Activity activity;
		protected TVm viewModel;
		private object target;
		private Dictionary<View, TItem> rows = new Dictionary<View, TItem>();

		protected abstract int GetResourceLayoutId(int position);
		protected abstract void AttachItemTemplateBindings(TItem item, View view);
		protected abstract void DetachItemTemplateBindings(TItem item, View view);

		protected BaseListViewModelAdapter(object target, Activity activity, TVm viewModel)
		{
			this.target = target;
			this.activity = activity;
			this.viewModel = viewModel;

			BindManager.UnBind(target, "Items");
			BindManager.Bind(target, viewModel, "Items", BindingAdapterBase.Create(activity, this, typeof(BindingAdapterListView)));
		}

		public override int Count
		{
			get { return this.viewModel.Items != null ? this.viewModel.Items.Count : 0; }
		}

		public override Java.Lang.Object GetItem(int position)
		{
			// Items are no Java objects; callers read viewModel.Items by position.
			return null;
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var item = this.viewModel.Items[position];
			var view = convertView;
			TItem old;

			if (view != null && this.rows.TryGetValue(view, out old))
			{
				if (EqualityComparer<TItem>.Default.Equals(old, item))
					return view;

				DetachItemTemplateBindings(old, view);
				this.rows.Remove(view);
			}

			if (view == null)
				view = LayoutInflater.From(activity).Inflate(GetResourceLayoutId(position), null);

			AttachItemTemplateBindings(item, view);
			this.rows[view] = item;

			return view;
		}

		protected override void Dispose(bool disposing)
		{
			foreach (var row in this.rows)
				DetachItemTemplateBindings(row.Value, row.Key);
			this.rows.Clear();

			base.Dispose(disposing);
		}
	}
}

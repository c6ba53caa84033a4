/*
 * Pager adapters that build one page per item of a list view model. InstantiateItem creates the
 * page view, adds it to the container and records it with its item under its position, returning
 * that position as a Java Integer key. IsViewFromObject and DestroyItem look the page up by that
 * key. PagerAdapter fills each page from a layout resource and hands binding to its Attach and
 * Detach actions.
 */
using System;
using System.Collections.Generic;

using Android.Views;
using Android.App;
using Android.Support.V4.View;

using GALVEFEN.MobileFramework.MVVM;

namespace GALVEFEN.MobileFramework.Android
{
	public abstract class BasePagerAdapter<T, K> : PagerAdapter where T : IListViewModel<K>
	{
		protected Activity activity;
		protected T viewModel;
		protected IDictionary<int, System.Tuple<View, K>> pages;

		protected abstract View OnCreateView(LayoutInflater inflater, K item);
		protected abstract void OnDestroyView(View view, K item);

		protected BasePagerAdapter(Activity activity, T viewModel)
		{
			this.activity = activity;
			this.viewModel = viewModel;
			this.pages = new Dictionary<int, System.Tuple<View, K>>();
		}

		public override int Count
		{
			// Read on every call, so the page count follows the view model's current list.
			get { return this.viewModel.Items.Count; }
		}

		public override bool IsViewFromObject(View view, Java.Lang.Object obj)
		{
			// Only Integer keys from InstantiateItem can match; a position with no tracked page
			// matches nothing.
			if (!(obj is Java.Lang.Integer))
				return false;

			var position = (int)(obj as Java.Lang.Integer);
			return this.pages.ContainsKey(position) && this.pages [position].Item1 == view;
		}

		public override Java.Lang.Object InstantiateItem (ViewGroup container, int position)
		{
			// fetch item
			var item  = this.viewModel.Items[position];

			var page = OnCreateView (LayoutInflater.From(activity), item);
			container.AddView(page);

			// A page already recorded at this position is replaced in the map.
			this.pages[position] = System.Tuple.Create(page, item);

			return new Java.Lang.Integer(position);
		}

		public override void DestroyItem (ViewGroup container, int position, Java.Lang.Object obj)
		{
			System.Tuple<View, K> value = null;
			// Positions with no recorded page are ignored.
			if (this.pages.TryGetValue (position, out value)) 
			{
				container.RemoveView (value.Item1);
				OnDestroyView (value.Item1, value.Item2);
				this.pages.Remove (position);
			}
		}
	}

	public class PagerAdapter<T, K> : BasePagerAdapter<T, K> where T : IListViewModel<K>
	{
		private int pageResourceId;

		public Action<View, K> Attach { get; set; }
		public Action<View, K> Detach { get; set; }

		public PagerAdapter (Activity activity, T viewModel, int pageResourceId) : base(activity, viewModel) 
		{
			this.pageResourceId = pageResourceId;
		}

		protected override View OnCreateView (LayoutInflater inflater, K item)
		{
			// Inflated without a parent; InstantiateItem adds it to the container afterwards.
			var view = inflater.Inflate (this.pageResourceId, null);

			AttachItemTemplateBindings (view, item);

			return view;
		}

		protected override void OnDestroyView (View view, K item)
		{
			DetachItemTemplateBindings (view, item);
		}

		protected virtual void AttachItemTemplateBindings(View view, K item)
		{
			if (Attach != null)
				Attach (view, item);
		}

		protected virtual void DetachItemTemplateBindings(View view, K item)
		{
			if (Detach != null)
				Detach (view, item);
		}
	}
}

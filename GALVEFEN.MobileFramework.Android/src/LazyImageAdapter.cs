/*
 * List adapter that shows images downloaded from URLs. When the watched view-model property
 * changes, it asks imageUrlList for the current URLs and replaces its items. Each item fetches and
 * decodes its bitmap on a background task and then posts a refresh to the UI thread, so rows fill
 * in as downloads finish. GetView puts a loaded bitmap into the row's image view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using Android.Views;
using Android.App;
using Android.Widget;
using Android.Graphics;

using Java.Net;

using GALVEFEN.MobileFramework.MVVM;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace GALVEFEN.MobileFramework.Android
{
	public class LazyImageAdapter : BaseAdapter
	{
		private class LazyImageItem : IDisposable
		{
			public Bitmap Image { get; private set; }
			public Uri ImageUri { get; private set; }

			public LazyImageItem(Action readyAction, string imageUrl)
			{
				Image = null;
				if (imageUrl != null) 
				{
					// An invalid URL string throws here, during the rebuild; a null URL gives an
					// item whose image never loads.
					ImageUri = new Uri (imageUrl);

					// Download and decode run off the UI thread; if they fail, Image stays null,
					// readyAction is not called and the task's exception goes unobserved.
					Task.Factory.StartNew (() => {
						URL url = new URL(imageUrl);
						Image = BitmapFactory.DecodeStream (url.OpenStream()); 
						// Runs on the background thread; the callback passed in posts back to the
						// UI thread.
						readyAction();
					});
				}
			}

			#region IDisposable implementation

			public void Dispose ()
			{
				if (Image != null)
					Image.Dispose ();
			}

			#endregion
		}

		private Activity activity;
		private string propertyName;
		private List<LazyImageItem> images;
		private ViewModel viewModel;
		private Func<List<string>> imageUrlList;
		private int itemViewLayoutId;
		private int imageViewLayoutId;

		public static LazyImageAdapter Create<T>(Activity activity, int itemViewLayoutId, int imageViewLayoutId, ViewModel viewModel, 
			Expression<Func<T>> property, Func<List<string>> imageUrlList)
		{
			var dependencyTargetPropertyName = ((property.Body as MemberExpression).Member).Name;
			return new LazyImageAdapter (activity, itemViewLayoutId, imageViewLayoutId, viewModel, dependencyTargetPropertyName, imageUrlList);
		}

		public LazyImageAdapter(Activity activity, int itemViewLayoutId, int imageViewLayoutId, ViewModel viewModel, string propertyName, Func<List<string>> imageUrlList)
		{
			this.activity = activity;
			this.viewModel = viewModel;
			this.viewModel.PropertyChanged += this.OnPropertyChanged;
			this.propertyName = propertyName;
			this.imageUrlList = imageUrlList;
			this.itemViewLayoutId = itemViewLayoutId;
			this.imageViewLayoutId = imageViewLayoutId;
		}

		void OnPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == this.propertyName) 
			{
				// The whole list is rebuilt and every URL fetched again; old items and their
				// bitmaps are disposed once the new list is in place.
				var oldImages = images;
				images = imageUrlList ().Select (s => new LazyImageItem (() => 
				{
					activity.RunOnUiThread(new System.Action(() =>
					{ 
						NotifyDataSetChanged(); 
					}));
				}, s)).ToList();
				// Refreshes at once with the new count, before any image has loaded.
				NotifyDataSetChanged();
				if (oldImages != null)
					foreach (var item in oldImages)
						item.Dispose ();
			}
		}
		#region implemented abstract members of BaseAdapter

		public override Java.Lang.Object GetItem (int position)
		{
			// Returns the bitmap, or null while it is loading or before the first rebuild.
			if (images != null)
				return images [position].Image;
			else
				return null;
		}

		public override long GetItemId (int position)
		{
			return position;
		}

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			View v = convertView;
			// Reuses a recycled row when given, otherwise inflates itemViewLayoutId;
			// imageViewLayoutId must name an ImageView inside that layout.
			if (v == null){
				v = activity.LayoutInflater.Inflate (itemViewLayoutId, null);
			}

			if (images [position] != null && images[position].Image != null) 
			{
				var iv = v.FindViewById<ImageView> (imageViewLayoutId);
				iv.SetImageBitmap (images [position].Image);
			}
			return v;
		}

		public override int Count 
		{
			get 
			{
				// Stays 0 until the first matching property change, so no row is requested while
				// images is null.
				if (images == null)
					return 0;
				else
					return images.Count;
			}
		}
		#endregion
	}
}
